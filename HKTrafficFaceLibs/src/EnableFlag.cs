/*
 * Names states and switches; Enable1 and Enable0 are other names for Enable and Disable.
 */
namespace HKTrafficFaceLibs.FaceLibs
{
    public enum EnableFlag
    {
        Start, End, Error,
        Enable, Disable, Enable1 = Enable, Enable0 = Disable,
    }
}
