/*
 * Code-behind for a content view whose constructor only builds its XAML-defined layout.
 */
using STraffic.STrafficLibs.MtrLibs.LRT;

namespace GuiView.Libs.Views;

public partial class LrtTimeContent : ContentView {

	public LrtTimeContent() {

		// Creates the elements declared in the XAML before the view is used.
		InitializeComponent();
	}
}
