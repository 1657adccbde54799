/*
 * Obsolete-as-error folder kinds whose values match WndFolderEnums, so any use fails to compile.
 */
namespace DefineLibs.EnumDefines {
    [Obsolete("Maui 已不再使用, 改用 WndFolderEnums", true)]
    public enum UwpFolder {
        Local = 0,
        Roaming = 1,
        Temporary = 2,
        LocalCache = 3,
        SharedLocal = 4
    }
}
