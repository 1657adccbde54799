namespace DefineLibs.IFaceDefines;

/* [Depeciated]
 * 
 * 2023-01-25 尚未使用過, Maui 已不再使用
 * 改以直接呼叫 AppHelper.WidthPixel, AppHelper.HeightPixel 或
 * DeviceDisplay.Current.MainDisplayInfo 屬性取得
 */
[Obsolete("Maui 已不再使用，改用 AppHelper.WidthPixel, AppHelper.HeightPixel 或 DeviceDisplay.Current.MainDisplayInfo 取得裝置資訊。", true)]
public interface IDeviceParams
{
    /// <summary>
    /// Retired with error set to true, so any use of this interface fails to compile rather than
    /// only warning.
    /// </summary>
    double Width { get; set; }
    double Height { get; set; }
}
