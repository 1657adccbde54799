/*
 * Builds a minibus route page whose view model drives six list views, a separate stop view and a
 * set of message labels through name-based bindings. The constructors load the XAML and adjust the
 * back button. The menu and search constructors then store the menu or hand the search item on.
 * OnPageLoad sets item templates and bindings, resets sizes and initialises the view model. In
 * Search mode it resolves the search result to a route or a stop, loads that region's data, then
 * loads the stop's data and recalculates view heights. The back button and the watch back image
 * both clean up the search view on the UI thread.
 */
using BusStop.HKTrafficLibs;
using GuiView.Libs.Models;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.GmbLibs.Gmb;
using System.Windows.Input;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using IxraTec.ForAllLibs.GmbForAllLibs;
using IxraTec.ForAllLibs.ViewModels;

namespace BusStop.Pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PageGmb : PageNormalBase, IGmbPage
{
    /// <summary>
    /// Assigned to BindingContext in OnPageLoad, so every SetBinding call on this page resolves its
    /// property name against this object.
    /// </summary>
    public GmbViewModel ViewModel { get; private set; }


    /// <summary>
    /// Set in OnPageLoad from ParamSearch: a null item gives Init and any other item gives Search,
    /// and only Search loads route or stop data.
    /// </summary>
    public MethodTypeSearchFlags MethodType { get; set; }
    public SearchAllDataItem ParamSearch { get; set; }

    /// <summary>
    /// Used as the prefix of the status text built in OnPageLoad.
    /// </summary>
    private string PN { get; } = nameof(PageGmb);

    /// <summary>
    /// Passed to every Views1Proc call as the offline data path alongside the region resource name.
    /// </summary>
    private readonly string OfflineFileFullPath = RtConstants.Ins.Gmb_AllRoutesText;

    /// <summary>
    /// Wraps Rt.Ins and is used here for settings navigation and for the network status message.
    /// </summary>
    private RtsControl RtsCtrl { get; } = new(Rt.Ins);
    public List<Stop> Stops { get; } = new();



    /// <summary>
    /// It has no initializer, so it is false unless a constructor sets it. In that case OnPageLoad
    /// builds the ViewStop collection template instead of the Views5 ViewCell template.
    /// </summary>
    bool UseListViewStop { get; }
    /// <summary>
    /// Being true, OnPageLoad runs the block that binds labels, item sources and titles to the view
    /// model.
    /// </summary>
    private bool UseShowView { get; } = true;
    private bool IsSetViews2ScrollView { get; } = true;
    bool IsSetViews2ScrollViewWidth { get; }

    double HorizontalItemSpacingView2 { get; } = 50;
    double HorizontalItemSpacingView2Watch { get; } = 2;
    double VerticalItemSpacingView2 { get; } = 2;
    public bool UseNearbyStopIcon { get; set; } = true;



    /// <summary>
    /// Backing field for the lazily created settings command.
    /// </summary>
    ICommand? tbiSetting_Clicked_Command = null;
    public ICommand TbiSetting_Clicked_Command
    {
        get
        {
            // Created on the first get and cached, so every later read returns the same Command
            // instance.
            if (tbiSetting_Clicked_Command == null)
            {
                tbiSetting_Clicked_Command = new Command(() =>
                {
                    try
                    {
                        // A new PageSettings instance is created on each tap.
                        RtsCtrl.GotoSettingaPage(new PageSettings());



                    }
                    catch (Exception ex)
                    {
                        // Clears IsRunning so the activity indicator, which is bound to it in
                        // OnPageLoad, stops after a failed navigation.
                        ViewModel.IsRunning = false;
                    }
                });
            }
            return tbiSetting_Clicked_Command;
        }
    }




    protected override void OnAppearing()
    {
        base.OnAppearing();

    }

    protected override void OnDisappearing()
    {




        base.OnDisappearing();


    }


    /// <summary>
    /// Queues cleanup of the search view on the UI thread, then returns the base result so normal
    /// back navigation still happens. A thrown exception is caught so the base call is still
    /// reached.
    /// </summary>
    protected override bool OnBackButtonPressed()
    {
        try
        {


            UIHelper.UIMainThread(() =>
            {

                // The null-conditional call skips cleanup when SearchAll has not been set.
                SearchAll?.Cleanup();



            });
        }
        catch (Exception ex)
        {
        }

        return base.OnBackButtonPressed();
    }


    public PageGmb()
    {




        // Must run before the UI work below, because that work uses XAML-named elements such as
        // Img.
        InitializeComponent();

        try
        {


            Rt.Ins.UIMainThread(async () =>
            {
                // WhenAny over a single task completes when that task completes, so this awaits
                // the one UIAsync call.
                await Task.WhenAny(new Task[]
                {

            Rt.Ins.UIAsync(this, () =>
            {
                // Hides the navigation bar back button on every device.
                Rt.Ins.SetBackButtonNavigationBar(this, false);




                // On a watch the page shows its own back button, and taps on Img go to
                // OnButtonBackClicked, which runs the same back handling.
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Watch)
                {

                  UIHelper.SetHasBackButton(this, true);
                 Img.Clicked +=OnButtonBackClicked;
                }
            }),
                });
            });
        }
        catch (Exception ex)
        {
        }
    }
    /// <summary>
    /// Chains to the parameterless constructor, so the XAML and back-button setup happen before the
    /// menu is stored.
    /// </summary>
    public PageGmb(ResMenuTraffices menu)
        : this()
    {

        try
        {

            Rt.Ins.UIMainThread(() =>
            {
                // The menu is stored on the UI thread before PageVersion_EvenOrOdd receives the
                // same value.
                Rt.Ins.TrafficeMenu = menu;
            });
            PageVersion_EvenOrOdd(menu);
        }
        catch (Exception ex)
        {
        }
    }
    /// <summary>
    /// Chains to the parameterless constructor and then passes the search item to
    /// PageVersion_Normal on the UI thread.
    /// </summary>
    public PageGmb(SearchAllDataItem searchItem)
       : this()
    {


        try
        {
            Rt.Ins.UIMainThread(() =>
            {

                PageVersion_Normal(searchItem);

            });

        }
        catch (Exception ex)
        {
        }



    }



    /// <summary>
    /// Configures all views and bindings, initialises the view model, and in Search mode loads the
    /// searched route or stop. Everything runs inside one UIAsync call on this page.
    /// </summary>
    private async Task OnPageLoad(SearchAllDataItem searchItem)
    {
        await Task.WhenAny(new Task[]
        {
            Rt.Ins.UIAsync(this, async () =>
            {
                var PN1 = nameof(OnPageLoad);
                var msg = $"{PN}.{PN1} 正在執行 ";

                var uiCulture = RTRunner.Ins.GetUICulture();
                // Overrides any menu stored by the menu constructor with the go-back entry.
                Rt.Ins.TrafficeMenu = ResMenuTraffices.FnMenu_GoBack;
                BindingContext = ViewModel;



                var IsStopOrNearbyStop = false;
                // -1 is the unset size value, used here and for HeightRequest below so the views
                // size from their content. View4Height starts at 0 instead.
                var layoutHeightRequest = -1.0;
                Views3.LayoutHeightRequest = layoutHeightRequest;
                Views5.LayoutHeightRequest = layoutHeightRequest;
                Views6.LayoutHeightRequest = layoutHeightRequest;
                ViewModel.View4Height = 0;


                ParamSearch = searchItem;
                // For example, a page built with a search item gets Search, while a null item
                // gives Init, which the switch below leaves without a case.
                MethodType = ParamSearch == null ? MethodTypeSearchFlags.Init : MethodTypeSearchFlags.Search;






                Views1.SetItemsLayout(2, 1, uiCulture);
                // Views1 and Views2 rows are tappable text labels using the FontSize_Header
                // resource key. Taps go to PageVersionNormal_OnTappedView1 and Views2_Item_Tapped
                // respectively.
                Views1.DataView.ItemTemplate = new DataTemplate(()
        => RtsControl.CreateDataTemplate(RtsControl.CreateTextItemLabelTapped("FontSize_Header"), PageVersionNormal_OnTappedView1)
        );
                Views2.DataView.ItemTemplate = new DataTemplate(()
                           => RtsControl.CreateDataTemplate(RtsControl.CreateTextItemLabelTapped("FontSize_Header"), Views2_Item_Tapped)
                           );




                Views1.DataView.HeightRequest = -1;
                Views1.InitCommonSettings();
                Views2.DataView.HeightRequest = -1;
                Views2.SetHeaderNull();
                Views2.InitCommonSettings();




                Views3.DataView.ItemTemplate = new DataTemplate(()
        => GridViewSet2.CreateDataTemplate(RtsControl.CreateTextItemLabelTapped("FontSize_Header"), Views該巴士站線)
        );

                // Views4 rows use GmbRouteDirectionView, and their taps go to
                // ListViewStop_ItemTapped.
                Views4.DataView.ItemTemplate = new DataTemplate(()
        => GridViewSet2.CreateDataTemplate(new GmbRouteDirectionView(), ListViewStop_ItemTapped)
        );



                if (UseListViewStop)
                {
                    Views5.DataView.VerticalScrollBarVisibility = ScrollBarVisibility.Default;
                    Views5.DataView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;

                    Views5.DataView.ItemTemplate = new DataTemplate(()
       =>
       {
           // The WinUI and other-platform branches build the same ViewCell, and both route taps to
           // ViewStopCollectionView_SelectionChanged.
           if (AppHelper.Platforms.WinUI)
           {
               var x1 = new ViewCell()
               {
                   View = new GmbUIRouteStopView(),
               };
               x1.Tapped += ViewStopCollectionView_SelectionChanged;
               return x1;
           }
           else
           {
               var x1 = new ViewCell()
               {
                   View = new GmbUIRouteStopView(),
               };
               x1.Tapped += ViewStopCollectionView_SelectionChanged;
               return x1;
           }
       }
        );
                }
                else
                {
                    // ViewStop binds to the same ItemsSource5 and Title5 as Views5, so both show
                    // the same stop list.
                    ViewStop.SetBindingItemsSource(nameof(ViewModel.ItemsSource5));
                    ViewStop.SetBindingHeaderText(nameof(ViewModel.Title5));
                    ViewStop.InitHideHeaderFooter();
                    ViewStop.ResetAllWidthHeightRequest();


                    ViewStop.DataView.ItemTemplate = new DataTemplate(()
=> OneCollectionView.CreateDataTemplate(new GmbUIRouteStopView(), ViewStop_OnTapped)
);


                }




                // Views6 rows use GmbEtaUIView, and their taps go to Views6_Item_Tapped.
                Views6.DataView.ItemTemplate = new DataTemplate(()
        => GridViewSet2.CreateDataTemplate(new GmbEtaUIView(), Views6_Item_Tapped)
        );






                // The Views2 layout is set once here and set again in each Views1Proc callback
                // after data arrives.
                await SetViews2ItemsLayout();


                if (UseShowView)
                {




                    // The activity indicator follows IsRunning, which the settings command clears
                    // on failure.
                    AITimer.SetBinding(ActivityIndicator.IsRunningProperty, nameof(ViewModel.IsRunning));


                    LbMsg1.SetBinding(Label.TextProperty, nameof(ViewModel.Message1));
                    LbMsg2.SetBinding(Label.TextProperty, nameof(ViewModel.Message2));
                    LbMsg3.SetBinding(Label.TextProperty, nameof(ViewModel.Message3));
                    LbMsg4.SetBinding(Label.TextProperty, nameof(ViewModel.Message4));
                    LbMsg5.SetBinding(Label.TextProperty, nameof(ViewModel.Message5));
                    LbMsg6.SetBinding(Label.TextProperty, nameof(ViewModel.Message6));
                    LbNetErrorMsg.SetBinding(Label.TextProperty, nameof(ViewModel.NetMessage));
                    LbSearchMsg.SetBinding(Label.TextProperty, nameof(ViewModel.MessageSearch));
                    LbErrorMsg.SetBinding(Label.TextProperty, nameof(ViewModel.MessageError));





                    Views1.SetBindingItemsSource(nameof(ViewModel.ItemsSource1));
                    Views3.SetBindingItemsSource(nameof(ViewModel.ItemsSource3));

                    Views4.SetBindingItemsSource(nameof(ViewModel.ItemsSource4));

                    // Views5 is the only list bound with an explicit OneWay mode.
                    Views5.SetBindingItemsSource(nameof(ViewModel.ItemsSource5),

                        BindingMode.OneWay
                        );

                    Views6.SetBindingItemsSource(nameof(ViewModel.ItemsSource6));

                    Views2.SetBindingItemsSource(nameof(ViewModel.ItemsSource2));


                    Views1.SetBindingTitle(nameof(ViewModel.Title1));
                    Views2.SetBindingTitle(nameof(ViewModel.Title2));


                    // The Title2 label and the Views2 header both show Title2.
                    Title2.SetBinding(LabelTitle.TextProperty, nameof(ViewModel.Title2));

                    Views3.SetBindingTitle(nameof(ViewModel.Title3));

                    Views4.SetBindingTitle(nameof(ViewModel.Title4));
                    Views5.SetBindingTitle(nameof(ViewModel.Title5));
                    Views6.SetBindingTitle(nameof(ViewModel.Title6));



                }



                // Default titles are assigned after the bindings, so the bound headers show them
                // at once.
                ViewModel.TitleDefault1();
                ViewModel.TitleDefault2();
                ViewModel.TitleDefault3();
                ViewModel.TitleDefault4();
                ViewModel.TitleDefault5();
                ViewModel.TitleDefault6();








                Views2ScrollView.WidthRequest = -1;
                Views2ScrollView.HeightRequest = -1;
                // Clears all size requests so the views re-measure before data is loaded.
                ResetView2WidthHeightRequest();

                Views1.ResetAllWidthHeightRequest();
                Views3.ResetAllWidthHeightRequest();
                Views4.ResetAllWidthHeightRequest();
                Views5.ResetAllWidthHeightRequest();
                ViewStop.ResetAllWidthHeightRequest();
                Views6.ResetAllWidthHeightRequest();

                // The network status goes into NetMessage, which LbNetErrorMsg displays.
                ViewModel.NetMessage = RtsCtrl.IsNetConnected();




                await Task.WhenAny(new Task[]
                {
                    Rt.Ins.UIAsync(() =>
                    {
                        // Init is awaited before the switch, so GetSearchRouteOrStop reads
                        // initialised state.
                        ViewModel.Init();
                    }),
                });


                // Only Search does work here; Map breaks immediately and Init has no case.
                switch (MethodType) 
                {
                    case MethodTypeSearchFlags.Search:
                        await Task.WhenAny(new Task[]
                        {
                            Rt.Ins.UIAsync(async() =>
                            {

                             var searchRouteOrStop = ViewModel.GetSearchRouteOrStop();

                             // == null 無法使用搜尋
                             if (searchRouteOrStop != null)
                             {

                                 // For a route result, Tag must be a GmbSearchRoute. Any other
                                 // type makes the cast null and skips loading.
                                 if (searchRouteOrStop.ResultType == SearchResultType.Route)
                                 {

                                     if (searchRouteOrStop.StationResult != null)
                                     {
                                         var gmbRoute = searchRouteOrStop.StationResult.Tag as GmbSearchRoute; 

                                         if (gmbRoute != null)
                                         {
                                             ViewModel.MessageSearch = MsgSearch(gmbRoute);


                                             // The route region becomes a resource name; a blank
                                             // name skips both the Views1 and Views2 loads.
                                             var jsonName = GmbHelper.ToResourceDistrictTypeString(gmbRoute.Region,Rt.Ins.Res);

                                             if (!string.IsNullOrWhiteSpace(jsonName)) 
                                             {



                                                 // Views1Proc loads the region data and then runs the
                                                 // callback. The callback re-applies the Views2
                                                 // layout, sets the Views2 size and recalculates view
                                                 // heights, in that order.
                                                 await Task.WhenAny(new Task[]
                                                 {
                                                     ViewModel.Views1Proc(jsonName, Rt.Ins, OfflineFileFullPath, async() =>
                                                     {
                                                         await SetViews2ItemsLayout();
                                                         await SetViews2HeightWidth();

                                                         await Task.WhenAny(new Task[]
                                                         {
                                                             SetViewHeight(),
                                                         });
                                                     }),
                                                 });






                                                 // A blank stop number skips Views2Proc, but view
                                                 // heights are still recalculated below.
                                                 if (!string.IsNullOrWhiteSpace(gmbRoute.StopNumber)) 
                                                 {


                                                     await Task.WhenAny(new Task[]
                                                     {
                                                         ViewModel.Views2Proc(gmbRoute.StopNumber)
                                                     });
                                                 }


                                                 // Heights are recalculated again after the Views2
                                                 // load, because its content can change the needed
                                                 // size.
                                                 await Task.WhenAny(new Task[]
                                                 {
                                                     SetViewHeight(),
                                                 });
                                             }









                                         }

                                     }

                                 }

                                 else if (GmbViewModel.IsStopOrNearbyStation(searchRouteOrStop))
                                 {


                                     // Stop and nearby-stop results follow the same steps as
                                     // routes, but Tag must be a GmbSearchRouteStop.
                                     if (searchRouteOrStop.StationResult != null)
                                     {
                                         var gmbRouteStop = searchRouteOrStop.StationResult.Tag as GmbSearchRouteStop;

                                         if (gmbRouteStop != null)
                                         {
                                             ViewModel.MessageSearch = MsgSearch(gmbRouteStop);
                                             // As in the route branch, a blank resource name skips
                                             // every load for this stop.
                                             var jsonName  =GmbHelper.ToResourceDistrictTypeString(gmbRouteStop.Region, Rt.Ins.Res);





                                             if (!string.IsNullOrWhiteSpace(jsonName)) 
                                             {
                                                 await Task.WhenAny(new Task[]
                                                    {
                                                            ViewModel.Views1Proc(jsonName, Rt.Ins, OfflineFileFullPath, async() =>
                                                            {
                                                             await SetViews2ItemsLayout();
                                                             await SetViews2HeightWidth();
                                                             await Task.WhenAny(new Task[]
                                                             {

                                                                SetViewHeight(),
                                                             });

                                                            }),
                                                    });


                                                 // Views2Proc receives the stop's StopNumber only
                                                 // when it is not blank.
                                                 if (!string.IsNullOrWhiteSpace(gmbRouteStop.StopNumber)) 
                                                 {


                                                     await Task.WhenAny(new Task[]
                                                     {
                                                         ViewModel.Views2Proc(gmbRouteStop.StopNumber)
                                                     });
                                                 }


                                                 // The final recalculation covers the case where
                                                 // Views2Proc changed the list sizes.
                                                 await Task.WhenAny(new Task[]
                                                 {
                                                     SetViewHeight(),
                                                 });





                                             }




                                         }


                                     }


          





                                     }
                             }
                        })
                    });
                        break;
                    // Map mode performs no loading.
                    case MethodTypeSearchFlags.Map:
                        break;
                }

            }),
        });
    }


    /// <summary>
    /// Handles the watch back image. It runs OnBackButtonPressed on the main thread, so search
    /// cleanup matches the hardware back button, and the returned flag is discarded.
    /// </summary>
    private void OnButtonBackClicked(object sender, EventArgs e)
    {

        try
        {


            Rt.Ins.UIMainThread(() =>
            {

                this.OnBackButtonPressed();



            });
        }
        catch (Exception ex)
        {
        }
    }
}
