/*
 * Table row for a channel, created by CoreDatabaseService's constructor; ID is redeclared with
 * PrimaryKey alone, and a nonzero ID makes SaveItemAsync update instead of insert.
 */
using SQLite;
using LANBELIO.MAUI.Platform.Core.Interfaces;

namespace LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;

public class Channel : DatabaseEntityBase, IDatabaseEntity
{
    [PrimaryKey]
    public override int ID { get; set; }
    public string Name { get; set; }
    public int TypeId { get; set; }

    public string Logo { get; set; }

    public int Priority { get; set; }

    public bool ChannelTerrestrial { get; set; }
    public DateTime DateUpdated { get; set; }

    public int Status { get; set; }
    public bool Favourite { get; set; }
}
