/*
 * Contract reporting storage read and write permission state and checking it.
 */
namespace DefineLibs.IFaceDefines {
    public interface ICheckAndroidStorageReadWritePermissions {
        bool IsReadWriteStorageOK { get; }
        bool CheckStoragePermissions();
    }
}
