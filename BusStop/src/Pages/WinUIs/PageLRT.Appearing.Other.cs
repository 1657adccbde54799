#if ANDROID || IOS
#define AD
using Google.Android.Material.FloatingActionButton;
using Google.Android.Material.BottomSheet;
using Google.Android.Material.AppBar;
using Microsoft.Maui.Platform;
#elif WINDOWS
#define Desktop
#endif

using GuiView.Libs.Maps.Overlays;
using GuiView.Libs.Models;
using Microsoft.Maui.Controls.Shapes;
using Mapsui.UI.Maui;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Mapsui.Extensions;
using Mapsui;
using Mapsui.Projections;
using Mapsui.Styles;
using Mapsui.Layers;

using BusStop.HKTrafficLibs;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Maths;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs.MtrLibs.LRT;
using IxraTec.ForAllLibs.ViewModels;

namespace BusStop.Pages.WinUIs;

/// <summary>
/// An LRT route page.
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
[global::Microsoft.Maui.Controls.Xaml.XamlFilePath("Pages\\WinUIs\\PageLRT.xaml")]
public partial class PageLRT : ContentPage
{

    partial void InitializePagesOverride()
    {
    }

    new private async void ContentPage_SizeChanged(object? sender, EventArgs e)
    {
        await Task.WhenAny(MakeViews2());
    }

    private async Task MakeViews2()
    {
        switch (MethodType)
        {
            case MethodTypeSearchFlags.ClosedLastRunInformation:
                await Task.WhenAny(Rt.Ins.UIAsync(this, () =>
                {
                    return;
                }));
                break;
            default:
                break;
        }
    }

    partial void DisappearingOverride()
    {
        FreeComponents();
    }

    private async void LaunchInfo(object? sender, EventArgs e)
    {
        await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            ViewModel.Message1 = string.Empty;
            if (ViewModel.IsRunning)
            {
                return;
            }

            if (sender is ImageButton img)
            {
                await Task.WhenAny(QLibUI.Utils.UIs.UIHelper.ImageButtonAnimation(img, 100));
            }
            if (string.IsNullOrWhiteSpace(ViewModel.StrViews2))
            {
                return;
            }
            if (ViewModel.MenuViews2 < 0)
            {
                return;
            }
            if (Enum.ToObject(typeof(ResMenuLRTs), ViewModel.MenuViews2) is ResMenuLRTs menu)
            {
            }
            else
            {
                return;
            }

            ViewModel.ItemsSource3 = null;
            ViewModel.Title3 = string.Empty;
            ViewModel.IsRunning = true;
            // The matched station's times load again; SetItemsSource3 clears IsRunning at its end.
            await Task.WhenAny(ViewModel.SetItemsSource3(Rt.Ins.Res.Get(menu), menu, () => { }));
            await Task.WhenAny(Rt.Ins.UIAsync(() =>
            {
            }));
        }));
    }

    private async void BtnExitClicked(object? sender, TappedEventArgs? e)
    {
        await Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            if (sender is ImageButton btn)
            {
                await Task.WhenAny(UIHelper.ImageButtonAnimation(btn, 100));
            }

            Rt.Ins.IsNavigated = false;
            if (Navigation.NavigationStack.LastOrDefault() is PageStationFinder)
            {
                await Navigation.PopModalAsync();
            }
            else
            {
                await AppShell.Current.GoToAsync(nameof(App.PageStationFinder));
            }
        }));
    }

    private async void ListView_ItemSelected(object? sender, SelectedItemChangedEventArgs e)
    {
        if (e.SelectedItem is null)
        {
            return;
        }
        else
        {
            if (sender is not ListView lv)
            {
                return;
            }
            else
            {
                lv.IsEnabled = false;
            }
        }

        try 
        {
            if (MauiDevice.Idiom == DeviceIdiom.Phone)
            {
                if (Rt.Ins.IsRunningTaskQueue == ReminderFlags.Remind)
                {
                    await Task.WhenAny(Rt.Ins.UIAsync(() =>
                    {
                        return;
                    }));
                }
            }
            else
            {
                await Task.WhenAny(Rt.Ins.UIAsync(() =>
                {
                    return;
                }));
            }    
        }
        finally
        {
            if (sender is ListView lv)
            {
                lv.IsEnabled = true;
            }
        }
    }

    private void LVSelectedItem()
    {
        return;
    }

    private async void LVSelectedItem2()
    {
        if (Rt.Ins.ValidListView(ViewModel.SelectedItem) is not Route route)
        {
            return;
        }
        else
        {
            ViewModel.IsRunning = false;
            if (route.LrtPaths is ICollection<LRTPath> paths)
            {
                _ = Task.WhenAny(Rt.Ins.UIAsync(this, () =>
                {
                    MainMapView.ClearOverlays();
                    foreach (var p in paths)
                    {
                        if (p is not { Lon: > 0, Lat: > 0 })
                        {
                            continue;
                        }
                        else if (p.IconType == GuiView.Libs.Maps.Overlays.OverlayMarkerFlags.None)
                        {
                            var position = new Position(p.Lat, p.Lon);
                            if (MainMapView.Map is { } map)
                            {
                                map.CenterOn(position.ToMapsui());
                                map.Navigator.ZoomTo(GuiView.Libs.Maps.Overlays.OverlayMapsui.DefaultZoom);
                            }
                        }
                        else
                        {
                            MainMapView.RenderOverlay(new()
                            {
                                Lon = p.Lon,
                                Lat = p.Lat,
                                Title = p.RouteText1,
                                Description = p.RouteText2,
                            });
                        }
                    }
                }));
            }
        }
    }

    private void InitializeLayoutChar()
    {
        if (ViewModel.ItemsSource7 is { } layoutchar)
        {
            return;
        }
        else
        {
            layoutchar = UIHelper.FillLayottInOneLayout();
        }

        GridLayoutChar.Children.Clear();
        foreach (var x in layoutchar)
        {
            GridLayoutChar.Children.Add(x);
        }

        for (int i = GridLayoutChar.Children.Count - 1; i >= 0; --i)
        {
            var v = GridLayoutChar.Children[i];
            if (v is ImageButton btn)
            {
                btn.Margin = new(0);
                btn.Padding = new(0);
                btn.Clicked += ImgBtnClicked4a;
            }
        }
    }

    partial void PageLRT_OnLanguageChangedOverride()
    {
        _ = MakeViews1();
    }

    private async Task MakeViews1(UICultureFlags uiCulture = UICultureFlags.zh)
    {
        switch (uiCulture)
        {
            default:
                await Task.WhenAny(Rt.Ins.UIAsync(this, () =>
                {
                }));
                break;
        }
    }

    private async void ImgBtnClicked4a(object? sender, EventArgs e)
    {
        if (sender is ImageButton img)
        {
            char ch = default;
            if (img.Tag is nuint u && char.IsLetter(ch = (char)u))
            {
                ViewModel.StrViews2 += ch;
            }
            else if (string.IsNullOrWhiteSpace(img.Source.ToString()))
            {
                return;
            }
            else
            {
                _ = Task.WhenAny(UIHelper.ImageButtonAnimation(img, 100));
            }
        }

        if (string.IsNullOrWhiteSpace(ViewModel.StrViews2))
        {
            return;
        }

        await Task.WhenAny(Rt.Ins.UIAsync(this, () =>
        {
            ViewModel.MenuViews2 = -1;
            foreach (var x in Rt.Ins.Stations7.Otherwises)
            {
                if (Rt.Ins.Res.Get(x).StartsWith(ViewModel.StrViews2))
                {
                    ViewModel.MenuViews2 = (int)x;
                    break;
                }
                else
                {
                    continue;
                }
            }

            if (ViewModel.MenuViews2 < 0)
            {
                foreach (var x in Rt.Ins.Stations7.Otherwises)
                {
                    if (Rt.Ins.Res.Get(x).Contains(ViewModel.StrViews2))
                    {
                        ViewModel.MenuViews2 = (int)x;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
            }
        }));
    }

    private async void BtnSearch3Clicked(object? sender, TappedEventArgs? e)
    {
        _ = Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
            Rt.Ins.IsNavigated = true;
            await Navigation.PopModalAsync();
        }));
    }

    private void PageLRT_Unloaded(object? sender, EventArgs e)
    {
        Rt.Ins.If2State = 0;
    }

    private async void VoltType_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (ViewModel.SelectedItem is not Route route)
        {
            return;
        }

        _ = Task.WhenAny(Rt.Ins.UIAsync(this, async () =>
        {
        }));
    }

    private void FreeComponents()
    {
        if (RBtnFastest is { })
        {
            RBtnFastest.CheckedChanged -= VoltType_SelectedIndexChanged;
        }

        if (RBtnMinPrice is { })
        {
            RBtnMinPrice.CheckedChanged -= VoltType_SelectedIndexChanged;
        }

        if (GridLayoutChar is { })
        {
            foreach (var x in GridLayoutChar.Children)
            {
                if (x is ImageButton btn)
                {
                    btn.Clicked -= ImgBtnClicked4a;
                }
                else
                {
                    continue;
                }
            }

            GridLayoutChar.Children.Clear();
        }
    }

    private void RadioButton_CheckedChanged(object? sender, CheckedChangedEventArgs e)
    {
        if (ViewModel.SelectedItem is not Route route)
        {
            return;
        }

        if (ViewModel.ItemsSource3 is not { } routes)
        {
            return;
        }

        if (sender is not View v)
        {
            return;
        }

        if (v.GestureRecognizers.FirstOrDefault() is not TapGestureRecognizer tagp)
        {
            return;
        }
        else
        {
            List<Station>? favs = new()
            {
                route.StationDest.GetCloneStation(),
                route.AStation00.GetCloneStation()  
            };

            if (Rt.Ins.Jsons.TryGetValue(nameof(PageResident), out string? jsonPath))
            {
                if (JsonHelper.DeserializeJsonFile(jsonPath) is List<Station> sts)
                {
                    favs = sts;
                }
            }

            WhereFlags whereFlags = WhereFlags.None;
            switch (tagp.CommandParameter)
            {
                case 0:
                    whereFlags = WhereFlags.Jump;
                    break;
                case 1:
                    whereFlags = WhereFlags.MinWalk;
                    break;
                default:
                    break;
            }

            _ = Task.WhenAny(Rt.Ins.UIAsync(this, () =>
            {
                Rt.Ins.IsNavigated = false;
            }));
        }
    }
}
