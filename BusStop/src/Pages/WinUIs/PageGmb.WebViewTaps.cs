/*
 * Handles the page's WebView and tap events: after navigation it runs ToUpdateLayout then AAA
 * through Rt.Ins.UIAsync, and a tap passes the sender with Views4 to ExpandButtonClicked.
 */
using System.Threading.Tasks;
using BusStop.HKTrafficLibs;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using VerticalStackLayout = Microsoft.Maui.Controls.VerticalStackLayout;
using IxraTec.ForAllLibs.ViewModels;

namespace BusStop.Pages.WinUIs;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PageGmb : PageNormalBase, IGmbPage
{
    /// <summary>
    /// Awaiting Task.WhenAny on one task waits for it to finish without rethrowing its exception,
    /// so a fault doesn't escape this async void handler.
    /// </summary>
    private async void WebView_Navigated(object sender, WebNavigatedEventArgs e) =>
        await Task.WhenAny(Rt.Ins.UIAsync(this, delegate
        {
            ToUpdateLayout();
            AAA();
        }));

    private async void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e) =>
        await Task.WhenAny(ExpandButtonClicked(sender, Views4));
}
