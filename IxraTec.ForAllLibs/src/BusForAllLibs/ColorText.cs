/*
 * Pairs display text with a color, defaulting to a fixed color and empty text.
 */
using QLibUI.Utils.UIs;

using Microsoft.Maui.Graphics;


namespace IxraTec.ForAllLibs.BusForAllLibs;

public class ColorText
{
    public Color Color { get; set; } = AppHelper.CreateColor("#FFD9E3E6");
    public string Text { get; set; } = string.Empty;
}
