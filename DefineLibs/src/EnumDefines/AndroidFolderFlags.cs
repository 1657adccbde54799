/*
 * Names Android storage folders passed as folder arguments to the Android file interfaces; None is
 * 0.
 */
namespace DefineLibs.EnumDefines {
    public enum AndroidFolderFlags {
        None,
        Ringtones,
        Podcasts,
        Pictures,
        Notifications,
        Music,
        Alarms,
        Downloads,
        Documents,
        Dcim,
        Movies,
        Personal
    }
}
