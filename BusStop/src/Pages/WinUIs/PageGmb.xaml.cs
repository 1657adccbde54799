/*
 * Drives a page that shows its data in six view containers (Views1 to Views6) plus a separate stop
 * list, all bound to a GmbViewModel. Every constructor chains to the parameterless one, which
 * queues back-button setup on the UI thread. The menu and search constructors then queue their own
 * load step after it. OnPageLoad sets the binding context, item templates and two-way bindings,
 * calls ViewModel.Init and builds Views1. Only in search mode does it then use the search result's
 * region and stop number to drive Views1Proc, MakeViews2, Views2Proc and SetViewHeight, in that
 * order.
 */
namespace BusStop.Pages.WinUIs
{
	using BusStop.HKTrafficLibs;

	using GuiView.Libs.Models;
	using GuiView.Libs.Views;

	using HKTrafficFaceLibs.FaceLibs;
	using HKTrafficFaceLibs.FaceLibs.Faces;

	using Microsoft.Maui;
	using Microsoft.Maui.Controls;
	using Microsoft.Maui.Controls.Xaml;
	using Microsoft.Maui.Devices;

	using EvroLio.Utils;

	using QLibUI.Utils.UIs;

	using Buttons = Microsoft.Maui.Controls.StackLayout;

	using SRuntime.Runtimes;

	using STraffic.STrafficLibs;
	using STraffic.STrafficLibs.GmbLibs.Gmb;

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Windows.Input;

	using IxraTec.ForAllLibs;
	using IxraTec.ForAllLibs.AllSearchForAllLibs;
	using IxraTec.ForAllLibs.GmbForAllLibs;
	using IxraTec.ForAllLibs.ViewModels;

	using static GuiView.Libs.Views.GridTextItemWinUI;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PageGmb : PageNormalBase, IGmbPage
	{
		/// <summary>
		/// Prefix for status text built in this page, for example the message text in OnPageLoad.
		/// </summary>
		private string PN => nameof(PageGmb);
		/// <summary>
		/// One controller per page instance, built over the shared Rt.Ins; it opens the settings
		/// page and reports network state for NetMessage.
		/// </summary>
		private RtsControl RtsCtrl { get; } = new(Rt.Ins);

		private const string FontSize_Header = "FontSize_Header";
		private ICommand tbiSetting_Clicked_Command;
		/// <summary>
		/// Read once when the page is built; only the search branch of OnPageLoad uses it, passing
		/// it to Views1Proc.
		/// </summary>
		private readonly string OfflineFileFullPath = RtConstants.Ins.Gmb_AllRoutesText;

		public List<Stop> Stops { get; } = [];

		#region Properties
		/// <summary>
		/// 顯示分區的資料檢視檢視模型
		/// </summary>
		public GmbViewModel ViewModel { get; private set; }

		/// <summary>
		/// 1 至 2 列
		/// </summary>
		/// <returns></returns>
		private int View1ColumnCount()
		{
			var lang = RTRunner.Ins.GetUICulture();
			switch (lang)
			{
				case UICultureFlags.ChineseHK:
				case UICultureFlags.ChineseTW:
					{
						return 2;
					}
				default:
					{
						return 1;
					}
			}
		}
		/// <summary>
		/// 3 至 6 列
		/// </summary>
		/// <returns></returns>
		private int View2ColumnCount()
		{
			// Idioms are tested in this order and the first match wins, so a device flagged both
			// Desktop and Tablet gets 6. An idiom that matches none of these returns 3, the same
			// as Watch.
			if (AppHelper.Idioms.Desktop || AppHelper.Idioms.TV)
			{
				return 6;
			}
			else if (AppHelper.Idioms.Tablet)
			{
				return 5;
			}
			else if (AppHelper.Idioms.Phone)
			{
				return 4;
			}
			else if (AppHelper.Idioms.Watch)
			{
				return 3;
			}
			return 3;
		}

		public MethodTypeSearchFlags MethodType { get; set; }
		public SearchAllDataItem ParamSearch { get; set; }
		/// <summary>
		/// Getter-only with no initializer; OnPageLoad reads it to choose between ViewCell
		/// templates on Views5 and a collection template on ViewStop.
		/// </summary>
		private bool UseListViewStop { get; }
		private bool UseShowView { get; } = true;
		public bool UseNearbyStopIcon { get; set; } = true;
		/// <summary>
		/// 開啟設定頁面的命令
		/// </summary>
		public ICommand TbiSetting_Clicked_Command
		{
			get
			{
				// The command is built on first read and then reused. If opening settings throws,
				// IsRunning is cleared so the bound activity indicator stops.
				return tbiSetting_Clicked_Command ??= new Command(() =>
				{
					try
					{
						RtsCtrl.GotoSettingaPage(new PageSettings());
					}
					catch
					{
						ViewModel.IsRunning = false;
					}
				});
			}
		}
		#endregion

		#region Constructor, Load, BackButton
		public PageGmb() : base()
		{
			// Must run before the body below, because the handler attaches to the named element
			// Img.
			this.InitializeComponent();

			try
			{
				Rt.Ins.UIMainThread(async () =>
				{
					// Awaiting Task.WhenAny over a single task waits for that task to finish but
					// does not rethrow its exception. The same pattern throughout this file keeps
					// one failed step from ending the caller.
					await Task.WhenAny([
						Rt.Ins.UIAsync(this, () =>
						{
							Rt.Ins.SetBackButtonNavigationBar(this, false);

							// Only on the Watch idiom is an in-page back control shown, and
							// clicking Img returns to the root page.
							if (DeviceInfo.Idiom == DeviceIdiom.Watch)
							{
								UIHelper.SetHasBackButton(this, true);
								Img.Clicked += OnButtonBackClicked;
							}
						})
					]);
				});
			}
			catch { }
		}
		/// <summary>
		/// The page opens in normal, non-search mode for the menu.
		/// </summary>
		public PageGmb(ResMenuTraffices menu) : this()
		{
			// The parameterless constructor has already queued its UI work, so the menu load is
			// queued after it on the main thread.
			try
			{
				Rt.Ins.UIMainThread(() =>
				{
					OnPageLoadWithMenu(menu);
				});
			}
			catch { }
		}

		/// <summary>以搜尋項目開啟頁面</summary>
		public PageGmb(SearchAllDataItem searchItem) : this()
		{
			try
			{
				// Queued after the base setup, as in the menu constructor.
				Rt.Ins.UIMainThread(() =>
				{
					OnSearched(searchItem);
				});
			}
			catch { }
		}

		private async Task OnPageLoad(SearchAllDataItem searchItem)
		{
			var msg = PN + ".OnPageLoad 正在執行 ";

			await Task.WhenAny([
				Rt.Ins.UIAsync(this, async () =>
				{
					var lang = RTRunner.Ins.GetUICulture();

					// Marks this traffic menu as the current one in the shared runtime before any
					// view is filled.
					Rt.Ins.TrafficeMenu = ResMenuTraffices.Gmb;
					// Set before the SetBinding calls below so that the nameof paths resolve
					// against this ViewModel.
					this.BindingContext = ViewModel;

					// Views5 and Views6 get a height request of -1 and View4Height is zeroed, so
					// sizes left from an earlier load do not carry over.
					double height = -1.0;
					Views5.LayoutHeightRequest = height;
					Views6.LayoutHeightRequest = height;
					ViewModel.View4Height = 0.0;

					// 用於搜尋，如果此參數不為空值，PageIndex 會強制是 = 0，然後使用 rtThisRunner.SearchItem 檢查。
					this.ParamSearch = searchItem;
					// A null searchItem gives Normal and any other value gives Search; only Search
					// runs the block that reads the search result.
					this.MethodType = ParamSearch == null
						? MethodTypeSearchFlags.Normal : MethodTypeSearchFlags.Search;

					// ==== 隱藏資料容器 ====  ShowTitleIf() 
					Views1.ShowTitleIf(); Views1.Clear(); Views1.IsVisible = false;
					Views2.ShowTitleIf(); Views2.Clear(); Views2.IsVisible = false;
					Views3.ShowTitleIf(); Views3.Clear(); Views3.IsVisible = false;

					// 相關的資料模版
					Views4.DataView.ItemTemplate = new DataTemplate(() =>
					{
						// On WinUI the item view is wrapped in a Grid; other platforms use the
						// template as is. A tap on either calls OnOkTapped.
						if (AppHelper.Platforms.WinUI)
						{
							var result = new Grid();
							result.Children.Add(GridViewSet2.CreateDataTemplate(new GmbRouteDirectionView(), OnOkTapped));
							return result;
						}
						return GridViewSet2.CreateDataTemplate(new GmbRouteDirectionView(), OnOkTapped);
					});
					if (UseListViewStop)
					{
						Views5.DataView.VerticalScrollBarVisibility = ScrollBarVisibility.Default;
						Views5.DataView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
						Views5.DataView.ItemTemplate = new DataTemplate(() =>
						{
							if (AppHelper.Platforms.WinUI)
							{
								var result = new ViewCell { View = new GmbUIRouteStopView() };
								result.Tapped += lbRefreshTime_Tapped;
								return result;
							}
							else
							{
								var result = new ViewCell { View = new GmbUIRouteStopView() };
								result.Tapped += lbRefreshTime_Tapped;
								return result;
							}
						});
					}
					else
					{
						// ViewStop binds to the same ItemsSource5 and Title5 paths as Views5, so
						// both show the same stop data.
						ViewStop.SetBindingItemsSource(nameof(ViewModel.ItemsSource5), BindingMode.TwoWay);
						ViewStop.SetBindingHeaderText(nameof(ViewModel.Title5), BindingMode.TwoWay);
						ViewStop.InitHideHeaderFooter();
						ViewStop.ResetAllWidthHeightRequest();
						ViewStop.DataView.ItemTemplate = new DataTemplate(() =>
						{
							return OneCollectionView.CreateDataTemplate(new GmbUIRouteStopView(), stpMain_Tapped);
						});
					}
					Views6.DataView.ItemTemplate = new DataTemplate(() =>
					{
						return GridViewSet2.CreateDataTemplate(new GmbEtaUIView(), Views6_Item_Tapped);
					});

					// 進度條
					AITimer.SetBinding(ActivityIndicator.IsRunningProperty, nameof(ViewModel.IsRunning), BindingMode.TwoWay);
					LbMsg1.SetBinding(Label.TextProperty, nameof(ViewModel.Message1), BindingMode.TwoWay);
					LbMsg2.SetBinding(Label.TextProperty, nameof(ViewModel.Message2), BindingMode.TwoWay);
					LbMsg3.SetBinding(Label.TextProperty, nameof(ViewModel.Message3), BindingMode.TwoWay);
					LbMsg4.SetBinding(Label.TextProperty, nameof(ViewModel.Message4), BindingMode.TwoWay);
					LbMsg5.SetBinding(Label.TextProperty, nameof(ViewModel.Message5), BindingMode.TwoWay);
					LbMsg6.SetBinding(Label.TextProperty, nameof(ViewModel.Message6), BindingMode.TwoWay);

					LbNetErrorMsg.SetBinding(Label.TextProperty, nameof(ViewModel.NetMessage), BindingMode.TwoWay);
					LbSearchMsg.SetBinding(Label.TextProperty, nameof(ViewModel.MessageSearch), BindingMode.TwoWay);
					LbErrorMsg.SetBinding(Label.TextProperty, nameof(ViewModel.MessageError), BindingMode.TwoWay);

					Views4.SetBindingItemsSource(nameof(ViewModel.ItemsSource4), BindingMode.TwoWay);
					Views5.SetBindingItemsSource(nameof(ViewModel.ItemsSource5), BindingMode.TwoWay);
					Views6.SetBindingItemsSource(nameof(ViewModel.ItemsSource6), BindingMode.TwoWay);
					Views1.SetBindingTitle(nameof(ViewModel.Title1), BindingMode.TwoWay);
					Views2.SetBindingTitle(nameof(ViewModel.Title2), BindingMode.TwoWay);
					Views3.SetBindingTitle(nameof(ViewModel.Title3), BindingMode.TwoWay);
					Views4.SetBindingTitle(nameof(ViewModel.Title4), BindingMode.TwoWay);
					Views5.SetBindingTitle(nameof(ViewModel.Title5), BindingMode.TwoWay);
					Views6.SetBindingTitle(nameof(ViewModel.Title6), BindingMode.TwoWay);
					// The default titles are set after the title bindings exist, so the headers
					// show them straight away.
					ViewModel.TitleDefault1();
					ViewModel.TitleDefault2();
					ViewModel.TitleDefault3();
					ViewModel.TitleDefault4();
					ViewModel.TitleDefault5();
					ViewModel.TitleDefault6();

					Views4.ResetAllWidthHeightRequest();
					Views5.ResetAllWidthHeightRequest();
					ViewStop.ResetAllWidthHeightRequest();
					Views6.ResetAllWidthHeightRequest();

					ViewModel.NetMessage = RtsCtrl.IsNetConnected();

					await Task.WhenAny([
						Rt.Ins.UIAsync(async () =>
						{
							// Init must come before MakeViews1, and both finish before the search
							// branch reads GetSearchRouteOrStop.
							ViewModel.Init();
							await Task.WhenAny([MakeViews1()]);
						})
					]);

					if (MethodType == MethodTypeSearchFlags.Search)
					{
						await Task.WhenAny([
							Rt.Ins.UIAsync(async () =>
							{
								// A null result, or a Tag of another type, leaves the page as in
								// normal mode. Example: a Route result needs a GmbSearchRoute tag,
								// while a stop or nearby-station result needs a GmbSearchRouteStop
								// tag.
								var searchRouteOrStop = ViewModel.GetSearchRouteOrStop();
								if (searchRouteOrStop != null)
								{
									if (searchRouteOrStop.ResultType == SearchResultType.Route)
									{
										if (searchRouteOrStop.StationResult != null)
										{
											var customTag = searchRouteOrStop.StationResult.Tag;
											if (customTag is GmbSearchRoute gmbRoute)
											{
												ViewModel.MessageSearch = MsgSearch(gmbRoute);
												// The region becomes a resource district string; if
												// it is blank, none of Views1Proc, Views2Proc or
												// SetViewHeight runs.
												var searchArea = GmbHelper.ToResourceDistrictTypeString(gmbRoute.Region, Rt.Ins.Res);
												if (!string.IsNullOrWhiteSpace(searchArea))
												{
													await Task.WhenAny([
														ViewModel.Views1Proc(searchArea, Rt.Ins, OfflineFileFullPath, async () =>
														{
															await Task.WhenAny([MakeViews2()]);
															await Task.WhenAny([SetViewHeight()]);
														})
													]);
													// The stop number is applied only after Views1Proc
													// has finished. The height is then set again,
													// because Views2Proc may change the content.
													if (!string.IsNullOrWhiteSpace(gmbRoute.StopNumber))
													{
														await Task.WhenAny([ViewModel.Views2Proc(gmbRoute.StopNumber)]);
													}
													await Task.WhenAny([SetViewHeight()]);
												}
											}
										}
									}
									else if (GmbViewModel.IsStopOrNearbyStation(searchRouteOrStop))
									{
										if (searchRouteOrStop.StationResult != null)
										{
											var customTag = searchRouteOrStop.StationResult.Tag;
											if (customTag is GmbSearchRouteStop gmbRouteStop)
											{
												ViewModel.MessageSearch = MsgSearch(gmbRouteStop);
												var searchArea = GmbHelper.ToResourceDistrictTypeString(gmbRouteStop.Region, Rt.Ins.Res);
												if (!string.IsNullOrWhiteSpace(searchArea))
												{
													await Task.WhenAny([
														ViewModel.Views1Proc(searchArea, Rt.Ins, OfflineFileFullPath, async () =>
														{
															await Task.WhenAny([MakeViews2()]);
															await Task.WhenAny([SetViewHeight()]);
														})
													]);
													if (!string.IsNullOrWhiteSpace(gmbRouteStop.StopNumber))
													{
														await Task.WhenAny([ViewModel.Views2Proc(gmbRouteStop.StopNumber)]);
													}
													await Task.WhenAny([SetViewHeight()]);
												}
											}
										}
									}
								}
							})
						]);
					}
				})
			]);
		}
		private void OnButtonBackClicked(object sender, EventArgs e)
		{
			try
			{
				Rt.Ins.UIMainThread(async () =>
				{
					await Task.CompletedTask;

					// On iOS and Mac the page goes back through the Shell's navigation; elsewhere
					// it uses this page's own stack. Both return to the root.
					if (AppHelper.Platforms.IOS || AppHelper.Platforms.Mac || AppHelper.Platforms.MacOS)
					{
						await Shell.Current.Navigation.PopToRootAsync();
					}
					else
					{
						await Navigation.PopToRootAsync();
					}
				});
			}
			catch
			{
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
		protected override bool OnBackButtonPressed()
		{
			try
			{
				UIHelper.UIMainThread(() =>
				{
					// The cleanup is only queued on the main thread, so the base result below is
					// returned without waiting for it.
					if (this.SearchAll != null)
					{
						SearchAll.Cleanup();
					}
				});
			}
			catch { }
			return base.OnBackButtonPressed();
		}
		#endregion
	}
}
