namespace DefineLibs.IFaceDefines;

/* 以 Net.ConnectivityManager 實作
 *  Android
 *  Uwp
 */
public interface IXFNet
{
    /// <summary>
    /// Check whether there is an active network connection
    /// </summary>
    /// <returns></returns>
    bool IsNetConnected();
    /// <summary>
    /// Narrower than IsNetConnected; only Wi-Fi counts, so it can be false while IsNetConnected is
    /// true.
    /// </summary>
    bool IsWifiConnected();
}
