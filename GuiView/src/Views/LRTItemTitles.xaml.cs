#if NOTUSE_MAUI
#else
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
#endif
using ClassLibs;
using DefineLibs;

namespace GuiView.Libs.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LRTItemTitles : ContentView
{
    public LRTItemTitles()
	{
		InitializeComponent();
	}
}
