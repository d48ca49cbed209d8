/*
 * Supplies a virtual auto-increment ID primary key that subclasses may override.
 */
using SQLite;
using LANBELIO.MAUI.Platform.Core.Interfaces;

namespace LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;

public abstract class DatabaseEntityBase : IDatabaseEntity
{
    [PrimaryKey]
    [AutoIncrement]
    public virtual int ID { get; set; }
}
