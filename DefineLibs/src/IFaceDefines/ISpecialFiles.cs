/*
 * Declares file and folder access rooted in Environment.SpecialFolder. Overloads locate a file in
 * three tiers: a bare filename, a special folder plus filename, or a special folder plus sub-path
 * plus filename. Existence checks, reads, writes and listings are asynchronous. Path combining,
 * deletion and renaming are synchronous and return strings or nothing.
 */
namespace DefineLibs.IFaceDefines;

public interface ISpecialFiles
{
    /// <summary>
    /// Get-only, so the default root is fixed by the implementation.
    /// </summary>
    Environment.SpecialFolder FolderDefault { get; }

    string GetSpecialFolder(Environment.SpecialFolder specialFolder);

    /// <summary>
    /// 取得目錄, 主要是和 Android 的權限有關
    /// </summary>
    /// <returns></returns>
    IList<string> GetFolders();

    string GetDefaultFolder();

    /// <summary>
    /// This bare-filename tier names no folder at all; location resolution is left entirely to the
    /// implementation.
    /// </summary>
    Task<bool> IsFileExist(string filename);
    Task SaveFile(string filename, string data);
    Task<string> ReadFile(string filename);

    Task<string> ReadTextFile(string filename);
    Task SaveTextFile(string filename, string data);

    /// <summary>
    /// specialFolder, folder a strin of specific folder that in specialFolder,
    /// filename
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="filename"></param>
    /// <returns></returns>
    Task<bool> IsFileExist(Environment.SpecialFolder folder, string filename);
    Task SaveFile(Environment.SpecialFolder folder, string filename, string data);
    Task<string> ReadFile(Environment.SpecialFolder folder, string filename);

    Task<string> ReadTextFile(Environment.SpecialFolder folder, string filename);
    Task SaveTextFile(Environment.SpecialFolder folder, string filename, string data);
    /// <summary>
    /// These stream variants take an explicit Encoding, unlike the plain read and save methods, so
    /// the caller controls how bytes map to text.
    /// </summary>
    Task<string> ReadStreamFile(Environment.SpecialFolder folder, string filename, System.Text.Encoding encoding);
    Task<string> ReadStreamFile(string filename, System.Text.Encoding encoding);
    Task WriteStreamFile(Environment.SpecialFolder folder, string filename, System.Text.Encoding encoding, string data);
    Task WriteStreamFile(string filename, System.Text.Encoding encoding, string data);

    /// <summary>
    /// One overload combines a root, sub-path and filename, and the other stops at the directory,
    /// so both build paths from the same root and sub-path.
    /// </summary>
    string Combine(Environment.SpecialFolder root, string subPath, string filename);
    string Combine(Environment.SpecialFolder root, string subPath);
    Task<bool> IsFileExist(Environment.SpecialFolder root, string subPath, string filename);
    Task<string> ReadFile(Environment.SpecialFolder root, string subPath, string filename);
    Task SaveFile(Environment.SpecialFolder root, string subPath, string filename, string data);
    /// <summary>
    /// DeleteFile is synchronous even though the neighbouring reads and writes are async.
    /// </summary>
    void DeleteFile(Environment.SpecialFolder root, string subPath, string filename);

    /// <summary>
    /// 已宣告過時, 請改用 ReadFile
    /// </summary>
    /// <param name="root"></param>
    /// <param name="subPath"></param>
    /// <param name="filename"></param>
    /// <returns></returns>
    Task<string> ReadTextFile(Environment.SpecialFolder root, string subPath, string filename);

    /// <summary>
    /// 已宣告過時, 請改用 SaveFile
    /// </summary>
    /// <param name="root"></param>
    /// <param name="subPath"></param>
    /// <param name="filename"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    Task SaveTextFile(Environment.SpecialFolder root, string subPath, string filename, string data);

    Task<bool> IsRootExist(Environment.SpecialFolder root);
    Task<bool> IsFolderExist(Environment.SpecialFolder root, string folder);
    /// <summary>
    /// Returns a DirectoryInfo instead of a path string, unlike CombineDirectory and
    /// RenameDirectory.
    /// </summary>
    Task<DirectoryInfo> CreateFolder(Environment.SpecialFolder root, string folder);

    string CombineDirectory(Environment.SpecialFolder root, string folderName);
    string RenameDirectory(Environment.SpecialFolder root, string oldFolderName, string newFolderName);
    /// <summary>
    /// deleteOldFile defaults to true in both RenameFile overloads, so callers that omit it all get
    /// the same behaviour.
    /// </summary>
    string RenameFile(Environment.SpecialFolder root, string oldFileName, string newFileName, bool deleteOldFile = true);
    string RenameFile(Environment.SpecialFolder root, string subPath, string oldFileName, string newFileName, bool deleteOldFile = true);
    Task<List<string>> GetFilenameList(Environment.SpecialFolder root, string subPath);
}
