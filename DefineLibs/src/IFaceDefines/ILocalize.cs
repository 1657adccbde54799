namespace DefineLibs.IFaceDefines;

public interface ILocalize
{
    /// <summary>
    /// 目前 CliBase 的唯一實作在 QMAWLibs.MainResource.Platforms.Common,
    /// 因為有量產品牌區分 ResourceGenClassName 和 ResourceDefaultPath
    /// 非 CliBase 的實作預設為 (AppContext.BaseDirectory ?? "") + @"\AppResource.resx",
    /// 如有需求可自行實作 ILocalize.ResourceFullName get;
    /// </summary>
    string ResourceFullName { get; }

    /// <summary>
    /// Typed as Type rather than an instance, so implementations can name the app or main page
    /// type.
    /// </summary>
    Type AppOrMainPage { get; }
}
