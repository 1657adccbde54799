/*
 * Wraps the MAUI permission API: one method checks a permission and asks the user only when it is
 * not granted; another reports whether every status in an array is Granted.
 */
using DefineLibs.Classes;
using DefineLibs.EnumDefines;
using DefineLibs.IFaceDefines;
using Microsoft.Maui.ApplicationModel;
using static Microsoft.Maui.ApplicationModel.Permissions;
using QLibUI.Utils.UIs;
using QLibUI.Utils.Webs;

namespace QLibUI.Utils.XFs
{
    /// <summary>
    /// 確認是否設置 Android 權限, 如果沒有的話, 要求設置動作
    /// </summary>
    public class CheckAndroidPermission
    {
        /// <summary>
        /// 確認或要求設置 Android 權限
        /// </summary>
        public static async Task<PermissionStatus> CheckAndRequestAsync<T>(T permission) where T : BasePermission
        {
            var status = await permission.CheckStatusAsync();
            // Any status but Granted triggers the request, and its answer replaces the checked
            // one.
            if (status != PermissionStatus.Granted) { status = await permission.RequestAsync(); }
            return status;
        }

        /// <summary>
        /// 檢查所有權限, 是否都是 OK
        /// </summary>
        public static bool IsAllPermissionsOK(PermissionStatus[] permissions)
        {
            // An empty array finds no non-Granted item and so yields true.
            foreach (var item in permissions) { if (item != PermissionStatus.Granted) { return false; } }
            return true;
        }
    }
}
