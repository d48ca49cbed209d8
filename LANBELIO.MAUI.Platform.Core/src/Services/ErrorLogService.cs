using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.Services;

/// <summary>
/// Logs errors through DD; the crash-report service of the phone build is not part of this one.
/// </summary>
public class ErrorLogService : IErrorLogService
{
    public Task LogErrorAsync(Exception e, List<string> tags = null)
    {
        DD.DL($"[Error] {(tags == null ? "" : string.Join(",", tags))} {e}");
        return Task.CompletedTask;
    }
}
