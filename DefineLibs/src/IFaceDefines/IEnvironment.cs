namespace DefineLibs.IFaceDefines;

/* [Depeciated]
 * 
 * android>int!, uwp>int32!
 * 2023-01-25 尚未使用過, Maui 已不再使用
 * 改以直接操作 QAndroidLibs.Platforms.Android.AndroidOnlyKits.Kits.SdkInt 成員
 */
[Obsolete("Maui 已不再使用，改用 (int)QAndroidLibs.Platforms.Android.AndroidOnlyKits.Kits.SdkInt。", true)]
public interface IEnvironment
{
    /// <summary>
    /// Retired as an error; any use of GetSdkInt stops the build instead of returning a platform
    /// SDK level.
    /// </summary>
    int GetSdkInt();
}
