/*
 * Table row for a competition, tied to a sport by SportId and holding its country's ID and name
 * inline; like Channel, a nonzero ID makes SaveItemAsync update.
 */
using SQLite;
using LANBELIO.MAUI.Platform.Core.Interfaces;

namespace LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;

public class Competition : DatabaseEntityBase, IDatabaseEntity
{
    [PrimaryKey]
    public override int ID { get; set; }
    public string Name { get; set; }
    public int TypeId { get; set; }
    public int SportId { get; set; }

    public string Logo { get; set; }
       
    public int CountryId { get; set; }
    public string CountryName { get; set; }
    public DateTime DateUpdated { get; set; }

    public int Status { get; set; }
    public bool Favourite { get; set; }
}
