/*
 * Constructs a MAUI content view; InitializeComponent loads its whole layout from XAML.
 */
using Microsoft.Maui.Controls;

namespace BusStop.Views
{
    public partial class MainPageListView : ContentView
    {
        public MainPageListView()
        {
            InitializeComponent();
        }
    }
}
