/*
 * Code-behind for a content view whose layout is declared in XAML.
 */
using System.Runtime.CompilerServices;
using GuiView.Libs.MtrForAllLibs.MTR.Models;

namespace GuiView.Libs.Views;

public partial class MtrBusBuses : ContentView
{
	public MtrBusBuses()
	{
		// Builds the XAML-declared elements; without it the view stays empty.
		InitializeComponent();
	}
}
