/*
 * Tracks and requests location permissions. LocationPermissions follows both while-in-use and
 * background ("always") location, while LocationWhenInUsePermission follows only while-in-use.
 * Each keeps one PermissionsChecker per permission. Checking calls
 * CheckAndroidPermission.CheckAndRequestAsync for each checker not yet OK and stores the returned
 * state, and IsPermissionOK combines the checkers by platform. ReChecking skips the request pass
 * when IsPermissionOK already holds. On WinUI nothing is requested or granted unless the
 * constructor flag isUwpUseLocation is true.
 */
using System;
using System.Threading.Tasks;
using DefineLibs.IFaceDefines;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using QLibUI.Utils.UIs;

namespace QLibUI.Utils.XFs.PermissionsXFs
{
    public class LocationPermissions : ILocationPermissions
    {
        /// <summary>
        /// Background location state. It is requested only on Android 10 and above, so elsewhere it
        /// keeps the state a new PermissionsChecker starts with.
        /// </summary>
        private PermissionsChecker LocationAlways { get; set; }

        private PermissionsChecker LocationWhenInUse { get; set; }

        /// <summary>
        /// When false, WinUI never requests location and IsPermissionOK is false there.
        /// </summary>
        private bool IsUwpUseLocation {  get; set; }

        public bool IsPermissionOK
        {
            get
            {
                if (AppHelper.Platforms.Android)
                {
                    // Background location counts on Android 10 and above only; while-in-use
                    // location counts on every version.
                    if (DeviceInfo.Version.Major >= 10)
                    {
                        if (this.LocationAlways.IsPermissionOK)
                        {
                            return true;
                        }
                    }
                    if (this.LocationWhenInUse.IsPermissionOK)
                    {
                        return true;
                    }
                }
                else if (AppHelper.Platforms.WinUI)
                {
                    if (this.IsUwpUseLocation)
                    {
                        if (this.LocationWhenInUse.IsPermissionOK)
                        {
                            return true;
                        }
                        if (this.LocationAlways.IsPermissionOK)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // Other platforms, such as iOS, accept either checker.
                    if (this.LocationWhenInUse.IsPermissionOK)
                    {
                        return true;
                    }
                    if (this.LocationAlways.IsPermissionOK)
                    {
                        return true;
                    }
                }
                // Reached when no branch grants access. For example, on Android 9 with only
                // LocationAlways OK this returns false, because background state is ignored below
                // version 10.
                return false;
            }
        }

        public LocationPermissions(bool isUwpUseLocation)
        {
            this.IsUwpUseLocation = isUwpUseLocation;
            this.LocationAlways = new PermissionsChecker();
            this.LocationWhenInUse = new PermissionsChecker();
        }

        /// <summary>
        /// Skips the call entirely when the checker already reports OK, so repeated Checking only
        /// touches permissions still missing.
        /// </summary>
        private static async Task CheckPermissions(PermissionsChecker checker, Permissions.BasePlatformPermission permission)
        {
            if (!checker.IsPermissionOK)
            {
                checker.PermissionState = await CheckAndroidPermission.CheckAndRequestAsync<Permissions.BasePlatformPermission>(permission);
            }
        }

        private async Task CheckLocationAlways()
        {
            // A no-op everywhere except Android 10 and above. On WinUI the first call in Checking
            // therefore does nothing, and only while-in-use is requested there.
            if (AppHelper.Platforms.Android)
            {
                if (DeviceInfo.Version.Major >= 10)
                {
                    await CheckPermissions(this.LocationAlways, new Permissions.LocationAlways());
                }
            }
        }

        private async Task CheckLocationWhenInUse()
        {
            await CheckPermissions(this.LocationWhenInUse, new Permissions.LocationWhenInUse());
        }

        private async Task ReCheckingPrivate()
        {
            // On Android a granted while-in-use permission already makes IsPermissionOK true, so
            // ReChecking returns here without going on to request background location.
            if (this.IsPermissionOK)
            {
                return;
            }
            await Checking();
        }

        public async Task Checking()
        {
            // On WinUI without isUwpUseLocation no request is made at all.
            if (AppHelper.Platforms.WinUI)
            {
                if (this.IsUwpUseLocation)
                {
                    await CheckLocationAlways();
                    await CheckLocationWhenInUse();
                }
            }
            else
            {
                // While-in-use first, then background, as Android 10 and above requires (see the
                // class comment below).
                await CheckLocationWhenInUse();
                await CheckLocationAlways();
            }
        }

        public async Task ReChecking()
        {
            await ReCheckingPrivate();
        }
    }

    /// <summary>
    /// 請求  Android 10 系統版以上的位置資訊授權
    /// 使用授權需要在 AndroidManifest 註冊如下的訊息授權
    /// ACCESS_FINE_LOCATION
    /// ACCESS_COARSE_LOCATION
    /// 除了上述的服務使用授權，你的 Android 版本屬於 Android10 以上的時候
    /// 須註冊背景定位授權
    /// ACCESS_BACKGROUND_LOCATION
    /// !!特別注意!!
    /// 因為 Android 10 以上版本的背景定位授權與使用位置授權(使用授權反而預設為使用期間允許，這兩種授權必須要『分開』
    /// 先呼叫使用位置授權取得定位授權，在呼叫背景定位授權取得位置訊息，這樣才會不發生問題，否則程式可能會閃退發生致命性錯誤。
    /// </summary>
    public class LocationWhenInUsePermission
    {
        private PermissionsChecker LocationWhenInUse { get; set; }

        private bool IsUwpUseLocation {  get; set; }

        /// <summary>
        /// Same rules as LocationPermissions.IsPermissionOK without the background checker. Android
        /// and other platforms need the while-in-use checker OK, and WinUI also needs
        /// isUwpUseLocation.
        /// </summary>
        public bool IsPermissionOK
        {
            get
            {
                if (AppHelper.Platforms.Android)
                {
                    if (this.LocationWhenInUse.IsPermissionOK)
                    {
                        return true;
                    }
                }
                else if (AppHelper.Platforms.WinUI)
                {
                    if (this.IsUwpUseLocation)
                    {
                        if (this.LocationWhenInUse.IsPermissionOK)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (this.LocationWhenInUse.IsPermissionOK)
                {
                    return true;
                }
                return false;
            }
        }

        public LocationWhenInUsePermission(bool isUwpUseLocation)
        {
            this.IsUwpUseLocation = isUwpUseLocation;
            this.LocationWhenInUse = new PermissionsChecker();
        }

        private static async Task CheckPermissions(PermissionsChecker checker, Permissions.BasePlatformPermission permission)
        {
            // As in LocationPermissions, the request goes out only while the checker is not yet
            // OK.
            if (!checker.IsPermissionOK)
            {
                checker.PermissionState = await CheckAndroidPermission.CheckAndRequestAsync<Permissions.BasePlatformPermission>(permission);
            }
        }

        private async Task CheckLocationWhenInUse()
        {
            await CheckPermissions(this.LocationWhenInUse, new Permissions.LocationWhenInUse());
        }

        private async Task ReCheckingPrivate()
        {
            // Returns early when already granted; otherwise it runs a full Checking pass.
            if (this.IsPermissionOK)
            {
                return;
            }
            await Checking();
        }

        public async Task Checking()
        {
            if (AppHelper.Platforms.WinUI)
            {
                if (this.IsUwpUseLocation)
                {
                    await CheckLocationWhenInUse();
                }
            }
            else
            {
                await CheckLocationWhenInUse();
            }
        }

        public async Task ReChecking()
        {
            await ReCheckingPrivate();
        }
    }



}
