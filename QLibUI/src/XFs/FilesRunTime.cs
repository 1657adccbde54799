using DefineLibs.Classes;
using DefineLibs.EnumDefines;
using DefineLibs.IFaceDefines;
using Microsoft.Maui.ApplicationModel;
using static Microsoft.Maui.ApplicationModel.Permissions;
using QLibUI.Utils.UIs;

namespace QLibUI.Utils.XFs
{
    /// <summary>
    /// 檔案處理, 可以執行過程中, 自動判斷平台
    ///  由於各平台檔案類別不同, Uwp 需要另外執行 Dependency Service 指派好處理
    /// </summary>
    public class AndroidFilesRunTime
    {
        /// <summary>
        /// 檔案是否已經存在
        /// </summary>
        /// <param name="sp">檔案來源</param>
        /// <param name="filename">檔名</param>
        /// <returns></returns>
        public static async Task<bool> IsExists(SpecialFiles sp, string filename)
        {
            // Always uses the default folder of the given SpecialFiles.
            return await sp.IsFileExist(sp.FolderDefault, filename);
        }

        /// <summary>
        /// 檔案讀取
        /// </summary>
        /// <param name="sp">檔案來源</param>
        /// <param name="filename">檔名</param>
        /// <returns></returns>
        public static async Task<string> Read(SpecialFiles sp, string filename)
        {
            return await sp.ReadTextFile(sp.FolderDefault, filename);
        }

        /// <summary>
        /// 檔案寫入
        /// </summary>
        /// <param name="sp">檔案來源</param>
        /// <param name="filename">檔名</param>
        /// <param name="data">儲存資料</param>
        /// <returns></returns>
        public static async Task Save(SpecialFiles sp, string filename, string data)
        {
            await sp.SaveTextFile(sp.FolderDefault, filename, data);
        }
    }

    /// <summary>
    /// 檔案處理, 可以執行過程中, 自動判斷平台
    ///  由於各平台檔案類別不同, Uwp 需要另外執行 Dependency Service 指派好處理
    /// </summary>
    public class UwpFilesRunTime
    {
        /// <summary>
        /// 檔案是否已經存在
        /// </summary>
        /// <param name="sp">檔案來源</param>
        /// <param name="uwp">Windows Uwp 資料檔案來源</param>
        /// <param name="filename">檔名</param>
        /// <returns></returns>
        public static async Task<bool> IsExists(SpecialFiles sp, IWndFiles uwp, bool uwpUseSpecialFiles, string filename)
        {
            // When the flag is true the SpecialFiles default folder is used and the IWndFiles
            // object is not touched; otherwise uwp must be non-null.
            return uwpUseSpecialFiles
                ? await sp.IsFileExist(sp.FolderDefault, filename)
                : await uwp.IsFileExist(filename);
        }

        /// <summary>
        /// 檔案讀取
        /// </summary>
        /// <param name="sp">檔案來源</param>
        /// <param name="uwp">Windows Uwp 資料檔案來源</param>
        /// <param name="uwpUseSpecialFiles">強制使用 SpecialFiles 而非 uwp</param>
        /// <param name="filename">檔名</param>
        /// <returns></returns>
        public static async Task<string> Read(SpecialFiles sp, IWndFiles uwp, bool uwpUseSpecialFiles, string filename)
        {
            // Reads with ReadFile here, whereas the Android path uses ReadTextFile.
            return uwpUseSpecialFiles
                ? await sp.ReadFile(sp.FolderDefault, filename)
                : await uwp.ReadFile(filename);
        }

        /// <summary>
        /// 檔案寫入
        /// </summary>
        /// <param name="sp">檔案來源</param>
        /// <param name="uwp">Windows Uwp 資料檔案來源</param>
        /// <param name="uwpUseSpecialFiles">強制使用 SpecialFiles 而非 uwp</param>
        /// <param name="filename">檔名</param>
        /// <param name="data">儲存資料</param>
        /// <returns></returns>
        public static async Task Save(SpecialFiles sp, IWndFiles uwp, bool uwpUseSpecialFiles, string filename, string data)
        {
            // Same flag rule as IsExists and Read, so all three reach the same store for a given
            // flag value.
            if (uwpUseSpecialFiles) { await sp.SaveTextFile(sp.FolderDefault, filename, data); }
            else { await uwp.SaveTextFile(filename, data); }
        }
    }

    /// <summary>
    /// 檔案處理, 可以執行過程中, 自動判斷平台
    ///  由於各平台檔案類別不同, Uwp 需要另外執行 Dependency Service 指派好處理
    /// </summary>
    public class FilesRunTime
    {
        /// <summary>
        /// 是否強制 Uwp 執行, 使用 SpecialFiles 的設置值
        ///  default = true, UWP 是不可以使用 SpecialFiles 
        ///  <para>使用 UWP 平台自帶的方法來處理檔案</para>
        /// </summary>
        public static bool IsUwpUseSpecialFiles { get; set; } = true;

        /// <summary>
        /// One shared instance serves every AndroidFile and UwpFile object.
        /// </summary>
        static SpecialFiles SpecialFile { get; } = new();

        /// <summary>
        /// Static, so each new FilesRunTime replaces the IWndFiles used by all UwpFile instances;
        /// it stays null until a FilesRunTime is constructed.
        /// </summary>
        public static IWndFiles? WndFilesMethod { get; private set; }

        /// <summary>
        /// 檔案處理, 可以執行過程中, 自動判斷平台, 需要兩個 Dependency Service 的函數 IUwpFiles 來處理
        /// </summary>
        /// <param name="uwpFilesMethod">IUwpFiles 方法的 Ioc 實體化物件來傳入</param>
        public FilesRunTime(IWndFiles uwpFilesMethod)
        {
            // Sets shared static state through an instance constructor; the last one constructed
            // wins.
            WndFilesMethod = uwpFilesMethod;
        }

        /// <summary>
        /// Android 平台的檔案處理
        /// </summary>
        public class AndroidFile : IXFFileRunTime
        {
            /// <summary>
            /// 檔案是否已經存在
            /// </summary>
            /// <param name="filename">檔案名稱</param>
            /// <returns></returns>
            public async Task<bool> IsExists(string filename)
            {
                return await AndroidFilesRunTime.IsExists(SpecialFile, filename);
            }

            /// <summary>
            /// 檔案讀取
            /// </summary>
            /// <param name="filename">檔案名稱</param>
            /// <returns></returns>
            public async Task<string> Read(string filename)
            {
                return await AndroidFilesRunTime.Read(SpecialFile, filename);
            }

            public async Task Save(string filename, string data)
            {
                await AndroidFilesRunTime.Save(SpecialFile, filename, data);
            }
        }

        /// <summary>
        /// Uwp 平台的檔案處理
        /// </summary>
        public class UwpFile : IXFFileRunTime
        {
            /// <summary>
            /// 檔案是否已經存在
            /// </summary>
            /// <param name="filename">檔案名稱</param>
            /// <returns></returns>
            public async Task<bool> IsExists(string filename)
            {
                // WndFilesMethod is passed even when null; it is only used when
                // IsUwpUseSpecialFiles is false.
                return await UwpFilesRunTime.IsExists(SpecialFile, WndFilesMethod, IsUwpUseSpecialFiles, filename);
            }

            /// <summary>
            /// 檔案讀取
            /// </summary>
            /// <param name="filename">檔案名稱</param>
            /// <returns></returns>
            public async Task<string> Read(string filename)
            {
                return await UwpFilesRunTime.Read(SpecialFile, WndFilesMethod, IsUwpUseSpecialFiles, filename);
            }

            /// <summary>
            /// 檔案寫入
            /// </summary>
            /// <param name="filename">檔案名稱</param>
            /// <param name="data">儲存資料</param>
            /// <returns></returns>
            public async Task Save(string filename, string data)
            {
                await UwpFilesRunTime.Save(SpecialFile, WndFilesMethod, IsUwpUseSpecialFiles, filename, data);
            }
        }
    }

    /// <summary>
    /// 確認是否設置某些特殊權限
    /// </summary>
    public class PermissionsChecker
    {
        /// <summary>
        /// 確認是否設置特定權限
        /// </summary>
        /// <param name="permission">檢查權限</param>
        public async Task CheckPermissions(BasePermission permission)
        {
            // Skipped once Granted, so a denied or unknown state asks again on each call.
            if (!IsPermissionOK) { PermissionState = await CheckAndroidPermission.CheckAndRequestAsync(permission); }
        }

        /// <summary>
        /// 確認是否設置特定權限
        /// </summary>
        /// <param name="permission">檢查權限</param>
        public async Task CheckPermissions(BasePlatformPermission permission)
        {
            if (!IsPermissionOK) { PermissionState = await CheckAndroidPermission.CheckAndRequestAsync(permission); }
        }

        /// <summary>
        /// 是否有設置特定權限
        /// </summary>
        public bool IsPermissionOK => PermissionState == PermissionStatus.Granted;

        /// <summary>
        /// 權限設置狀態
        /// </summary>
        public PermissionStatus PermissionState { get; set; }
    }
}
