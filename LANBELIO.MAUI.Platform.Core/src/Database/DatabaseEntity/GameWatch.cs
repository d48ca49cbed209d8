/*
 * Table row holding a Watching flag for the game named by GameId, with copies of that game's
 * teams, time and fixture text; it keeps the base auto-increment ID.
 */
using SQLite;
using LANBELIO.MAUI.Platform.Core.Interfaces;

namespace LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;

public class GameWatch : DatabaseEntityBase, IDatabaseEntity
{
    public int GameId { get; set; }
    public bool Watching { get; set; }
    public int SportId { get; set; }

    public string HomeTeamName { get; set; }
    public string AwayTeamName { get; set; }

    public DateTime GameDateTime { get; set; }
    public int GameDateTimeTBC { get; set; }

    public string EventIdentifier { get; set; }

    public string FixtureText { get; set; }
    public int GameTypeId { get; set; }
}
