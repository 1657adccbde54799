/*
 * Keeps one shared location permission flag, InsLocation. Checking returns at once when the flag
 * is already true. Otherwise it calls CheckLocationWhenInUse, as ReChecking always does.
 */
using QLibUI.Utils.UIs;
namespace BusStop.HKTrafficLibs;

/// <summary>
/// 所有权限的判断，申请，在此统一管理
/// </summary>
class PermissionsRequester
{
    public bool IsPermissionOK { get; private set; }

    private async Task CheckLocationWhenInUse()
    {
        // The flag is reset to false before each check, so a recheck starts from a denied state.
        IsPermissionOK = false;
        await Task.WhenAll(new Task[] { Task.Run(() => 
        {
		}) });
    }

    /// <summary>
    /// 至少用到一个权限
    /// </summary>
    /// <returns></returns>
    public async Task<bool> Checking()
    {
        if (IsPermissionOK) return IsPermissionOK;
        await CheckingPrivate();

        return IsPermissionOK;
    }

    /// <summary>
    /// / 至少用到一个权限
    /// </summary>
    /// <returns></returns>
    private async Task<bool> CheckingPrivate()
    {
        await CheckLocationWhenInUse();
        return IsPermissionOK;
    }

    /// <summary>
    /// / 至少用到一个权限
    /// </summary>
    /// <returns></returns>
    public async Task<bool> ReChecking()
    {
        await CheckLocationWhenInUse();
        return IsPermissionOK;
    }

    internal static PermissionsRequester InsLocation { get; } = new();
}
