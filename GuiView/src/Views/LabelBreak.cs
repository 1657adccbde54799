/*
 * A Label whose maximum width and height are capped by a BreakType preset on every platform except
 * WinUI, where no cap is set. The presets are Small 30×120, Medium 80×200, Menu 150×200, and
 * 200×500 for Large or any other value. The constructor applies the preset for the default value,
 * and the property setter applies it again whenever BreakType is assigned through the property.
 */
using Microsoft.Maui.Platform;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using QLibUI.Utils.UIs;

namespace GuiView.Libs.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class LabelBreak : Label
    {
        /// <summary>
        /// Defaults to Large, which is the value the constructor sees, so a new label starts at 200
        /// wide and 500 tall.
        /// </summary>
        public static readonly BindableProperty BreakTypeProperty = BindableProperty.Create("BreakType", typeof(LabelBreakType), typeof(LabelBreak), LabelBreakType.Large);
        public LabelBreakType BreakType
        {
            get => (LabelBreakType)GetValue(BreakTypeProperty);
            set
            {
                // The caps are applied only in this CLR setter; a binding or a direct SetValue
                // call updates the value without running the switch below.
                SetValue(BreakTypeProperty, value);
                // On WinUI the maximum size requests are left at their unset defaults.
                if (!AppHelper.Platforms.WinUI)
                {
                    switch (value)
                    {
                        case LabelBreakType.Small:
                            MaximumWidthRequest = 30; MaximumHeightRequest = 120; break;
                        case LabelBreakType.Medium:
                            MaximumWidthRequest = 80; MaximumHeightRequest = 200; break;
                        case LabelBreakType.Menu:
                            MaximumWidthRequest = 150; MaximumHeightRequest = 200; break;
                        // Large and any unlisted value land here; for example, BreakType = Large
                        // gives 200 wide and 500 tall.
                        default:
                            MaximumWidthRequest = 200; MaximumHeightRequest = 500; break;
                    }
                }
            }
        }

        /// <summary>
        /// Repeats the setter's switch for the default value, so the two tables must be changed
        /// together.
        /// </summary>
        public LabelBreak()
        {
            if (!AppHelper.Platforms.WinUI)
            {
                switch (BreakType)
                {
                    case LabelBreakType.Small:
                        MaximumWidthRequest = 30; MaximumHeightRequest = 120; break;
                    case LabelBreakType.Medium:
                        MaximumWidthRequest = 80; MaximumHeightRequest = 200; break;
                    case LabelBreakType.Menu:
                        MaximumWidthRequest = 150; MaximumHeightRequest = 200; break;
                    default:
                        MaximumWidthRequest = 200; MaximumHeightRequest = 500; break;
                }
            }
        }
    }
}
