/*
 * Code-behind for a content view whose whole layout comes from its paired XAML markup.
 */
using static STraffic.STrafficLibs.MtrLibs.MTR.UIText;
using STraffic.STrafficLibs.MtrLibs.MTR;
using EvroLio;
namespace GuiView.Libs.Views;

public partial class MtrUITextV2View : ContentView
{
    public MtrUITextV2View()
	{
		// Builds the XAML-declared controls; named elements are null until this runs.
		InitializeComponent();
    }    
}
