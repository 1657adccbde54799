/*
 * A MAUI content view whose layout comes from its XAML markup.
 */
using ClassLibs.ClassLib;
using Microsoft.Maui.Controls;
using EvroLio;

namespace GuiView.Libs.Views;

public partial class StackText5LargeContent : ContentView
{
	public StackText5LargeContent()
	{
		// Controls declared in the XAML exist only after this call.
		InitializeComponent();
	}
}
