/*
 * One team as a SQLite table row, keyed by the server's ID because the primary key has no
 * auto-increment; SportId ties it to a sport.
 */
using SQLite;
using LANBELIO.MAUI.Platform.Core.Interfaces;

namespace LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;

/// <summary>
/// The key is supplied by the server, as with Channel.
/// </summary>
public class Team : DatabaseEntityBase, IDatabaseEntity
{
    [PrimaryKey]
    public override int ID { get; set; }
    public string Name { get; set; }
    public string Logo { get; set; }
    public int SportId { get; set; }
    public int CountryId { get; set; }
    public string CountryName { get; set; }
    public string BaseCompetitionName { get; set; }
    public DateTime DateUpdated { get; set; }
    public int Status { get; set; }
    public bool Favourite { get; set; }
}
