/*
 * Declares starting a timer with an interval and a bool-returning callback.
 */
namespace DefineLibs.IFaceDefines;

public interface IWndFuncs
{
    void StartTimer(TimeSpan interval, Func<bool> callback);
}
