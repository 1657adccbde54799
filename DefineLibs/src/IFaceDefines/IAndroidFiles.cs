using DefineLibs.EnumDefines;

namespace DefineLibs.IFaceDefines {
    /// <summary>
    /// The same members as IAndroidExternalStorageFiles plus RenameFile; the two interfaces are
    /// separate types, so implementing one does not satisfy the other.
    /// </summary>
    public interface IAndroidFiles {
        string ExternalStorageDirectory { get; }

        /// <summary>
        /// 使用 folder enums
        /// </summary>
        string ToFolder(AndroidFolderFlags folder);

        /// <summary>
        /// 使用 DIRECTORY stirngs
        /// </summary>
        string CombineExternalFolder(AndroidFolderFlags folder);
        /// <summary>
        /// 使用 DIRECTORY stirngs
        /// </summary>
        string CombineExternalFolder(string dirName);
        /// <summary>
        /// 使用 folder enums
        /// </summary>
        Task<bool> IsFileExist(AndroidFolderFlags folder, string filename);
        /// <summary>
        /// 使用 folder enums
        /// </summary>
        Task SaveFile(AndroidFolderFlags folder, string filename, string data);
        /// <summary>
        /// 使用 folder enums
        /// </summary>
        Task<string> ReadFile(AndroidFolderFlags folder, string filename);
        /// <summary>
        /// 使用 folder enums
        /// </summary>
        Task<string> ReadTextFile(AndroidFolderFlags folder, string filename);
        /// <summary>
        /// 使用 folder enums
        /// </summary>
        Task SaveTextFile(AndroidFolderFlags folder, string filename, string data);
        /// <summary>
        /// 使用 folder enums
        /// </summary>
        string CombineDirectory(AndroidFolderFlags folder, string directoryName);
        /// <summary>
        /// 使用 folder enums
        /// </summary>
        bool IsDirectoryExist(AndroidFolderFlags folder, string directoryName);
        /// <summary>
        /// 使用 folder enums
        /// </summary>
        string CreateDirectory(AndroidFolderFlags folder, string directoryName);
        /// <summary>
        /// 使用 folder enums
        /// </summary>
        void RemoveDirectory(AndroidFolderFlags folder, string directoryName);
        /// <summary>
        /// 使用 folder enums
        /// </summary>
        string RenameDirectory(AndroidFolderFlags folder, string oldDirectoryName, string newDirectoryName);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        Task<bool> IsFileExist(string folder, string filename);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        Task SaveFile(string folder, string filename, string data);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        Task<string> ReadFile(string folder, string filename);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        Task<string> ReadTextFile(string folder, string filename);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        Task SaveTextFile(string folder, string filename, string data);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        string CombineDirectory(string folder, string directoryName);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        bool IsDirectoryExist(string folder, string directoryName);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        string CreateDirectory(string folder, string directoryName);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        void RemoveDirectory(string folder, string directoryName);
        /// <summary>
        /// 使用 DIRECTORY strings
        /// </summary>
        string RenameDirectory(string folder, string oldDirectoryName, string newDirectoryName);
        /// <summary>
        /// Takes a directory string only. deleteOldFile defaults to true, and callers compiled
        /// against this interface get that default no matter what the implementation declares.
        /// </summary>
        string RenameFile(string dir, string oldFileName, string newFileName, bool deleteOldFile = true);
    }
}
