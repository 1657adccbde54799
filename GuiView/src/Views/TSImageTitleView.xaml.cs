/*
 * A MAUI content view whose whole layout comes from its compiled XAML markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace GuiView.Libs.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TSImageTitleView : ContentView
{
	public TSImageTitleView()
	{
		// Without this call, the children declared in XAML are never created.
		InitializeComponent();
	}
}
