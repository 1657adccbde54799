namespace DefineLibs.IFaceDefines;

/* 適用於 Android, UWP
 * => 下列專案已實作這一介面
 *  QUWPKits
 *  QMAWLibs.CommonLibs.Android
 */
public interface IWndMethods
{
    /// <summary>
    /// Returns a bool task, so callers can tell whether the browser launch succeeded.
    /// </summary>
    Task<bool> LaunchBrowserAsync(string url);
    /// <summary>
    /// Asynchronous on every platform that implements this interface.
    /// </summary>
    Task<bool> IsGpsOpened();
}
