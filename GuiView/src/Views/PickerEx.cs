/*
 * Subclasses Picker with only an empty constructor, adding no behavior.
 */
using Microsoft.Maui.Controls;

namespace GuiView.Libs.Views;
public class PickerEx : Picker
{
    public PickerEx()
    {
    }
}
