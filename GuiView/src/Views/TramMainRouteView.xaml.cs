/*
 * Content view whose constructor only builds its layout from the XAML markup.
 */
using STraffic.STrafficLibs.TramwaysLibs;

namespace GuiView.Libs.Views
{
    public partial class TramMainRouteView : ContentView
    {
        public TramMainRouteView()
        {
            InitializeComponent();
        }
    }
}
