namespace HKTrafficFaceLibs.FaceLibs
{
    /// <summary>
    /// Marks the start, end or error state of an operation.
    /// </summary>
    public enum EnableFlag
    {
        Start, End, Error
    }
}
