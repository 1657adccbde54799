namespace DefineLibs.IFaceDefines;

/// <summary>
/// Retired as an error along with both OpenUrl overloads, so any use fails to compile.
/// </summary>
[Obsolete("Maui 已不再使用", true)]
public interface IXamlControl
{
    /// <summary>
    /// 適用: uwp,(android未測)
    /// </summary>
    /// <param name="uwpMethods"></param>
    /// <param name="url"></param>
    /// <returns></returns>
    [Obsolete("Maui 已不再使用, 改用 OpenUrl(IWndMethods, string)", true)]
    Task<bool> OpenUrl(IUwpMethods uwpMethods, string url);

    /// <summary>
    /// 適用: uwp,(android未測)
    /// </summary>
    /// <param name="wndMethods"></param>
    /// <param name="url"></param>
    /// <returns></returns>
    Task<bool> OpenUrl(IWndMethods wndMethods, string url);
}
