/*
 * Builds a content view from its XAML markup and exposes its image button read-only.
 */
namespace BusStop.Views;

public partial class MainPageIconDefaultView : ContentView
{
	public MainPageIconDefaultView()
	{
		InitializeComponent();
	}
	
	public ImageButton Img
	{
        get
        {
            return img;
        }
    }
}
