/*
 * Declares asynchronous exception logging, where the tag list is optional and defaults to null.
 */
namespace LANBELIO.MAUI.Platform.Core.Services;

public interface IErrorLogService {
    Task LogErrorAsync(Exception e, List<string> tags = null);
}
