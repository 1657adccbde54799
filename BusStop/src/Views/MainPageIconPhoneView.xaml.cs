/*
 * Builds a MAUI content view whose layout comes entirely from its XAML markup.
 */
using Microsoft.Maui.Controls;

namespace BusStop.Views
{
    public partial class MainPageIconPhoneView : ContentView
    {
        public MainPageIconPhoneView()
        {
            InitializeComponent();
        }
    }
}
