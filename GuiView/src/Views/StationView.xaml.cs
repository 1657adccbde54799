/*
 * A reusable MAUI view whose layout is built from compiled XAML.
 */
using HKTrafficFaceLibs.FaceLibs;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Handlers;

namespace GuiView.Libs.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StationView : ContentView
{
    public StationView()
    {
        // Named XAML elements stay null until this call builds them.
        InitializeComponent();
    }
}
