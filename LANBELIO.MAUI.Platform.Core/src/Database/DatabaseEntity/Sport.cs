using SQLite;
using LANBELIO.MAUI.Platform.Core.Interfaces;

namespace LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;

/// <summary>
/// The key is supplied by the server, as with Channel.
/// </summary>
public class Sport : DatabaseEntityBase, IDatabaseEntity
{
    [PrimaryKey]
    public override int ID { get; set; }
    public string Name { get; set; }
    public string Logo { get; set; }
    public string MenuIcon { get; set; }
    public bool BrowseTeams { get; set; }
    public int DefaultCompetitionId { get; set; }
    public int Status { get; set; }
    public bool Favourite { get; set; }
}
