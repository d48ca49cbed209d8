/*
 * Table row linking a game to a channel by GameId and ChannelId, with its own name, show start
 * time and status.
 */
using SQLite;
using LANBELIO.MAUI.Platform.Core.Interfaces;

namespace LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;

public class GameChannel : DatabaseEntityBase, IDatabaseEntity
{

    [PrimaryKey]
    public override int ID { get; set; }


    public string Name { get; set; }

    public int GameId { get; set; }

    public int ChannelId { get; set; }

    public DateTime ShowStartTime { get; set; }

    public int Status { get; set; }

}
