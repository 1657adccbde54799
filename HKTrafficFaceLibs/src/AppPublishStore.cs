/*
 * Names the app store a build can target; None is zero.
 */
namespace HKTrafficFaceLibs.FaceLibs
{
    public enum AppPublishStore
    {
        None = 0, GooglePlay, MSStore,
    }
}
