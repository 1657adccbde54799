/*
 * Contract for a UI row with ten text slots, Text and Text1 through Text9, plus two nullable tags.
 */
using ClassLibs.ClassLib;

namespace STraffic.STrafficLibs;

public interface IUITextForAll
{
    string Text { get; set; }
    string Text1 { get; set; }
    string Text2 { get; set; }
    string Text3 { get; set; }
    string Text4 { get; set; }
    string Text5 { get; set; }
    string Text6 { get; set; }
    string Text7 { get; set; }
    string Text8 { get; set; }
    string Text9 { get; set; }
    /// <summary>
    /// The tags are nullable, while every text slot is declared non-null.
    /// </summary>
    object? Tag { get; set; }
    object? Tag2 { get; set; }
}
