/*
 * Runs a page for browsing MTR lines and stations. Each constructor builds an MtrViewModel on the
 * UI thread and starts OnPageLoad. Tap handlers write the chosen text into ViewModel.StrViews2 and
 * show it in SouceTextView, and the map and nearby-stop buttons then act on that value.
 * ViewModel.IsRunning is the shared busy flag: the tap and button handlers return early while it
 * is set, and clear it on failures and dead ends. The SSearchAll instance is created lazily by the
 * nearby-stop action, reused on later taps, and cleaned up when the back button is pressed.
 */
using BusStop.HKTrafficLibs;
using GuiView.Libs.Models;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using HKTrafficFaceLibs.FaceLibs.MtrLibs;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs.MtrLibs.MTR;
using System.Windows.Input;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs.Classes;
using IxraTec.ForAllLibs.ViewModels;
using SView = Microsoft.Maui.Controls.View;
using MTR = HKTrafficFaceLibs.FaceLibs.MtrLibs.MTR;
using PageType = HKTrafficFaceLibs.FaceLibs.ResMenuTraffices;

namespace BusStop.Pages.WinUIs;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PageMTR : PageNormalBase
{
	/// <summary>
	/// Resource key for the header font size, passed to both grid builders in MakeView1 and
	/// MakeView2.
	/// </summary>
	private const string FontSize_Header = "FontSize_Header";

	public bool UseNearbyStopIcon { get; set; } = true;

	private string PN { get; } = "PageMTR";

	/// <summary>
	/// Built once per page from Rt.Ins and handed to the view model and to the settings command, so
	/// both act through the same control.
	/// </summary>
	private RtsControl RtsCtrl { get; } = new RtsControl(Rt.Ins);

	public PageMTR()
	{
		InitializeComponent();
		string text = $"{PN}.PageMTR() ";
		try
		{
			// The view model is created inside the main-thread delegate, so ViewModel stays null
			// until that delegate runs. Task.WhenAny returns when the wrapped task ends and does
			// not rethrow its exception, so a failing OnPageLoad does not escape this delegate.
			Rt.Ins.UIMainThread(async delegate
			{
				ViewModel = new MtrViewModel(Rt.Ins, RtsCtrl);
				await Task.WhenAny(Rt.Ins.UIAsync(this, async delegate
				{
					Rt.Ins.SetBackButtonNavigationBar(this, watchHasNavBar: false);
					if (DeviceInfo.Idiom == DeviceIdiom.Watch)
					{
						UIHelper.SetHasBackButton(this, value: true);
						// The back handler is attached only on watches, which get an explicit back
						// button instead of a navigation bar.
						Img.Clicked += OnButtonBackClicked;
					}
					await Task.WhenAny(OnPageLoad(null));
				}));
			});
		}
		catch
		{
		}
	}

	public PageMTR(SearchAllDataItem searchItem)
	{
		InitializeComponent();
		try
		{
			// Unlike the parameterless constructor, nothing here is awaited: OnPageLoad is called
			// with the search item right after the UIAsync call returns, without waiting for that
			// work to finish.
			Rt.Ins.UIMainThread(delegate
			{
				ViewModel = new MtrViewModel(Rt.Ins, RtsCtrl);
				Rt.Ins.UIAsync(this, delegate
				{
					Rt.Ins.SetBackButtonNavigationBar(this, watchHasNavBar: false);
					if (DeviceInfo.Idiom == DeviceIdiom.Watch)
					{
						UIHelper.SetHasBackButton(this, value: true);
						Img.Clicked += OnButtonBackClicked;
					}
				});
				OnPageLoad(searchItem);
			});
		}
		catch
		{
		}
	}

	protected override void OnSizeAllocated(double width, double height)
	{
		base.OnSizeAllocated(width, height);
		try
		{
			OnChildSizeAllocated(width, height);
		}
		catch
		{
		}
	}

	private void OnButtonBackClicked(object sender, EventArgs e)
	{
		try
		{
			Rt.Ins.UIMainThread(delegate
			{
				// Closes the page as a modal, which matches the watch-only wiring of this handler.
				base.Navigation.PopModalAsync();
			});
		}
		catch
		{
		}
	}

	/// <summary>
	/// Selects the line, then loads and lays out its stations for the given address. The text item
	/// is looked up again inside the UI delegate, and only a non-null item leads to filling
	/// OrigTextBox and running the navigation and layout steps. IsRunning is cleared whether or not
	/// the item was found.
	/// </summary>
	private async Task OnSearch(MTR.LineFlags lflags, string address)
	{
		ViewModel.MTRLine = lflags;
		var textItem = ViewModel.GetTextItemFromLineFlags(lflags);
		await Task.WhenAny(Rt.Ins.UIAsync(this, delegate
		{
			textItem = ViewModel.GetTextItemFromLineFlags(lflags);
			if (textItem != null)
			{
				OrigTextBox.Text = address;
			}
			if (!string.IsNullOrWhiteSpace(ViewModel.StrViews2))
			{
				SouceTextView.Text = ViewModel.StrViews2;
			}
		}));
		await Task.WhenAny(Rt.Ins.UIAsync(this, async delegate
		{
			if (textItem != null)
			{
				// The order matters: navigation fills the view model's item sources, MakeView2
				// lays out ItemsSource2, and SetItemsSource3AsyncUIProc reads ItemsSource3 and
				// ItemsSource4.
				await ViewModel.OnGotoMtrAsync(textItem, address, 0);
				await MakeView2();
				SetItemsSource3AsyncUIProc(address);
			}
			ViewModel.IsRunning = false;
		}));
	}

	public MtrViewModel ViewModel { get; private set; }

	private MethodTypeSearchFlags MethodType { get; set; }

	private SearchAllDataItem ParamSearch { get; set; }

	/// <summary>
	/// Fixed at false and passed to ConfigureAwait in Views1_Item_Tapped, so code after that await
	/// may resume off the UI thread.
	/// </summary>
	private bool ConfigureAwait { get; } = false;


	/// <summary>
	/// Returns 2 for the Traditional and Simplified Chinese cultures and 1 for any other culture.
	/// </summary>
	private int Views1ColumnCount(UICultureFlags culture)
	{
		if (culture != UICultureFlags.CultureTW && culture != UICultureFlags.CultureCN)
		{
			return 1;
		}
		return 2;
	}

	/// <summary>
	/// Picks columns by device idiom: Desktop or TV gives 6 and Tablet gives 3. A phone gives 2
	/// only when two is true and the culture is TW or CN; otherwise it gives 1. For example, a
	/// phone with two set and CultureTW gives 2, and with CultureEN gives 1.
	/// </summary>
	private int Views2ColumnCount(bool two)
	{
		if (AppHelper.Idioms.Desktop || AppHelper.Idioms.TV)
		{
			return 6;
		}
		if (AppHelper.Idioms.Tablet)
		{
			return 3;
		}
		if (AppHelper.Idioms.Phone)
		{
			if (!two)
			{
				return 1;
			}
			UICultureFlags uICulture = STraffic.STrafficLibs.RTRunner.Ins.GetUICulture();
			if (uICulture != UICultureFlags.CultureTW && uICulture != UICultureFlags.CultureCN)
			{
				return 1;
			}
			return 2;
		}
		return 1;
	}

	private int Views2ColumnCount()
	{
		MTR.LineFlags line = ViewModel.MTRLine;
		// Relies on the numeric order of LineFlags: every flag from TungChungLine through
		// EastRailLine takes the phone two-column rule above. Other lines get 6, 3 or 1 by idiom.
		if (line >= MTR.LineFlags.TungChungLine && line <= MTR.LineFlags.EastRailLine)
		{
			return Views2ColumnCount(two: true);
		}
		if (AppHelper.Idioms.Desktop || AppHelper.Idioms.TV)
		{
			return 6;
		}
		if (AppHelper.Idioms.Tablet)
		{
			return 3;
		}
		return 1;
	}

	public ICommand TbiSetting_Clicked_Command => new Command(() =>
	{
		try
		{
			RtsCtrl.GotoSettingaPage(new PageSettings());
		}
		catch
		{
		}
	});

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
			// The search cleanup is queued on the main thread, and the base result is returned
			// without waiting for it.
			UIHelper.UIMainThread(delegate
			{
				if (SearchAll != null)
				{
					SearchAll.Cleanup();
				}
			});
		}
		catch
		{
		}
		return base.OnBackButtonPressed();
	}

	private async void Views1_Item_Tapped(object sender, EventArgs e)
	{
		string TAG = PN + ".Views1_Item_Tapped ";
		try
		{
			if (ViewModel.IsRunning)
			{
				return;
			}
			await Rt.Ins.UIAsync(this, async delegate
			{
				// Only a Label with a binding context proceeds. The line string comes from the
				// binding label found through Route1, not from the tapped label, while the label's
				// own text and colour are passed to the navigation call.
				if (sender is Label { BindingContext: not null } label)
				{
					string text = label.Text;
					if (Route1.GetBindingContext(sender) is IBindingLabel bindingLabel && bindingLabel.BindingContext != null)
					{
						ViewModel.StrViews2 = MtrViewModel.MTRLineToString(bindingLabel.BindingContext);
					}
					if (!string.IsNullOrWhiteSpace(ViewModel.StrViews2))
					{
						SouceTextView.Text = ViewModel.StrViews2;
					}
					// Navigation needs both a non-blank StrViews2 and non-empty label text; any
					// other case just clears the busy flag.
					if (string.IsNullOrWhiteSpace(ViewModel.StrViews2))
					{
						ViewModel.IsRunning = false;
					}
					else if (!string.IsNullOrEmpty(text))
					{
						await ViewModel.OnGotoMtrAsync(text, label.TextColor);
					}
					else
					{
						ViewModel.IsRunning = false;
					}
				}
				else
				{
					ViewModel.IsRunning = false;
				}
				// Waits 3000 ms, then passes the sender's gesture recognizers to
				// ClickableTapGestureRecognizer. This step runs on every path through this
				// delegate, including the early-exit branches.
				await Task.Delay(3000);
				PageNormalBaseHelper.ClickableTapGestureRecognizer(this, ((SView)sender)?.GestureRecognizers);
			}).ConfigureAwait(ConfigureAwait);
		}
		catch
		{
			ViewModel.IsRunning = false;
		}
	}

	private async void Views2_Item_Tapped(object sender, EventArgs e)
	{
		string TAG = PN + ".Views2_Item_Tapped ";
		try
		{
			if (ViewModel.IsRunning)
			{
				return;
			}
			await Task.WhenAny(Rt.Ins.UIAsync(this, async delegate
			{
				if (sender is Label label)
				{
					// A string binding context is preferred as the station value; the label's
					// visible text is used only when that context is blank or not a string. No
					// other busy-flag change happens here on success.
					string text = ((SView)sender).BindingContext as string;
					if (!string.IsNullOrWhiteSpace(text))
					{
						ViewModel.StrViews2 = text;
					}
					else
					{
						ViewModel.StrViews2 = label.Text;
					}
					SouceTextView.Text = ViewModel.StrViews2;
				}
				await Task.Delay(3000);
				PageNormalBaseHelper.ClickableTapGestureRecognizer(this, ((SView)sender).GestureRecognizers);
			}));
		}
		catch
		{
			await Task.WhenAny(Rt.Ins.UIAsync(this, delegate
			{
				ViewModel.IsRunning = false;
			}));
		}
	}

	private void Views3_Item_Tapped(object sender, EventArgs e)
	{
	}

	private async void MapIcon_Clicked(object sender, EventArgs e)
	{
		try
		{
			if (ViewModel.IsRunning)
			{
				return;
			}
			await Task.WhenAny(Rt.Ins.UIAsync(this, delegate
			{
				// Passes the current line items (ItemsSource1) and the selected station
				// (StrViews2) as the source of the search-result page.
				Rt.Ins.PushPageSearchResult(this, PageType.MTR, ViewModel.ItemsSource1, disableCache: false, ViewModel.StrViews2, isSource: true);
			}));
		}
		catch
		{
			await Task.WhenAny(Rt.Ins.UIAsync(this, delegate
			{
				ViewModel.IsRunning = false;
			}));
		}
	}

	private void UpdateTime_Clicked(object sender, EventArgs e)
	{
		string TAG = PN + ".UpdateTime_Clicked ";
		try
		{
			Rt.Ins.UIMainThread(delegate
			{
				if (!ViewModel.IsRunning)
				{
					ViewModel.OnUpdateTime(((SView)sender).BindingContext, MethodTypeFlags.UIButtonClicked);
				}
			});
		}
		catch
		{
			ViewModel.IsRunning = false;
		}
		finally
		{
			// IsRunning is cleared as soon as UIMainThread returns, whether or not the queued
			// update has run yet.
			ViewModel.IsRunning = false;
		}
	}

	private SSearchAll SearchAll { get; set; }

	private async void NearbyStopIcon_Clicked(object sender, EventArgs e)
	{
		try
		{
			if (ViewModel.IsRunning)
			{
				return;
			}
			await Rt.Ins.UIAsync(this, async delegate
			{
				// same becomes true only when the booster's existing map parameter can be reused.
				// In that case a previous nearby-stop search result may be reused and duplicated
				// instead of searching again.
				bool same = false;
				int delay = 100;
				ViewModel.IsRunning = true;
				await Task.Delay(delay);
				await Rt.Ins.UIAsync(this, async delegate
				{
					// A default line flag means no line is selected yet, so the action stops.
					if (ViewModel.MTRLine == default(MTR.LineFlags))
					{
						ViewModel.IsRunning = false;
					}
					else
					{
						string mtrLine = Rt.Ins.Res.Get(ViewModel.MTRLine);
						if (string.IsNullOrEmpty(mtrLine))
						{
							ViewModel.IsRunning = false;
						}
						else if (string.IsNullOrEmpty(ViewModel.StrViews2))
						{
							ViewModel.IsRunning = false;
						}
						else
						{
							IxraTec.ForAllLibs.AllSearchForAllLibs.Classes.SourceListMTR mtr = new IxraTec.ForAllLibs.AllSearchForAllLibs.Classes.SourceListMTR();
							// Station names are read from resources only when the list is empty.
							// Coordinates are loaded from the MTR file only if that read produced
							// lines.
							if (mtr.IsEmptyAllLines())
							{
								mtr.ReadAllLines(Rt.Ins.Res);
								if (!mtr.IsEmptyAllLines())
								{
									await mtr.ReadLatLons(Rt.Ins, RtConstants.Ins.MTR_LRT_FileNameSpace, RtConstants.Ins.MTR_FileName);
								}
							}
							await Rt.Ins.UIAsync(this, async delegate
							{
								if (!CollectionHelper.IsNullOrEmpty(mtr.LatLons))
								{
									STraffic.STrafficLibs.TextLatLon selected = null;
									UICultureFlags culture = STraffic.STrafficLibs.RTRunner.Ins.GetUICulture();
									// The loop does not break, so when several entries match, the
									// last match wins. Entries missing any of the three names, or
									// with coordinates rejected by IsLatLonOK, are never
									// considered.
									foreach (STraffic.STrafficLibs.TextLatLon latLon in mtr.LatLons)
									{
										if (string.IsNullOrWhiteSpace(latLon.EN) || string.IsNullOrWhiteSpace(latLon.TC) || string.IsNullOrWhiteSpace(latLon.SC) || !SSearchHelper.Ins.IsLatLonOK(latLon.Latitude, latLon.Longitude))
										{
											continue;
										}
										// StrViews2 is compared against the name column for the
										// current UI culture: SC for CultureCN, TC for CultureTW,
										// for every other culture the text of EN (a station's member
										// name, e.g. TuenMun).
										switch (culture)
										{
										case UICultureFlags.CultureCN:
											if (latLon.SC == ViewModel.StrViews2)
											{
												selected = latLon;
											}
											break;
										case UICultureFlags.CultureTW:
											if (latLon.TC == ViewModel.StrViews2)
											{
												selected = latLon;
											}
											break;
										default:
											// For cultures other than CN and TW, the comparison
											// uses the resource string looked up by latLon.EN, not
											// the raw EN value.
											if (Rt.Ins.Res.Get(latLon.EN) == ViewModel.StrViews2)
											{
												selected = latLon;
											}
											break;
										}
									}
									if (selected == null)
									{
										ViewModel.IsRunning = false;
									}
									else if (string.IsNullOrWhiteSpace(selected.EN))
									{
										ViewModel.IsRunning = false;
									}
									else if (string.IsNullOrWhiteSpace(selected.TC))
									{
										ViewModel.IsRunning = false;
									}
									else if (string.IsNullOrWhiteSpace(selected.SC))
									{
										ViewModel.IsRunning = false;
									}
									else if (!SSearchHelper.Ins.IsLatLonOK(selected.Latitude, selected.Longitude))
									{
										ViewModel.IsRunning = false;
									}
									else
									{
										NearbyStopBooster nbs = Rt.Ins.MtrBooster;
										if (nbs.MapParam == null)
										{
											nbs.MapParam = CreateNewMapParam(selected, mtrLine);
											same = false;
										}
										else
										{
											NearbyStopMapParam np = CreateNewMapParam(selected, mtrLine);
											// Reuse requires all of these: the booster already has
											// a non-blank StringParam and a Stop, the new
											// parameter has a Stop, and StringParam equals the
											// source-type strings of both stops. When any check
											// fails, the map parameter is replaced.
											if (!string.IsNullOrWhiteSpace(nbs.StringParam) && nbs.Stop != null && np != null)
											{
												if (np.Stop != null)
												{
													string newType = IxraTec.ForAllLibs.AllSearchForAllLibs.Classes.NearbyStopBoosterUtils.ToStopSourceTypeString(np.Stop);
													string oldType = IxraTec.ForAllLibs.AllSearchForAllLibs.Classes.NearbyStopBoosterUtils.ToStopSourceTypeString(nbs.Stop);
													if (nbs.StringParam == newType && nbs.StringParam == oldType)
													{
														same = true;
													}
													else
													{
														nbs.MapParam = CreateNewMapParam(selected, mtrLine);
														same = false;
													}
												}
												else
												{
													nbs.MapParam = CreateNewMapParam(selected, mtrLine);
													same = false;
												}
											}
											else
											{
												nbs.MapParam = CreateNewMapParam(selected, mtrLine);
												same = false;
											}
										}
										// SetStringParam and CreateLatLon run after MapParam is
										// settled, so in the reuse case they act on the existing
										// parameter rather than the one just built.
										nbs.SetStringParam();
										LatLon latlon = nbs.CreateLatLon();
										if (SearchAll == null)
										{
											SearchAll = Rt.Ins.SSearchAllNew();
										}
										await Rt.Ins.UIAsync(this, async delegate
										{
											SearchAll.IsSkip = false;
											if (same)
											{
												// In the reuse case a search runs only when there
												// are no stored results. Otherwise a fresh search
												// always replaces Datas.
												if (nbs.Datas == null)
												{
													nbs.Datas = await Rt.Ins.SearchNearbyStops(SearchAll, latlon);
												}
											}
											else
											{
												nbs.Datas = await Rt.Ins.SearchNearbyStops(SearchAll, latlon);
											}
											// A null search result ends the action without opening
											// the map.
											if (nbs.Datas == null)
											{
												ViewModel.IsRunning = false;
											}
											else
											{
												if (same)
												{
													nbs.DupDatas();
												}
												PushPageHelper.Ins.PushPage(new PageMapNbs(nbs.MapParam), animated: false);
												ViewModel.IsRunning = false;
											}
										});
									}
								}
								else
								{
									await Rt.Ins.UIAsync(this, delegate
									{
										ViewModel.IsRunning = false;
									});
								}
							});
						}
					}
				});
			});
		}
		catch
		{
			ViewModel.IsRunning = false;
		}
	}

	/// <summary>
	/// Builds an MTR nearby-stop source for one station. Direction and Description both hold the
	/// resolved line name, and Address holds the selected station text from StrViews2. Tag keeps
	/// the matched coordinate entry and Tag2 keeps the line flag, so both stay available to the map
	/// page.
	/// </summary>
	private NearbyStopMapParam CreateNewMapParam(STraffic.STrafficLibs.TextLatLon oneLatLon, string mtrLine)
	{
		return new NearbyStopMapParam
		{
			Stop = new NearbyStopSource
			{
				SourceType = SearchDataTypeFlags.MTR,
				Station = new Station
				{
					Provider = Rt.Ins.Res.Get(ResMenuTraffices.MTR),
					Direction = mtrLine,
					Description = mtrLine,
					Address = ViewModel.StrViews2,
					Latitude = oneLatLon.Latitude,
					Longitude = oneLatLon.Longitude,
					Tag = oneLatLon,
					Tag2 = ViewModel.MTRLine
				}
			}
		};
	}

	private async Task MakeView1(UICultureFlags culture)
	{
		await Rt.Ins.UIAsync(delegate
		{
			int columns = Views1ColumnCount(culture);
			// The minimum cell width is derived from a base of 400 for the current culture. Route1
			// is rebuilt from ItemsSource1 with a column count that depends on the culture.
			double cultureMinWidth = RtsControl.GetCultureMinWidth(400.0, true);
			GuiView.Libs.Views.GridTextItemWinUI.MakeChildren(Route1, ViewModel.ItemsSource1, visible: true, columns, FontSize_Header, Route1_Tapped, cultureMinWidth);
		});
	}

	private async Task MakeView2()
	{
		await Rt.Ins.UIAsync(delegate
		{
			double cultureMinWidth = RtsControl.GetCultureMinWidth(400.0, true);
			// Layout2 is rebuilt from ItemsSource2. Its column count depends on the selected line
			// and the device, so MTRLine must be set before this runs.
			int columns = Views2ColumnCount();
			GuiView.Libs.Views.GridTextItemWinUI.MakeChildren(Layout2, ViewModel.ItemsSource2, visible: true, columns, FontSize_Header, Item_Tapped, cultureMinWidth);
		});
	}

	private void SetItemsSource3AsyncUIProc(string text)
	{
		// Shows the up-direction panel only when ItemsSource3 has items, taking the destination
		// from the first item. The down-direction panel below follows the same rule with
		// ItemsSource4.
		if (!CollectionHelper.IsNullOrEmpty(ViewModel.ItemsSource3))
		{
			OrigDestUp.Orig = text;
			OrigDestUp.Dest = ViewModel.ItemsSource3[0].DestStationUp;
			OrigDestUp.SetVisible(visible: true);
			Views3.ShowHeader(visible: true);
			View3Layout.IsVisible = true;
		}
		if (!CollectionHelper.IsNullOrEmpty(ViewModel.ItemsSource4))
		{
			OrigDestDown.Orig = text;
			OrigDestDown.Dest = ViewModel.ItemsSource4[0].DestStationDown;
			// The blue border colour is applied only when the resource lookup returns a value.
			Microsoft.Maui.Graphics.Color resource = Rt.Ins.GetResource<Microsoft.Maui.Graphics.Color>("Color_Blue_004");
			if (resource != null)
			{
				OrigDestDown.BorderBgColor = resource;
			}
			OrigDestDown.SetVisible(visible: true);
			Views4.ShowHeader(visible: true);
			View4Layout.IsVisible = true;
		}
		// Falls back to the searched text as the selected station only when no station was chosen
		// yet, so a value set by a tap is kept.
		if (!string.IsNullOrEmpty(text) && string.IsNullOrEmpty(ViewModel.StrViews2))
		{
			ViewModel.StrViews2 = text;
		}
	}
}
