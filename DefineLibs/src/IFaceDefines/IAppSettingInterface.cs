/*
 * Contract for opening the settings of an app chosen by its package name.
 */
namespace DefineLibs.IFaceDefines {
    public interface IAppSettingInterface {
        void OpenAppSetting(string packageName);
    }
}
