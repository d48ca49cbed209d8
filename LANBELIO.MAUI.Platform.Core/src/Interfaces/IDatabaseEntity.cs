namespace LANBELIO.MAUI.Platform.Core.Interfaces;

/// <summary>
/// An entity stored in the database, identified by its primary key.
/// </summary>
public interface IDatabaseEntity
{
    /// <summary>
    /// This is the primary key that GetItemAsync(id) looks up.
    /// </summary>
    int ID { get; set; }
}
