/*
 * Shows a bus label in a MAUI view: route number, origin, destination and stop name. Each of these
 * is a property that raises a change notification so the bound XAML refreshes. ResetText fills
 * them from the items selected in a route picker and a stop picker, reading the route object in a
 * different way for each bus company. ClearText blanks all four, and ShowRoot toggles the
 * visibility of the root grid.
 */
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs.Faces;
using Microsoft.Maui.Controls;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using TrafficDataLibs.BusLibs;
using NLB = TrafficDataLibs.BusLibs.NLB;

namespace GuiView.Libs.Views;

public partial class BusLabelView : ContentView, IViewBusLabel
{
    /// <summary>
    /// These backing fields are written only through their properties, so every change raises a
    /// notification.
    /// </summary>
    private string busNumber;
    private string origName;
    private string destName;
    private string stopName;
    
    public BusLabelView()
    {
        InitializeComponent();
    }
    
    public string BusNumber
    {
        get => busNumber;
        set
        {
            busNumber = value; 
            // With no argument, OnPropertyChanged takes the caller's member name, here
            // "BusNumber".
            OnPropertyChanged();
        }
    }

    public string OrigName {
        get => origName;
        set
        {
            origName = value; 
            OnPropertyChanged();
        }
    }
    
    public string DestName
    {
        get => destName;
        set
        {
            destName = value; 
            OnPropertyChanged();
        }
    }

    public string StopName
    {
        get => stopName;
        set
        {
            stopName = value; 
            OnPropertyChanged();
        }
    }

    public void ShowRoot(bool show)
    {
        UIHelper.UIMainThread(()=> GdRoot.IsVisible = show);
    }
    
    public void ClearText()
    {
        // Setting the properties instead of the fields makes each cleared value notify the bound
        // UI.
        this.BusNumber = string.Empty;
        this.OrigName = string.Empty;
        this.DestName = string.Empty;
        this.StopName = string.Empty;
    }

    public void ResetText(company_id cid, Picker cbRoute, Picker cbStop)
    {
        // An unloaded route list changes nothing. Any company not listed in the switch also leaves
        // the text as it was.
        if (cbRoute.ItemsSource == null) return;
        
        switch (cid)
        {
            case company_id.KMB:
            case company_id.CTB:
            case company_id.LWB:
            {
                
                // KMB, CTB and LWB all carry RouteData and StopData in Tag2, so they share one
                // path. Any missing or mismatched selection returns early and leaves the earlier
                // text in place.
                if (cbRoute.SelectedItem is not TextTag tag) return;

                if (tag.Tag2 is not RouteData route) return;
            
                // The route text is set before the stop is checked, so a route with no valid stop
                // updates these three fields and keeps the old StopName.
                this.BusNumber = StrUtils.Trim(route.Route);
                this.OrigName = StrUtils.Trim(route.CultureOrig);
                this.DestName = StrUtils.Trim(route.CultureDest);
            
                if (cbStop.SelectedItem is not TextTag tag2) return;

                if (tag2.Tag2 is not StopData stopData) return;
            
                this.StopName = StrUtils.Trim(stopData.StopName);
                break;
            }
            case company_id.NLB:
            {
                if (cbRoute.SelectedItem is not TextTag tag) return;

                if (tag.Tag2 is not NLB.RouteNLB route) return;
            
                this.BusNumber = StrUtils.Trim(route.RouteNo);
            
                // An NLB route name holds both ends in one string, joined by '>'. For example, "A
                // > B" gives origin "A" and destination "B" after trimming.
                var nameArr = CollectionHelper.Split(route.RouteName, '>');

                // Fewer than two parts keeps the earlier origin and destination. Any parts after
                // the second are ignored.
                if (!CollectionHelper.IsNullOrEmpty(nameArr) && nameArr.Length >= 2)
                {
                    this.OrigName = StrUtils.Trim(nameArr[0]);
                    this.DestName = StrUtils.Trim(nameArr[1]);
                }

                // NLB stops use the same StopData in Tag2 as the other companies.
                if (cbStop.SelectedItem is not TextTag tag2) return ;

                if (tag2.Tag2 is not StopData stopData) return;
            
                this.StopName = StrUtils.Trim(stopData.StopName);
                break;
            }
        }
    }
}
