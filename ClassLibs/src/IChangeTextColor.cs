/*
 * Declares one read-write integer property, ChangeTextColor, for implementers.
 */
namespace ClassLibs.ClassLib
{
    /// <summary>
    /// 已換色字串
    /// </summary>
    public interface IChangeTextColor
    {
        int ChangeTextColor { get; set; }
    }
}
