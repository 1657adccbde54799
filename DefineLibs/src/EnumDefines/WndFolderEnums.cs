/*
 * Windows app folder kinds with fixed explicit values from 0 through 4.
 */
namespace DefineLibs.EnumDefines {
    public enum WndFolderEnums {
        Local = 0,
        Roaming = 1,
        Temporary = 2,
        LocalCache = 3,
        SharedLocal = 4
    }
}
