using DefineLibs.EnumDefines;

namespace DefineLibs.IFaceDefines {
    /// <summary>
    /// Works only with directory strings, except ToFolder, GetExternalFilesDir and
    /// ToEnvironmentFolder, which map AndroidFolderFlags.
    /// </summary>
    public interface IAndroidFiles2 {
        /// <summary>
        /// Two separate flags; their relationship, such as whether both can be false, is up to the
        /// implementation.
        /// </summary>
        bool IsExternalStorageReadOnly { get; }
        bool IsExternalStorageWriteable { get; }

        /// <summary>
        /// 使用 folder enums
        /// </summary>
        string ToFolder(AndroidFolderFlags folder);

        /// <summary>
        /// 相對於 Environment.SpecialFolder
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        string GetSpecialFolder(Environment.SpecialFolder folder);

        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        Task<bool> IsFileExist(string dir, string filename);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        Task SaveFile(string dir, string filename, string data);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        Task<string> ReadFile(string dir, string filename);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        Task<string> ReadTextFile(string dir, string filename);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        Task SaveTextFile(string dir, string filename, string data);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        string CombineDirectory(string dir, string folderName);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        bool IsDirectoryExist(string dir);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        bool IsDirectoryExist(string dir, string folderName);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        string CreateDirectory(string dir);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        string CreateDirectory(string dir, string folderName);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        void RemoveDirectory(string dir, string folderName);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        string RenameDirectory(string dir, string oldfolderName, string newfolderName);

        /// <summary>
        /// 使用 rootDir strings
        /// </summary>
        string RenameFile(string dir, string oldFileName, string newFileName, bool deleteOldFile = true);

        /// <summary>
        /// The contract is a non-nullable Task&lt;string&gt;, unlike the nullable reads in
        /// SpecialFiles.
        /// </summary>
        Task<string> ReadTextFileFromAppPath(string fileName);
        string AppDataDirectory { get; }
        string GetExternalFilesDir(AndroidFolderFlags folder);
        string ToEnvironmentFolder(AndroidFolderFlags folder);
        IList<string> MediaStoreUriListStrings { get; }
        /// <summary>
        /// Unlike SpecialFiles.GetFilenameList, these are synchronous.
        /// </summary>
        List<string> GetFilenameList(string dir);
        List<string> GetFilenameList(string dir, string subPath);
    }
}
