namespace LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;

/// <summary>
/// What one sync brought from the server; not a table.
/// </summary>
public class SyncData
{
    public List<Sport> Sports { get; set; }
    public List<Team> Teams { get; set; }
    public List<Game> Games { get; set; }
    public List<Competition> Competitions { get; set; }
    public List<Channel> Channels { get; set; }

    /// <summary>
    /// The server's time of this sync, in UTC; the next sync asks for changes since then.
    /// </summary>
    public DateTime ServerTimeSync { get; set; }
}
