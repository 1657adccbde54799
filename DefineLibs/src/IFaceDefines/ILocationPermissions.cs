namespace DefineLibs.IFaceDefines;

/* Android 必須要有定位功能
 * 
 * 因為 Android 至少要有獲取 Gps 定位功能, 否則無法在程式碼裏作控管;
 * 
 * Uwp 不強制, 沒有定位功能時, 以 DefaultLoc 位置作基礎, 在程式碼裏按照需求, 作修改;
 */
public interface ILocationPermissions
{
    /// <summary>
    /// Read after Checking or ReChecking; the file comment says Android needs location, while on
    /// Uwp a default position stands in.
    /// </summary>
    bool IsPermissionOK { get; }
    Task Checking();
    Task ReChecking();
}
