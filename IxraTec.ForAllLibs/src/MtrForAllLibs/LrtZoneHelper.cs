using EvroLio.Utils;
using STraffic.STrafficLibs.Controllers;

namespace IxraTec.ForAllLibs;

/// <summary>
/// Turns a light-rail zone as text into its LrtZoneTypes member.
/// </summary>
public class LrtZoneHelper
{
    public static LrtZoneHelper Ins { get; } = new LrtZoneHelper();

    /// <summary>
    /// The zone by its member name (Zone1 ... Zone5A, or One ... Injump); None when the text names
    /// no zone.
    /// </summary>
    public LrtZoneTypes FromName(string? name) => name.ToEnum(LrtZoneTypes.None);
}
