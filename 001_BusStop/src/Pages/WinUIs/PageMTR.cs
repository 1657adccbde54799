using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

using System;
using System.Threading.Tasks;
using Mapsui.UI.Maui;
using Mapsui.Extensions;

using HKTrafficFaceLibs;



using BusStop.HKTrafficLibs;

using QLibUI.Utils.UIs;


using ClassLibs.ClassLib;

namespace BusStop.Pages.WinUIs
{
#pragma warning disable  CS8602
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath(@"Pages\WinUIs\PageMTR.xaml")]
    public partial class PageMTR : PageNormalBase
    {
        async void NavigateBusSearchPage(System.Object? sender, EventArgs args)
        {
            if(sender is ImageButton imageButton) 
                await Task.WhenAny(UIHelper.ImageButtonAnimation(imageButton, 100));
            // The press animation is awaited first so it finishes before the page leaves. Wrapping
            // in Task.WhenAny means a fault in the inner task is not rethrown here.
            await Task.WhenAny(Rt.Ins.UIAsync(this, async () => 
            {
                if(Rt.Ins.IsBackPressUsePopPage) 
                    await Task.WhenAny(Rt.Ins.PopPageAsync(this));
                else OnBackButtonPressed();
            }));
        }
        /// <summary>
        /// Handler overload; the call without arguments goes to the page's own back handling when
        /// popping is not configured.
        /// </summary>
        async void OnBackButtonPressed(System.Object? sender, EventArgs args)
        {
            if(Rt.Ins.IsBackPressUsePopPage) await Task.WhenAny(Rt.Ins.PopPageAsync(this));
            else OnBackButtonPressed();                
        }


        async Task SetItemsSource3AsyncUIProc(string address)
        {
            await Task.WhenAny(Rt.Ins.UIAsync(this, async () => 
            {
                // An empty or null address does nothing, so the busy flag is left unchanged.
                if(!string.IsNullOrEmpty(address)) 
                {
                    // Set before loading; the callback refreshes the list on the UI thread once
                    // results arrive.
                    ViewModel.IsRunning = true; 
                    await Task.WhenAny(ViewModel.SetItemsSource3Async(address,
                        async () => 
                        {
                            await Task.WhenAny(Rt.Ins.UIAsync(this, 
                                () => {Task.WhenAny(CIBrItems!.PageItemsViewRefreshUI(true));}));
                        }));
                }                   
            }));      
        }


        public async Task Search0TextChanged(ClassLibs.ClassLib.TextItem textItem)
        {
            // A null item is ignored; otherwise its text drives the suggestion sources.
            if(textItem != null) await Task.WhenAny(SetItemsSources2(textItem.Text));         
        }
    }
}
