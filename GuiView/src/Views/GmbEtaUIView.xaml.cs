/*
 * Defines a MAUI content view whose XAML is compiled at build time and loaded when the view is
 * constructed.
 */
namespace GuiView.Libs.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

using HKTrafficFaceLibs;
using STraffic.STrafficLibs;

using System.Runtime.Versioning;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GmbEtaUIView : ContentView
{
    public GmbEtaUIView() {
        // Named XAML elements stay null until this call creates them.
        InitializeComponent();
    }
    
    
}
