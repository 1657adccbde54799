using BusStop.HKTrafficLibs;
using GuiView.Libs.Models;
using GuiView.Libs.Views;

namespace BusStop.Pages;

[Microsoft.Maui.Controls.Xaml.XamlCompilation(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class PageBus : ContentPage, HKTrafficFaceLibs.FaceLibs.Faces.ISelectBusTypeParam, HKTrafficFaceLibs.FaceLibs.Faces.ISelectBusTypeParamBase
{
		private System.Windows.Input.ICommand? button_Search_Command;

        public PageBus()
        {
            InitializeComponent();
            try
            {
                QLibUI.Utils.UIs.UIHelper.UIMainThread(async () =>
                {
                    await Task.WhenAny(
                        QLibUI.Utils.UIs.UIHelper.UIAsync(
                            this,
                            () =>
                            {
                                HKTrafficLibs.Rt.Ins.SetBackButtonNavigationBar(this, false);
                                if (DeviceInfo.Idiom == DeviceIdiom.Watch)
                                {
                                    QLibUI.Utils.UIs.UIHelper.SetHasBackButton(this, true);
                                    Img.Clicked += OnButtonBackClicked;
                                }
                            }));
                });
            }
            catch { }
        }

        public PageBus(TrafficDataLibs.BusLibs.company_id cid, HKTrafficFaceLibs.FaceLibs.Station fromMapPage) : this()
        {
            try
            {
                QLibUI.Utils.UIs.UIHelper.UIMainThread(() => OnPageLoad(
                    cid,
                    fromMapPage == null ? null : new SearchAllDataItem() { StopName = fromMapPage.Name, StopId = fromMapPage.Id }));
            }
            catch { }
        }

        public PageBus(TrafficDataLibs.BusLibs.company_id cid,
            SearchAllDataItem searchItem)
            : this()
        {
            try
            {
                QLibUI.Utils.UIs.UIHelper.UIMainThread(() => OnPageLoad(cid, searchItem));
            }
            catch { }
        }

        private async Task OnPageLoad(
            TrafficDataLibs.BusLibs.company_id cid,
            SearchAllDataItem? searchItem)
        {
            await Task.WhenAny(
                QLibUI.Utils.UIs.UIHelper.UIAsync(
                    this,
                    () =>
                    {
                STraffic.STrafficLibs.RTRunner.Ins.GetUICulture();
                BindingContext = ViewModel;
                ParamSearch = searchItem;
                if (ParamSearch != null)
                    MethodType = SRuntime.Runtimes.MethodTypeSearchFlags.StationAllRoute;
                else
                    MethodType = SRuntime.Runtimes.MethodTypeSearchFlags.Normal;
                Company = cid;
                btnSearch.Command = Button_Search_Command;

                ViewModel.Message1 = string.Empty;

                AITimer.SetBinding(ActivityIndicator.IsRunningProperty, "IsRunning", BindingMode.TwoWay);
                LbMsg.SetBinding(Label.TextProperty, "Message1", BindingMode.TwoWay);
                LbMsg.SetBinding(Label.TextColorProperty, "ColorMessage1", BindingMode.TwoWay);

                cbCompany.SetBinding(Picker.ItemsSourceProperty, "ItemsSource1", BindingMode.TwoWay);
                cbCompany.SetBinding(Picker.SelectedIndexProperty, "SelectedIndex1", BindingMode.TwoWay);

                cbDirection.SetBinding(Picker.ItemsSourceProperty, "ItemsSource2", BindingMode.TwoWay);
                cbDirection.SetBinding(Picker.SelectedIndexProperty, "SelectedIndex2", BindingMode.TwoWay);

                cbRoute.SetBinding(Picker.ItemsSourceProperty, "ItemsSource3", BindingMode.TwoWay);
                cbRoute.SetBinding(Picker.SelectedIndexProperty, "SelectedIndex3", BindingMode.TwoWay);

                cbStop.SetBinding(Picker.ItemsSourceProperty, "ItemsSource4", BindingMode.TwoWay);
                cbStop.SetBinding(Picker.SelectedIndexProperty, "SelectedIndex4", BindingMode.TwoWay);

                ViewTime.SetBindingItemsSource("ItemTimes", BindingMode.TwoWay);
                ViewTime.SetBindingTitle("Title5", BindingMode.TwoWay);
                ViewTime.InitHideHeaderFooter();
                ViewTime.ResetAllWidthHeightRequest();
                ViewTime.DataView.ItemTemplate = new DataTemplate(() =>
                {
                    var t = new StackText5Content();
                    var color = BusStop.HKTrafficLibs.Rt.Ins.GetResource<Color>("Color_Dark_All_BackgroundColor");
                    if (color != null)
                    {
                        t.BackgroundColor = color;
                    }
                    return IxraTec.ForAllLibs.RtsControl.CreateDataTemplate(
                        t,
                        ViewTime_Item_Tapped);
                });

                cbSearchResult.SetBinding(Picker.ItemsSourceProperty, "ItemsSource6", BindingMode.TwoWay);
                cbSearchResult.SetBinding(Picker.SelectedIndexProperty, "SelectedIndex6", BindingMode.TwoWay);
                cbSearchResult.SetBinding(Picker.TitleProperty, "Title6", BindingMode.TwoWay);

                ViewModel.IsRunning = true;

                SwAdvanceSearch.IsToggled = HKTrafficLibs.Prefers.Ins.IsAdvanceSearch;

                switch (this.MethodType)
                {
                    case SRuntime.Runtimes.MethodTypeSearchFlags.StationAllRoute:
                        this.Company = this.ParamSearch!.ToBusCompanyId(HKTrafficLibs.Rt.Ins.Res);
                        break;
                    default:
                        this.Company = cid;
                        break;
                }

                SetPickerWidth(true, cbCompany, lbCompany);
                SetPickerWidth(true, cbDirection, lbDirection);
                SetPickerWidth(false, cbRoute, null);
                SetPickerWidth(false, cbStop, null);

                this.ViewCellHeight = this.OneListViewItemHeight;

                this.Bus.Init(this, LbMsg);

                this.cbSearchResult.TitleColor = HKTrafficFaceLibs.FaceLibs.RTRes.GetResColor(HKTrafficFaceLibs.FaceLibs.ResText.AllPickerTitleColor);
                TitleViewLabel.Text = this.Res.Get(cid);

                this.Bus.SetToolItemSearchText(gdSearch, tbiSearch);
                this.Bus.SetBusLabel_ToolbarItemText(
                    TbiBusLabel,
                    BusLabel,
                    HKTrafficLibs.PrefersBus.Ins.IsShowOrHideRouteDataLabel);

                if (this.ViewModel.ItemsSource1 != null)
                    this.ViewModel.ItemsSource1 = null;
                if (this.ViewModel.ItemsSource2 != null)
                    this.ViewModel.ItemsSource2 = null;

                this.ViewModel.ItemsSource1 = new List<string>() { Res.Get(this.Company) };
                this.ViewModel.SelectedIndex1 = 0;

                string outboundText = string.Empty;
                switch (Company)
                {
                    case TrafficDataLibs.BusLibs.company_id.NWFB:
                    case TrafficDataLibs.BusLibs.company_id.CTB:
                    case TrafficDataLibs.BusLibs.company_id.KMB:
                    case TrafficDataLibs.BusLibs.company_id.LWB:
                        outboundText = this.Res.Get(HKTrafficFaceLibs.FaceLibs.BusLang.outbound);
                        break;
                    case TrafficDataLibs.BusLibs.company_id.NLB:
                        outboundText = Res.Get(HKTrafficFaceLibs.FaceLibs.BusLang.outbound) +
                             Res.Get(HKTrafficFaceLibs.FaceLibs.BusLang.CircularLine) +
                             this.Bus.CircularLineCulture();
                        break;
                }

                var items = new System.Collections.ObjectModel.ObservableCollection<ClassLibs.ClassLib.TextItem>()
                {
					new ClassLibs.ClassLib.TextItem(){Text = Res.Get(HKTrafficFaceLibs.FaceLibs.BusLang.inbound), Tag=TrafficDataLibs.BusLibs.direction.inbound},
					new ClassLibs.ClassLib.TextItem(){Text = outboundText, Tag =TrafficDataLibs.BusLibs.direction.outbound}
				};
                this.ViewModel.ItemsSource2 = items;
                
				SwAdvanceSearch.IsToggled = HKTrafficLibs.Prefers.Ins.IsAdvanceSearch;

                SetEvents(true);

                switch (MethodType)
                {
                    case SRuntime.Runtimes.MethodTypeSearchFlags.StationAllRoute:
                        switch (this.ParamSearch!.ToDir(HKTrafficLibs.Rt.Ins.Res))
                        {
                            case TrafficDataLibs.BusLibs.direction.inbound:
                                this.ViewModel.SelectedIndex2 = 0;
                                break;
                            case TrafficDataLibs.BusLibs.direction.outbound:
                                this.ViewModel.SelectedIndex2 = 1;
                                break;
                            default:
                                this.ViewModel.SelectedIndex2 = HKTrafficLibs.PrefersBus.Ins.GetDirectionRecord(this.Company);
                                break;
                        }
                        break;
                    default:
                        this.ViewModel.SelectedIndex2 = HKTrafficLibs.PrefersBus.Ins.GetDirectionRecord(this.Company);
                        break;
                }

                this.Direction = IxraTec.ForAllLibs.BusForAllLibs.ControllerStatic.GetDirection(cbDirection, HKTrafficLibs.Rt.Ins);

                ViewModel.IsRunning = false;
                    }));
        }

        private System.Windows.Input.ICommand Button_Search_Command
        {
            get
            {
                if (button_Search_Command == null)
                {
                    button_Search_Command = new Command(async () =>
                    {
                        try
                        {
                            await Task.WhenAny(
                                QLibUI.Utils.UIs.UIHelper.UIAsync(
                                    this,
                                    async () =>
                                    {
                                        var button = btnSearch;
                                        if (button != null)
                                        {
                                            await QLibUI.Utils.UIs.UIHelper.ImageButtonAnimation(button, 100);
                                        }
                                        await Search(SearchBarMain.Text);
                                    }));
                        }
                        catch
                        {
                            ViewModel.IsRunning = false;
                        }
                    });
                }
                return button_Search_Command;
            }
        }

        private HKTrafficFaceLibs.FaceLibs.RTRes Res => Bus.Res;

        private TrafficDataLibs.BusLibs.company_id Company { get; set; }

        private TrafficDataLibs.BusLibs.direction Direction { get; set; }

        private STraffic.STrafficLibs.BusLibs.BusDatasReaderV5 BusReader { get; } = HKTrafficLibs.Rt.Ins.ReaderV5;

        private HKTrafficLibs.BusLibs.BusController4 Bus { get; } = new HKTrafficLibs.BusLibs.BusController4();
        private bool ConfigAwait { get; } = true;
        public IxraTec.ForAllLibs.ViewModels.BusViewModel ViewModel { get; private set; } = 
						new IxraTec.ForAllLibs.ViewModels.BusViewModel(HKTrafficLibs.Rt.Ins);

		public HKTrafficFaceLibs.FaceLibs.BusLibs.EtaParamOld EtaParamThis { get; set; } = new HKTrafficFaceLibs.FaceLibs.BusLibs.EtaParamOld();

		private string etaMessage = String.Empty;

        public string EtaMessage
        {
            get
            {
                return etaMessage;
            }
            set
            {
                etaMessage = value;
                OnPropertyChanged(nameof(this.EtaMessage));
            }
        }

        private double viewCellHeight = 60;

        private int OneListViewItemHeight { get; set; } = 60;

        public double ViewCellHeight
        {
            get
            {
                return viewCellHeight;
            }
            private set
            {
                viewCellHeight = value;
                OnPropertyChanged(nameof(this.ViewCellHeight));
            }
        }

        public int SearchIndex { get; set; } = -1;
        private bool IsSearchUpperCase { get; set; } = true;

        private bool IsCloseGdSearchAfterSearck { get; set; } = false;

        public HKTrafficFaceLibs.FaceLibs.BusLibs.SelectBusTypeParam? SelectParam { get; set; }

        private string EtaMsgThis = string.Empty;
        public string EtaMsg
        {
            get
            {
                return this.EtaMsgThis;
            }
            set
            {
                this.EtaMsgThis = value;
                this.OnPropertyChanged(nameof(this.EtaMsg));
            }
        }

        private SRuntime.Runtimes.MethodTypeSearchFlags MethodType { get; set; }
        private SearchAllDataItem? ParamSearch { get; set; }

        private bool IsParamSearchSelectedRoute { get; set; }
        private bool IsParamSearchSelectedStop { get; set; }
        private IList<TrafficDataLibs.BusLibs.RouteStopData>? RouteStopsForSearch { get; set; }
        private IList<TrafficDataLibs.BusLibs.StopDataAdvance>? StopsForSearch { get; set; }
        private bool FirstStopCall = true;
        private static string Minutes => BusStop.HKTrafficLibs.Rt.Ins.Res.Get("Minutes");
       
        private bool IsParseETANoTimeNoAddToTimeResult { get; }
        private bool IsSetRecord { get; } = true;
        public bool UseNearbyStopIcon { get; set; } = true;

        private bool UseOfflineFileData { get; } = true;
        private IxraTec.ForAllLibs.AllSearchForAllLibs.SSearchAll? SearchAll { get; set; }

        private void OnButtonBackClicked(object? sender, EventArgs e)
        {
            try
            {
                QLibUI.Utils.UIs.UIHelper.UIMainThread(() =>
                {
#if ANDROID
                    if (HKTrafficFaceLibs.FaceLibs.Utils.IsUseLegacyWatchBackButton())
                    {
                        if (NavigationPage.GetHasBackButton(this))
                        {
                            IxraTec.MAUIUtils.AndroidShowMenuButton();
                            Img.IsVisible = false;
                        }
                    }
#endif
                });
            }
            catch { }
        }

        private void SetPickerWidth(bool devLabelWidth, Picker picker, Label? label)
        {
            if (DeviceInfo.Idiom == DeviceIdiom.Watch)
            {
                double lWidth = 0;
                if (label != null)
                {
                    lWidth = label.Width;
                }
                if (lWidth < 0)
                    lWidth = 0;

                if (this.RootLayout.Width > 100)
                {
                    if (devLabelWidth)
                    {
                        var v2 = this.RootLayout.Width - 40;
                        if (v2 > lWidth)
                        {
                            picker.WidthRequest = this.RootLayout.Width - 40 - lWidth;
                        }
                        else
                        {
                            picker.WidthRequest = this.RootLayout.Width - 40;
                        }
                    }
                    else
                    {
                        picker.WidthRequest = this.RootLayout.Width - 40;
                    }
                }
            }
        }

        private static void SetEvents(bool start)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                QLibUI.Utils.UIs.UIHelper.UIMainThread(() =>
                {
                    if (this.Company == TrafficDataLibs.BusLibs.company_id.Unknown)
                        return;

                    if (!IsOnAppearingCalled)
                    {
                        var lIsShowRouteLabel = HKTrafficLibs.PrefersBus.Ins.IsShowOrHideRouteDataLabel;

                        IsOnAppearingCalled = true;
                    }
                });
            }
            catch
            {
                this.IsOnAppearingCalled = false;
            }
        }

        private bool IsOnAppearingCalled { get; set; } = false;
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            this.IsOnAppearingCalled = false;
            QLibUI.Utils.UIs.UIHelper.UIMainThread(() =>
            {
                SetEvents(false);
                OnBackPressSaveRecords();
                if (this.SearchAll != null)
                    this.SearchAll.Cleanup();
            });
            return base.OnBackButtonPressed();
        }

        private void CbCompany_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var s = (sender as Picker)!;
                if (s != null)
                {
                    var index = s.SelectedIndex;
                }
            }
            catch
            { }
        }

        private async void CbStop_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var picker = sender as Picker;
                if (picker == null)
                {
                    return;
                }
                if (picker.SelectedIndex < 0)
                {
                    return;
                }
                await Task.WhenAny(
                    QLibUI.Utils.UIs.UIHelper.UIAsync(
                        this,
                        async () =>
                        {
							EtaMsg = string.Empty;
							var Tag = picker.SelectedItem as ClassLibs.ClassLib.TextTag;
							if (Tag == null)
							{
								return;
							}
							var item = Tag.Tag2 as TrafficDataLibs.BusLibs.StopDataAdvance;
							if (item == null)
							{
								return;
							}
							this.BusLabel.StopName = STraffic.STrafficLibs.RTRunner.Trim(item.StopName);
							await Task.WhenAny(
								QLibUI.Utils.UIs.UIHelper.UIAsync(
									this,
									async () =>
									{
										await ReadEta();
									}));
						}));
            }
            catch
            {
            }
        }

        private void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            try
            {
                QLibUI.Utils.UIs.UIHelper.UIMainThread(async () =>
                {
                    var searchBar = sender as SearchBar;
                    if (searchBar != null)
                    {
                        await Search(searchBar.Text);
                    }
                });
            }
            catch
            {
                ViewModel.IsRunning = false;
            }
        }
}
