/*
 * Code-behind for a MAUI content view whose controls come from its XAML markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace GuiView.Libs.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TrafficSnapshotImage2View : ContentView
{
	public TrafficSnapshotImage2View()
	{
		// Builds the XAML-declared controls; without this call the view shows nothing.
		InitializeComponent();
	}
}
