using DefineLibs.IFaceDefines;

namespace DefineLibs.Classes {
    /// <summary>
    /// The error flag on Obsolete makes any use of this type a compile error, not a warning, so
    /// only code that never references it still builds.
    /// </summary>
    [Obsolete("Maui 已不再使用，改用 AppHelper.WidthPixel, AppHelper.HeightPixel 或 DeviceDisplay.Current.MainDisplayInfo 取得裝置資訊。", true)]
    public class DeviceParamsBase : IDeviceParams {
        /// <summary>
        /// 裝置寬度, default : double 0.0
        /// </summary>
        public double Width { get; set; }
        /// <summary>
        /// 裝置高度, default : double 0.0
        /// </summary>
        public double Height { get; set; }

        public DeviceParamsBase() { }
    }
}
