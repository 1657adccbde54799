using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace GuiView.Libs.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SLCollectionView : ContentView
    {
    }
}
