/*
 * Builds the XAML-defined layout, exposes its root panel and four labels as read-only properties,
 * then attaches a newly created header model.
 */
using GuiView.Libs.MtrForAllLibs.MTR.Models;
using Microsoft.Maui.Controls.Xaml;
 
namespace GuiView.Libs.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MtrBusBusesHeader : ContentView
{
     
    public ModelBusesHeader? ViewModel { get; set; }

     
    public StackLayout PanelRoot => Panel1;
     
    public Label Text1 => LabelText1;
     
    public Label Text2 => LabelText2;
     
    public Label Text3 => LabelText3;
     
    public Label Text4 => LabelText4;

    public MtrBusBusesHeader()
    {              
        InitializeComponent();

        // If the model constructor throws, the exception is swallowed and ViewModel stays null.
        try
        {
            ViewModel = new ModelBusesHeader();
        }
        catch
        {
        
        }
    }
}
