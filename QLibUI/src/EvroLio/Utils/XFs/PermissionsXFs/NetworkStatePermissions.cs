/*
 * Holds one PermissionsChecker for the network-state permission; Checking sends NetworkState
 * through CheckAndRequestAsync and stores the status, and IsPermissionOK reads it back.
 */
using static Microsoft.Maui.ApplicationModel.Permissions;
using QLibUI.Utils.XFs;

namespace EvroLio.Utils.XFs.PermissionsXFs
{
    public class NetworkStatePermissions
    {
        PermissionsChecker CheckNetworkState { get; set; }

        public bool IsPermissionOK => CheckNetworkState.IsPermissionOK;

        public NetworkStatePermissions()
        {
            CheckNetworkState = new PermissionsChecker();
        }

        static async Task CheckPermissions(PermissionsChecker checker, BasePlatformPermission permission)
        {
            // Once the stored state is Granted, later calls return without querying the platform
            // again.
            if (!checker.IsPermissionOK) { checker.PermissionState = await CheckAndroidPermission.CheckAndRequestAsync(permission); }
        }

        public async Task Checking()
        {
            await CheckPermissions(CheckNetworkState, new NetworkState());
        }
    }
}
