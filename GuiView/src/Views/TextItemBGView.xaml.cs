/*
 * Code-behind for a content view that only loads its XAML layout.
 */
namespace GuiView.Libs.Views;

public partial class TextItemBGView : ContentView
{
	public TextItemBGView()
	{
		// Creates the controls declared in the paired XAML markup.
		InitializeComponent();
	}

}
