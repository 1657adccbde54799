/*
 * Content view whose only code loads its XAML-defined layout when constructed.
 */
using ClassLibs.ClassLib;
using STraffic.STrafficLibs.MtrLibs.LRT;

namespace GuiView.Libs.Views;

public partial class LrtTextItemView : ContentView
{
	public LrtTextItemView()
	{
		InitializeComponent();
	}
}
