using Microsoft.Maui.ApplicationModel;
using static Microsoft.Maui.ApplicationModel.Permissions;

namespace QLibUI.Utils.XFs
{
    /// <summary>
    /// 確認是否設置 Android 或 iOS 的網路狀態檢查
    /// </summary>
    public class PermissionsNetworkStateChecker
    {
        /// <summary>
        /// 網路狀態狀態設置
        /// </summary>
        public PermissionsChecker NetworkState { get; private set; }

        public PermissionsNetworkStateChecker()
        {
            NetworkState = new PermissionsChecker();
        }

        public async Task CheckPermission()
        {
            // A new NetworkState object on each call; the stored result lives in the checker, not
            // in this object.
            var state = new NetworkState();
            await NetworkState.CheckPermissions(state);
        }
    }

    /// <summary>
    /// 確認是否設置 Android 或 iOS 的權限設置
    /// <para>一般多項目的執行需要 Singlton</para>
    /// <para>以備在網路狀態檢查或其他狀態檢查後需要異步操作使用而特別設計</para>
    /// <para>QLibUI.Utils.XFs.PermissionsRTRunner.Ins</para>
    /// </summary>
    public class PermissionsRTRunner : PermissionsRunnerChecker
    {
        /// <summary>
        /// 網路狀態狀態設置
        /// </summary>
        public PermissionsChecker NetworkState { get; private set; }

        /// <summary>
        /// 一般用靜態 Singlton Ins 單例模式
        /// </summary>
        public static PermissionsRTRunner Ins { get; } = new(); 

        /// <summary>
        /// Private constructor, so Ins is the only instance.
        /// </summary>
        PermissionsRTRunner()
        {
            // This NetworkState checker starts unset; nothing in this class checks it, so its
            // state comes from callers.
            NetworkState = new PermissionsChecker();
        }
    }

    /// <summary>
    /// 確認是否設置 Android 或 iOS 的權限設置
    /// </summary>
    public class PermissionsRunnerChecker
    {
        /// <summary>
        /// 確認是否設置 Android 讀寫儲存權限
        /// </summary>

        public async Task CheckStoragePermissions()
        {
            // Both are asked again when either one is not granted, even if the other already is.
            if (!IsReadWriteStorageOK)
            {
                // Read is requested before write; the two awaits run one after the other, never at
                // the same time.
                Permission_StorageRead = await CheckAndroidPermission.CheckAndRequestAsync(new StorageRead());
                Permission_StorageWrite = await CheckAndroidPermission.CheckAndRequestAsync(new StorageWrite());
            }
        }

        /// <summary>
        /// 寫入權限設置狀態
        /// </summary>
        protected PermissionStatus Permission_StorageWrite { get; private set; }
        /// <summary>
        /// 讀取權限設置狀態
        /// </summary>
        protected PermissionStatus Permission_StorageRead { get; private set; }

        /// <summary>
        /// 檢查 Android 讀寫儲存權限是否 OK
        /// </summary>
        public bool IsReadWriteStorageOK => CheckAndroidPermission.IsAllPermissionsOK(new[] { Permission_StorageRead, Permission_StorageWrite });
    }

    /// <summary>
    /// Android, iOS, UWP 本機資料存取類
    ///  依照 DevOpsLibrary.Extensions 函數庫來改寫用於 Xamarin.Form 平台
    /// </summary>
    public class PrefersBase
    {
        /// <summary>
        /// Uses the default shared Preferences store, the same one the Get and Set overloads use.
        /// </summary>
        public static bool ContainsKey(string key) { return Microsoft.Maui.Storage.Preferences.ContainsKey(key); }

        /// <summary>
        /// 將資料轉換後取得
        /// <para>多載取得設定資料值(適用：Android、iPhone、Windows) </para>
        /// </summary>
        /// <param name="key">對應資料集索引項</param>
        /// <param name="defaultValue">沒有此資料來源給的預設值</param>
        /// <returns>取得對應資料集索引項保存的資料值(double)</returns>
        public static double Get(string key, double defaultValue) { return Microsoft.Maui.Storage.Preferences.Get(key, defaultValue); }

        /// <summary>
        /// 多載取得設定資料值(適用：Android、iPhone、Windows) 
        /// </summary>
        /// <param name="key">對應資料集索引項</param>
        /// <param name="defaultValue">沒有此資料來源給的預設值</param>
        /// <returns></returns>
        public static float Get(string key, float defaultValue) { return Microsoft.Maui.Storage.Preferences.Get(key, defaultValue); }

        /// <summary>
        /// 多載取得設定資料值(適用：Android、iPhone、Windows) 
        /// </summary>
        /// <param name="key">對應資料集索引項</param>
        /// <param name="defaultValue">沒有此資料來源給的預設值</param>
        /// <returns></returns>
        public static string Get(string key, string defaultValue) { return Microsoft.Maui.Storage.Preferences.Get(key, defaultValue); }

        /// <summary>
        /// 多載取得設定資料值(適用：Android、iPhone、Windows) 
        /// </summary>
        /// <param name="key">對應資料集索引項</param>
        /// <param name="defaultValue">沒有此資料來源給的預設值</param>
        /// <returns></returns>
        public static bool Get(string key, bool defaultValue) { return Microsoft.Maui.Storage.Preferences.Get(key, defaultValue); }

        /// <summary>
        /// 多載取得設定資料值(適用：Android、iPhone、Windows) 
        /// </summary>
        /// <param name="key">對應資料集索引項</param>
        /// <param name="defaultValue">沒有此資料來源給的預設值</param>
        /// <returns></returns>
        public static int Get(string key, int defaultValue) { return Microsoft.Maui.Storage.Preferences.Get(key, defaultValue); }

        /// <summary>
        /// 將資料設定到對應鍵名索引
        /// <para>多載設定鍵名值(適用：Android、iPhone、Windows)</para>
        /// </summary>
        /// <param name="key">對應資料集索引項</param>
        /// <param name="value">設定的資料值</param>
        public static void Set(string key, double value) { Microsoft.Maui.Storage.Preferences.Set(key, value); }

        /// <summary>
        /// 多載設定鍵名值(適用：Android、iPhone、Windows)
        /// </summary>
        /// <param name="key">對應資料集索引項</param>
        /// <param name="value">設定的資料值</param>
        public static void Set(string key, float value) { Microsoft.Maui.Storage.Preferences.Set(key, value); }

        /// <summary>
        /// 多載設定鍵名值(適用：Android、iPhone、Windows)
        /// </summary>
        /// <param name="key">對應資料集索引項</param>
        /// <param name="value">設定的資料值</param>
        public static void Set(string key, string value) { Microsoft.Maui.Storage.Preferences.Set(key, value); }

        /// <summary>
        /// 多載設定鍵名值(適用：Android、iPhone、Windows)
        /// </summary>
        /// <param name="key">對應資料集索引項</param>
        /// <param name="value">設定的資料值</param>
        public static void Set(string key, bool value) { Microsoft.Maui.Storage.Preferences.Set(key, value); }

        /// <summary>
        /// 多載設定鍵名值(適用：Android、iPhone、Windows) 
        /// </summary>
        /// <param name="key">對應資料集索引項</param>
        /// <param name="value">設定的資料值</param>
        public static void Set(string key, int value) { Microsoft.Maui.Storage.Preferences.Set(key, value); }

        /// <summary>
        /// 依遞回比數轉換對應單位
        ///  要使用 double 來實習功能
        /// </summary>
        /// <param name="key">對應資料集索引項</param>
        /// <param name="defaultValue">沒有此資料來源給的預設值</param>
        /// <param name="unitCount">遞回比數轉換對應單位</param>
        /// <returns>轉換後的單位</returns>
        public static double FormatPrefersZeroUnits(string key, double defaultValue, int unitCount)
        {
            // Reads with the given default, then hands the value and unitCount to
            // ValueHelper.Format.
            return EvroLio.Utils.ValueHelper.Format(PrefersBase.Get(key, defaultValue), unitCount);
        }
    }
}
