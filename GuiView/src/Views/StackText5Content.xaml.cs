/*
 * Code-behind for a MAUI ContentView whose layout comes from compiled XAML.
 */
using Microsoft.Maui.Controls.Xaml;

namespace GuiView.Libs.Views;


[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StackText5Content : ContentView
{
	public StackText5Content()
	{
		// Builds the XAML-declared children; without this the view stays empty.
		InitializeComponent();
	}
}
