/*
 * Handles back navigation and search-text refresh; buttons leave either by popping the page or
 * through the parameterless back-button overload, depending on a runtime flag.
 */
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
    public partial class PageMTR : PageNormalBase
    {
        async void NavigateBusSearchPage(System.Object? sender, EventArgs args)
        {
            // The animation finishes before navigation starts, and wrapping it in WhenAny keeps a
            // faulted animation from being rethrown.
            if(sender is ImageButton imageButton) 
                await Task.WhenAny(UIHelper.ImageButtonAnimation(imageButton, 100));
            // Navigation runs through Rt.Ins.UIAsync, with the same pop-or-back choice as the
            // handler below.
            await Task.WhenAny(Rt.Ins.UIAsync(this, async () => 
            {
                if(Rt.Ins.IsBackPressUsePopPage) 
                    await Task.WhenAny(Rt.Ins.PopPageAsync(this));
                else OnBackButtonPressed();
            }));
        }
        async void OnBackButtonPressed(System.Object? sender, EventArgs args)
        {
            if(Rt.Ins.IsBackPressUsePopPage) await Task.WhenAny(Rt.Ins.PopPageAsync(this));
            else OnBackButtonPressed();                
        }


        public async Task Search0TextChanged(ClassLibs.ClassLib.TextItem textItem)
        {
            // A null item is ignored; otherwise its text is passed to SetItemsSources2.
            if(textItem != null) await Task.WhenAny(SetItemsSources2(textItem.Text));         
        }
    }
}
