/*
 * Bindable text and tag pair for a destination entry, which raises a change notification on each
 * set.
 */
using EvroLio.Utils.Classes;

namespace STraffic.STrafficLibs.AirportLibs;

public class DestinationDefine : NotifyPropertyChangedBase
{
    string text;
    object tag;
    public string Text { get => text; set { text = value; OnPropertyChanged(nameof(Text)); } }
    public object Tag { get => tag; set { tag = value; OnPropertyChanged(nameof(Tag)); } }
    /// <summary>
    /// Prefixing with an empty string turns a null Text into empty before trimming, so ToString
    /// never throws.
    /// </summary>
    public override string ToString() => ("" + Text).Trim();
}
