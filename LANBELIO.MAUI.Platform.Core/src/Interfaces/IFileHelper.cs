/*
 * Declares a contract that turns a file name into a local file path.
 */
namespace LANBELIO.MAUI.Platform.Core.Interfaces;

public interface IFileHelper {
    string GetLocalFilePath(string filename);
}
