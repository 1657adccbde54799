/*
 * Declares text contracts: IItemText exposes one read-write Text string, and IItemText6 exposes
 * six, Text through Text6.
 */
namespace ClassLibs.ClassLib
{
    /// <summary>
    /// 文字
    /// </summary>
    public interface IItemText
    {
        string Text { get; set; }
    }

    public interface IItemText6
    {
        string Text { get; set; }
        string Text2 { get; set; }
        string Text3 { get; set; }
        string Text4 { get; set; }
        string Text5 { get; set; }
        string Text6 { get; set; }
    }
}
