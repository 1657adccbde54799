namespace DefineLibs.IFaceDefines;

/* [Depeciated]
 * 
 * 2023-01-25 尚未使用過, Maui 已不再使用
 * 改以直接操作 AppHelper.WidthPixel, AppHelper.HeightPixel 或
 * DeviceDisplay.Current.MainDisplayInfo 屬性取得
 */
[Obsolete("Maui 已不再使用，改用 AppHelper.WidthPixel, AppHelper.HeightPixel 或 DeviceDisplay.Current.MainDisplayInfo 取得裝置資訊。", true)]
public interface IDeviceParamsMethod
{
    /// <summary>
    /// Retired as an error; the context argument is typed object so the contract stays free of any
    /// platform type.
    /// </summary>
    void SetWidthHeight(object contextWrapper, IDeviceParams deviceParams);
}
