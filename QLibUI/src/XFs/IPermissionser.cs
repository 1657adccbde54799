/*
 * Pairs a PermissionsChecker instance with a read-only flag for permission status.
 */
namespace QLibUI.Utils.XFs
{
    public interface IPermissionser
    {
        PermissionsChecker Checker { get; set; }
        public bool IsPermissionOK { get; }
    }
}
