namespace ClassLibs.ClassLib
{
    /// <summary>
    /// CLevel 用, Tag
    /// </summary>
    public interface ITag
    {
        /// <summary>
        /// This is an untyped extra value for the implementer.
        /// </summary>
        object Tag { get; set; }
    }

    /// <summary>
    /// CLevel 用, Tag
    /// </summary>
    public interface ITag2
    {
        /// <summary>
        /// This is a second untyped extra value.
        /// </summary>
        object Tag2 { get; set; }
    }

    /// <summary>
    /// CLevel 用, Tag
    /// </summary>
    public interface ITag3
    {
        /// <summary>
        /// This is a third untyped extra value.
        /// </summary>
        object Tag3 { get; set; }
    }
}
