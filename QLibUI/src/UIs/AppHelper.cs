/*
 * Wraps the MAUI DeviceInfo, DeviceDisplay and application resource APIs in static helpers. The
 * nested Idioms and Platforms classes answer yes/no questions about the current device. The outer
 * class exposes main-display metrics, a keep-screen-on switch, typed resource lookup, ARGB hex
 * color parsing and a coarse screen-size classification. Every member reads the live platform
 * singletons on each access, so nothing is cached and values follow display changes.
 * GetDeviceSizeType builds on the protected Width and Height, on Density and on Platforms.Android
 * to choose its divisor.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using EvroLio.Utils.EnumDefs;

namespace QLibUI.Utils.UIs
{
    public class AppHelper
    {
        /// <summary>
        /// Only nested types can derive from a class whose sole constructor is private, so the
        /// protected Width and Height are in practice reachable only inside AppHelper and its
        /// nested classes.
        /// </summary>
        private AppHelper() { }

        /// <summary>
        /// Each property compares DeviceInfo.Current.Idiom with one DeviceIdiom value, so at most
        /// one of them is true at a time; Unknown is true only when the platform reports the
        /// Unknown idiom.
        /// </summary>
        public static class Idioms
        {
            public static bool TV
            {
                get
                {
                    return DeviceInfo.Current.Idiom == DeviceIdiom.TV;
                }
            }

            public static bool Tablet
            {
                get
                {
                    return DeviceInfo.Current.Idiom == DeviceIdiom.Tablet;
                }
            }

            public static bool Desktop
            {
                get
                {
                    return DeviceInfo.Current.Idiom == DeviceIdiom.Desktop;
                }
            }

            public static bool Phone
            {
                get
                {
                    return DeviceInfo.Current.Idiom == DeviceIdiom.Phone;
                }
            }

            public static bool Watch
            {
                get
                {
                    return DeviceInfo.Current.Idiom == DeviceIdiom.Watch;
                }
            }

            public static bool Unknown
            {
                get
                {
                    return DeviceInfo.Current.Idiom == DeviceIdiom.Unknown;
                }
            }
        }

        /// <summary>
        /// Same pattern on DeviceInfo.Current.Platform. Mac compares against MacCatalyst, while
        /// MacOS compares against the separate DevicePlatform.macOS value, so the two can differ.
        /// </summary>
        public static class Platforms
        {
            public static bool Android
            {
                get
                {
                    return DeviceInfo.Current.Platform == DevicePlatform.Android;
                }
            }

            public static bool WinUI
            {
                get
                {
                    return DeviceInfo.Current.Platform == DevicePlatform.WinUI;
                }
            }

            public static bool TvOS
            {
                get
                {
                    return DeviceInfo.Current.Platform == DevicePlatform.tvOS;
                }
            }

            public static bool IOS
            {
                get
                {
                    return DeviceInfo.Current.Platform == DevicePlatform.iOS;
                }
            }

            public static bool Mac
            {
                get
                {
                    return DeviceInfo.Current.Platform == DevicePlatform.MacCatalyst;
                }
            }

            public static bool MacOS
            {
                get
                {
                    return DeviceInfo.Current.Platform == DevicePlatform.macOS;
                }
            }

            public static bool Tizen
            {
                get
                {
                    return DeviceInfo.Current.Platform == DevicePlatform.Tizen;
                }
            }

            public static bool WatchOS
            {
                get
                {
                    return DeviceInfo.Current.Platform == DevicePlatform.watchOS;
                }
            }

            public static bool Unknown
            {
                get
                {
                    return DeviceInfo.Current.Platform == DevicePlatform.Unknown;
                }
            }

            /// <summary>
            /// Physical gives true and Virtual (an emulator or simulator) gives false. Any other
            /// DeviceType, such as Unknown, falls through the switch and also returns false.
            /// </summary>
            public static bool IsDevicePhysical
            {
                get
                {
                    switch (DeviceInfo.Current.DeviceType)
                    {
                        case DeviceType.Physical:
                            return true;
                        case DeviceType.Virtual:
                            return false;
                    }

                    return false;
                }
            }
        }

        /// <summary>
        /// Raw main-display size as MainDisplayInfo reports it, in physical pixels, read fresh on
        /// every access.
        /// </summary>
        protected static double Width => DeviceDisplay.Current.MainDisplayInfo.Width;

        protected static double Height => DeviceDisplay.Current.MainDisplayInfo.Height;

        /// <summary>
        /// Subtracts 0.5 from the raw width and then divides by Density. For example, Width 1080
        /// and Density 2.625 give 1079.5 / 2.625 ≈ 411.24. Because this is double division, a
        /// Density of 0 yields infinity rather than an exception.
        /// </summary>
        public static double WidthPixel => (DeviceDisplay.Current.MainDisplayInfo.Width - 0.5) / AppHelper.Density;

        /// <summary>
        /// Same calculation on the height. For example, 2340 with Density 2.625 gives 2339.5 /
        /// 2.625 ≈ 891.24.
        /// </summary>
        public static double HeightPixel => (DeviceDisplay.Current.MainDisplayInfo.Height - 0.5) / AppHelper.Density;

        public static double Density => DeviceDisplay.Current.MainDisplayInfo.Density;

        public static float RefreshRate => DeviceDisplay.Current.MainDisplayInfo.RefreshRate;

        public static DisplayRotation Rotation => DeviceDisplay.Current.MainDisplayInfo.Rotation;

        public static DisplayOrientation Orientation => DeviceDisplay.Current.MainDisplayInfo.Orientation;

        /// <summary>
        /// 行動裝置設定螢幕是否保持開啟
        /// </summary>
        /// <param name="keepOn"></param>
        public static void SetKeepScreenOn(bool keepOn)
        {
            // The flag lives on the shared DeviceDisplay, so it affects the whole app and stays
            // set until this is called again with false.
            DeviceDisplay.Current.KeepScreenOn = keepOn;
        }

        /// <summary>
        /// Concatenating with string.Empty just yields the platform's ToString text, such as
        /// "Android" or "WinUI".
        /// </summary>
        public static string GetRuntimePlatform => string.Empty + DeviceInfo.Platform.ToString();

        public static Version GetDeviceVersion => DeviceInfo.Version;

        public static DevicePlatform GetDevicePlatform => DeviceInfo.Platform;

        #region 資源復原函數

        //App 中的 Resource
        public static T GetResource<T>(string key)
        {
            T resource = default;
            // Only the application-level Resources dictionary is searched, and Application.Current
            // must already be set. The value must be a T; otherwise resource keeps its default.
            if (Application.Current.Resources.TryGetValue(key, out object value)
                && value is T)
            {
                resource = (T)value;
            }

            // Throws when the key is missing, when the stored value is not a T, or when it is
            // null. For a non-nullable value type T this check is never true, so a missing key
            // returns default(T), such as 0 for int.
            if (resource == null)
            {
                throw new Exception("AppHelper.GetResource<T> 發生錯誤，無法取得資源項目，誵檢查資源 Key 是否輸入錯誤，或已定義！");
            }
            return resource;
        }

        #endregion

        /// <summary>
        /// 產生蔭影色彩，使用的色彩格式為廣義色彩格式
        /// 字串必需帶有 #
        /// 色彩格式有 a r g b 四個值
        /// 如 #FFFFFFFF a 為透明度，r:紅 g:綠 b:藍 
        /// 每個值為有 2 個 16 進為字串組成 
        /// a 在前面，b 在後面
        /// 故長度為 8 個字元
        /// 注意需以 # 起始
        /// </summary>
        /// <param name="hexArgb"></param>
        /// <returns></returns>
        public static Color CreateColor(string hexArgb)
        {
            // Every '#' is removed, so "#80FF0000" and "80FF0000" parse the same. At least eight
            // characters must remain or Substring throws ArgumentOutOfRangeException, and a
            // non-hex pair makes Convert throw FormatException. Characters after the eighth are
            // ignored.
            hexArgb = hexArgb.Replace("#", string.Empty);
            // Pairs are read in ARGB order. "80FF0000" gives a = 0x80 = 128, r = 255, g = 0 and b
            // = 0, a half-transparent red. Two hex digits never exceed 0xFF, so ToByte cannot
            // overflow.
            byte a = Convert.ToByte(Convert.ToUInt32(hexArgb.Substring(0, 2), 16));
            byte r = Convert.ToByte(Convert.ToUInt32(hexArgb.Substring(2, 2), 16));
            byte g = Convert.ToByte(Convert.ToUInt32(hexArgb.Substring(4, 2), 16));
            byte b = Convert.ToByte(Convert.ToUInt32(hexArgb.Substring(6, 2), 16));

            // FromRgba takes alpha last, so the parsed order is rearranged here.
            return Color.FromRgba(r, g, b, a);
        }

        /// <summary>
        /// 取得當前行動裝置的設備大小
        /// Phone, SevenInch, TenInchAndOver
        /// </summary>
        /// <param name="androidDensity"></param>
        /// <returns></returns>
        public static DeviceSizeTypes GetDeviceSizeType(double androidDensity)
        {
            Rect? rect;
            // Unless both raw dimensions are positive the result is Unknow. Of the Rect, only its
            // width is used later.
            if (AppHelper.Width > 0 && AppHelper.Height > 0)
            {
                rect = new Rect(0, 0, AppHelper.Width, AppHelper.Height);
            }
            else
            {
                return DeviceSizeTypes.Unknow;
            }

            if (!rect.HasValue)
            {
                return DeviceSizeTypes.Unknow;
            }

            DeviceSizeTypes deviceSizeTypes;
            double densityDivisor = 1;
            double width = -1;
            // Density must be non-zero to go on, even on Android, where the caller's
            // androidDensity replaces it as the divisor. With Density 0, width stays -1 and the
            // result is Unknow.
            double density = AppHelper.Density;
            if (density != 0)
            {
                if (AppHelper.Platforms.Android)
                {
                    densityDivisor = androidDensity;
                }
                else
                {
                    densityDivisor = density;
                }

                // A zero divisor, such as androidDensity 0, leaves width at -1. A negative
                // androidDensity makes width negative. Both cases end as Unknow.
                if (densityDivisor != 0 && rect.HasValue)
                {
                    width = (rect.Value.Width / densityDivisor);
                }
            }

            // The breakpoints sit at 600 and 840 units of width. For example, 1080 / 2.625 ≈ 411
            // gives Phone, 1600 / 2 = 800 gives SevenInch, and 2560 / 2 = 1280 gives
            // TenInchAndOver. Height plays no part.
            if (width > 0)
            {
                if (width < 600)
                {
                    deviceSizeTypes = DeviceSizeTypes.Phone;
                }
                else if (width < 840)
                {
                    deviceSizeTypes = DeviceSizeTypes.SevenInch;
                }
                else
                {
                    deviceSizeTypes = DeviceSizeTypes.TenInchAndOver;
                }
            }
            else
            {
                deviceSizeTypes = DeviceSizeTypes.Unknow;
            }

            return deviceSizeTypes;
        }
    }
}
