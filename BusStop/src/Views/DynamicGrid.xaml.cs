/*
 * Code-behind for a content view whose layout comes entirely from XAML.
 */
namespace BusStop.Views
{
    public partial class DynamicGrid : ContentView
    {
        public DynamicGrid()
        {
            // Builds the child elements declared in the XAML markup.
            InitializeComponent();
        }
    }
}
