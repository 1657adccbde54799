/*
 * Declares helpers for launching a browser, checking GPS and writing debug lines. Any use is a
 * compile error.
 */
namespace DefineLibs.IFaceDefines;

/* 適用於 Android, UWP
 * => 下列專案已實作這一介面
 *  QUWPKits
 *  QMAWLibs.CommonLibs.Android
 */
[Obsolete("Maui 已不再使用, 改用 IWndMethods", true)]
public interface IUwpMethods
{
    Task<bool> LaunchBrowserAsync(string url);
    Task<bool> IsGpsOpened();
    void WriteLine(string src);
    void WriteMLine(string src);
    void WriteLineIf(string src, bool log);
    void WriteMLine();

}
