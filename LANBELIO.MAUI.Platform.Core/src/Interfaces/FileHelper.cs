/*
 * Builds the database file path in a Library/Databases folder beside the documents folder,
 * creating that folder and any missing parent on first use.
 */
namespace LANBELIO.MAUI.Platform.Core.Interfaces;

/// <summary>
/// Creates a path for SQLite to use.
/// </summary>
public class FileHelper : IFileHelper
{
    public string GetLocalFilePath(string filename)
    {
        var docPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        var libraryPath = Path.Combine(docPath, "..", "Library", "Databases");
        if (!Directory.Exists(libraryPath))
            Directory.CreateDirectory(libraryPath);
        return Path.Combine(libraryPath, filename);
    }
}
