using DefineLibs.EnumDefines;

namespace DefineLibs.IFaceDefines;

/// <summary>
/// Same member set as the retired IUwpFiles but keyed by WndFolderEnums instead of UwpFolder.
/// </summary>
public interface IWndFiles
{
    /// <summary>
    /// 取得目錄, 主要是和 Android 的權限有關
    /// </summary>
    /// <returns></returns>
    [Obsolete("changed to use IUwpFiles.GetFolderPaths", true)]
    IList<string> GetFolders();

    /// <summary>
    /// Error-level marker; its message names IUwpFiles, but GetDefaultFolderPath on this interface
    /// is the replacement.
    /// </summary>
    [Obsolete("changed to use IUwpFiles.GetDefaultFolderPaths", true)]
    string GetDefaultFolder();

    /// <summary>
    /// 取得目錄, 主要是和 Android 的權限有關
    /// </summary>
    /// <returns></returns>
    IList<string> GetFolderPaths();

    /// <summary>
    /// Replacement for the retired GetDefaultFolder.
    /// </summary>
    string GetDefaultFolderPath();

    /// <summary>
    /// The overloads without a folder argument act on a default location chosen by the
    /// implementation.
    /// </summary>
    Task<bool> IsFileExist(string filename);
    Task SaveFile(string filename, string data);
    Task<string> ReadFile(string filename);

    Task<string> ReadTextFile(string filename);
    Task SaveTextFile(string filename, string data);
    Task DeleteFile(string filename);
    /// <summary>
    /// With ignoreExt set to true the names come back without their extension.
    /// </summary>
    Task<List<string>> GetFileNames(bool ignoreExt = false);
    Task<bool> IsFileExist(WndFolderEnums folder, string filename);
    Task DeleteFile(WndFolderEnums folder, string filename);
    Task SaveTextFile(WndFolderEnums folder, string filename, string data);
    Task<string> ReadTextFile(WndFolderEnums folder, string filename);
    Task<bool> IsDirectoryExist(WndFolderEnums folder, string directoryName);
    /// <summary>
    /// Returns a string rather than bool, so callers get back the directory it made.
    /// </summary>
    Task<string> CreateDirectory(WndFolderEnums folder, string directoryName);
    Task<List<string>> GetFileNames(WndFolderEnums folder, bool ignoreExt = false);
    Task RemoveDirectory(WndFolderEnums folder, string directoryName);

    /// <summary>
    /// 目錄改變名稱
    /// </summary>
    /// <param name="oldDirectoryName"></param>
    /// <param name="newDirectoryName"></param>
    /// <returns></returns>
    Task<string> RenameDirectory(WndFolderEnums folder, string oldDirectoryName, string newDirectoryName);
    /// <summary>
    /// 檔案改變名稱
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="oldFileName"></param>
    /// <param name="newFileName"></param>
    /// <returns>新名稱</returns>
    Task<string> RenameFile(WndFolderEnums folder, string oldFileName, string newFileName);
    /// <summary>
    /// Paired with GetFolderName below: one returns the path, the other only the name.
    /// </summary>
    Task<string> GetFolderPath(WndFolderEnums folder, string dirName);
    Task<string> GetFolderName(WndFolderEnums folder, string dirName);

    /* 相對於 folder 作最後增加檔案 */
    Task<bool> IsFileExist(WndFolderEnums folder, string dirs, string filename);
    /// <summary>
    /// The dirs argument is a subpath under folder, in front of the file name.
    /// </summary>
    Task DeleteFile(WndFolderEnums folder, string dirs, string filename);
    Task SaveTextFile(WndFolderEnums folder, string dirs, string filename, string data);

    /// <summary>
    /// uwp 不存在傳 null
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="dirs"></param>
    /// <param name="filename"></param>
    /// <returns>uwp 不存在傳 null</returns>
    Task<string> ReadTextFile(WndFolderEnums folder, string dirs, string filename);
    /// <summary>
    /// Directory checks take the same folder and dirs prefix as the file operations.
    /// </summary>
    Task<bool> IsDirectoryExist(WndFolderEnums folder, string dirs, string directoryName);
    Task<string> CreateDirectory(WndFolderEnums folder, string dirs, string directoryName);

    /// <summary>
    /// 回傳檔名，相對於 folder 作最後增加檔案
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="dirs"></param>
    /// <param name="ignoreExt"></param>
    /// <returns></returns>
    Task<List<string>> GetFileNames(WndFolderEnums folder, string dirs, bool ignoreExt = false);
    /// <summary>
    /// Removes directoryName under folder and dirs; the two-argument overload acts directly under
    /// folder.
    /// </summary>
    Task RemoveDirectory(WndFolderEnums folder, string dirs, string directoryName);
    /// <summary>
    /// 目錄改變名稱
    /// </summary>
    /// <param name="oldDirectoryName"></param>
    /// <param name="newDirectoryName"></param>
    /// <returns></returns>
    Task<string> RenameDirectory(WndFolderEnums folder, string dirs, string oldDirectoryName, string newDirectoryName);

    /// <summary>
    /// 檔案改變名稱, 相對於 folder 作最後增加檔案
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="oldFileName"></param>
    /// <param name="newFileName"></param>
    /// <returns></returns>
    Task<string> RenameFile(WndFolderEnums folder, string dirs, string oldFileName, string newFileName);
    /// <summary>
    /// 傳入 FullPath 回傳 dirName 不含路徑
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="dirs"></param>
    /// <param name="dirName"></param>
    /// <returns></returns>
    Task<string> GetFolderPath(WndFolderEnums folder, string dirs, string dirName);
    /// <summary>
    /// 傳入 folderPath 回傳 dirName 不含路徑
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="dirs"></param>
    /// <param name="dirName"></param>
    /// <returns></returns>
    Task<string> GetFolderName(WndFolderEnums folder, string dirs, string dirName);
}
