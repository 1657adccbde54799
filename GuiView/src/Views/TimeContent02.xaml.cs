/*
 * Backs a MAUI ContentView whose XAML layout is compiled at build time.
 */
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls;

namespace GuiView.Libs.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeContent02 : ContentView
    {
        public TimeContent02()
        {
            // Builds the XAML-declared content, so named elements are null before this call.
            InitializeComponent();
        }
    }
}
