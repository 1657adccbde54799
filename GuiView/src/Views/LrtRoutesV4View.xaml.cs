/*
 * Code-behind for a MAUI content view whose XAML is compiled at build time.
 */
using Microsoft.Maui.Controls.Xaml;

using STraffic.STrafficLibs.MtrLibs.LRT;

namespace GuiView.Libs.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LrtRoutesV4View : ContentView
{
    public LrtRoutesV4View()
    {
        // Builds the view's elements from its XAML; nothing defined in markup exists before this.
        InitializeComponent();
    }
}
