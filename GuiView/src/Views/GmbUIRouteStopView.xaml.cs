/*
 * MAUI content view that exposes its XAML-built index and name labels to outside code.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using STraffic.STrafficLibs.GmbLibs;

namespace GuiView.Libs.Views;

public partial class GmbUIRouteStopView : ContentView
{
    public GmbUIRouteStopView()
    {
        // Creates lbIndex and lbName from the XAML, so the label properties are null before this
        // runs.
        InitializeComponent();
    }

    public Label LbIndex => lbIndex;
    public Label LbName => lbName;
}
