/*
 * Declares directory existence, creation, removal and renaming by name. Creation and renaming
 * return a string.
 */
namespace DefineLibs.IFaceDefines;

public interface IIOSFiles
{
    bool IsDirectoryExist(string directoryName);
    string CreateDirectory(string directoryName);
    void RemoveDirectory();

    /// <summary>
    /// 目錄改變名稱
    /// </summary>
    /// <param name="oldDirectoryName"></param>
    /// <param name="newDirectoryName"></param>
    string RenameDirectory(string oldDirectoryName, string newDirectoryName);
}
