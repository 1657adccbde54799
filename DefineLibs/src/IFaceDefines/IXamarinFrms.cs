/*
 * Same timer signature as IWndFuncs, but any use is a compile error.
 */
namespace DefineLibs.IFaceDefines;

[Obsolete("Maui 已不再使用, 改用 IWndFuncs", true)]
public interface IXamarinFrms
{
    void StartTimer(TimeSpan interval, Func<bool> callback);
}
