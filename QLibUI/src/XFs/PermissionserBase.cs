/*
 * Builds permission requesters on a shared base. Each subclass names one platform permission in
 * Get, which goes through GetPermission to CheckAndRequestAsync and stores the result in the
 * instance's PermissionsChecker. A request runs only while that stored state is not Granted, so a
 * granted instance never asks again. SPermissionserBase gives subclasses a helper that requests
 * when needed and reports the final grant.
 */
using Microsoft.Maui.ApplicationModel;
using static Microsoft.Maui.ApplicationModel.Permissions;

namespace QLibUI.Utils.XFs
{
    /// <summary>
    /// 確認是否設定權限的抽象基類
    /// </summary>
    public abstract class PermissionserBase : IPermissionser
    {
        /// <summary>
        /// Each subclass requests its own permission here, and callers read IsPermissionOK
        /// afterwards.
        /// </summary>
        public abstract Task Get();
        /// <summary>
        /// 確認設定類
        /// </summary>
        public PermissionsChecker Checker { get; set; }

        /// <summary>
        /// 是否設定成確定或是執行時成功會被置換成 true
        /// </summary>
        public bool IsPermissionOK => Checker.IsPermissionOK;

        public PermissionserBase()
        {
            Checker = new PermissionsChecker();
        }

        static async Task GetPermissions(PermissionsChecker checker, BasePlatformPermission permission)
        {
            // A denied or unknown state is not Granted, so each later call requests again.
            if (!checker.IsPermissionOK) { checker.PermissionState = await CheckAndroidPermission.CheckAndRequestAsync(permission); }
        }

        async Task Get(BasePlatformPermission permission)
        {
            await GetPermissions(Checker, permission);
        }

        protected async Task GetPermission(BasePlatformPermission permission)
        {
            if (IsPermissionOK) { return; }
            await Get(permission);
        }
    }

    /// <summary>
    /// 檢查並詢問相機的權限是否設置完成
    ///  default = 執行 Get() 就會進行確認
    /// </summary>
    public class CameraPermissioner : PermissionserBase
    {
        public override async Task Get()
        {
            await GetPermission(new Camera());
        }
    }

    /// <summary>
    /// 權限取得 - 讀取
    ///  dafault = 依生命週期叫用完一次
    /// </summary>
    public class StorageReadPermissioner : PermissionserBase
    {
        public override async Task Get()
        {
            await GetPermission(new StorageRead());
        }
    }

    /// <summary>
    /// 權限取得 - 寫出
    ///  dafault = 依生命週期叫用完一次
    /// </summary>
    public class StorageWritePermissioner : PermissionserBase
    {
        public override async Task Get()
        {
            await GetPermission(new StorageWrite());
        }
    }

    /// <summary>
    /// 通用權限取得, 傳入的權限需為 BasePlatformPermission, 否則不做任何動作
    /// </summary>
    public class PermissionerForAll<T> : PermissionserBase
    {
        private readonly T Permission;
        public PermissionerForAll(T permission)
        {
            Permission = permission;
        }

        public override async Task Get()
        {
            // Any T that is not a BasePlatformPermission returns without a request, so the checker
            // state stays as it was.
            if (Permission as BasePlatformPermission is not { } permission) { return; }
            await GetPermission(permission);
        }
    }

    /// <summary>
    /// 取得權限的輔助基類
    /// </summary>
    public class SPermissionserBase
    {
        /// <summary>
        /// 若尚未取得權限則要求取得, 並回傳是否已取得權限
        /// </summary>
        /// <param name="permission">權限取得物件</param>
        protected static async Task<bool> GetPermission(PermissionserBase permission)
        {
            // The stored state is read first, so a granted permission returns true with no
            // platform call; otherwise the subclass's Get runs and the refreshed state is
            // returned.
            var isOK = permission.Checker.IsPermissionOK;
            if (!isOK)
            {
                await permission.Get();
                isOK = permission.IsPermissionOK;
            }
            return isOK;
        }
    }
}
