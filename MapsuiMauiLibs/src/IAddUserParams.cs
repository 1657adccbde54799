/*
 * Marked obsolete with error set, so any use fails to compile; it grouped platform service
 * accessors.
 */
using DefineLibs.IFaceDefines;

namespace MapsuiMauiLibs.Maps;
[Obsolete("Maui 已不再使用, 改用 IWndFiles", true)]
public interface IAddUserParams
{
    ILocationPermissions InsLocationPermissions { get; }
    IAndroidMethods InsAndroidMethods { get; }
    IUwpMethods InsUwpMethods { get; }
    IXFNet InsXFNet { get; }
    IGps InsGpsXFs { get; }
}
