/*
 * Shows a map page for either a list of stations or a list of traffic snapshot images, chosen by
 * which constructor runs; `IsTsi` records the choice. Each constructor stores the list and the
 * selected item, sets the title and the global `Rt.Ins.TrafficeMenu`, and calls the shared
 * `MapMasterPageBase.SNearbyMap` to register the page and then create the map view. When the page
 * appears, a timer is started on all platforms except WinUI. Each `TimerTick` rebuilds the map's
 * layers or pins through the two-argument `OnConstructor` overloads until a pin tagged with a
 * station or snapshot image exists, and then turns itself off. Disappearing stops the timer and
 * GPS work; the back button also tears down the shared map and pops navigation.
 */
using BusStop.HKTrafficLibs;
using ControlExLibs.ControlEx.Views;
using HKTrafficFaceLibs;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using Mapsui;
using Mapsui.UI.Maui;
using MapsuiMauiLibs.Maps;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Controls.Shapes;
using System.Windows.Input;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Graphics;
using MapsuiMauiLibs;
using BusStop.Pages;
using QLibUI.Utils.UIs;
using EvroLio.Utils;
using TrafficMapLibs.MapLibs;
using TrafficMapLibs.MapLibs.Views;

namespace BusStop.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PageMap2 : MapPageBase
	{
		/// <summary>
		/// Backing field for SldMapZoomSize_DragCompletedCommand; stays null until the property is
		/// first read.
		/// </summary>
		private ICommand? sldMapZoomSize_DragCompletedCommand;

		/// <summary>
		/// Set by CreateTimer, GoBack, OnSleepThis and TimerTick, and each time copied into
		/// MapMasterPageBase.SNearbyMap.IsGet; TimerTick returns it as its result.
		/// </summary>
		public bool IsRunTimer { private get; set; } = true;

		const string ExpandFontSize = "FontSize_Header";

		private string titleViewText = string.Empty;

		/// <summary>
		/// 表面標題
		/// </summary>
		public string TitleViewText
		{
			get
			{
				return titleViewText;
			}
			// The private setter raises OnPropertyChanged so bound title views update when a
			// constructor assigns the title.
			private set
			{
				titleViewText = value;
				OnPropertyChanged(nameof(TitleViewText));
			}
		}

		private IList<TrafficSnapshotImage>? TsiItemList { get; set; } = new List<TrafficSnapshotImage>();

		/// <summary>
		/// Filled only by the station constructor; TimerTick and OnListViewItemTapped read it. A
		/// null or empty input list leaves it empty rather than throwing.
		/// </summary>
		private List<Station> StationList { get; set; } = new List<Station>();

		/// <summary>
		/// Filled only by the snapshot-image constructor; it is the list TimerTick rebuilds from
		/// and OnListViewItemTapped passes on when IsTsi is true.
		/// </summary>
		private List<TrafficSnapshotImage> TsiList { get; set; } = new List<TrafficSnapshotImage>();

		/// <summary>
		/// The station to centre on, passed to ToCenterPointHome; may be null when no single
		/// station was given.
		/// </summary>
		private Station? StationThis { get; set; }

		private TrafficSnapshotImage? TsiThis { get; set; }

		/// <summary>
		/// True only after the snapshot-image constructor runs; otherwise TimerTick takes the
		/// station path, including for a page built with the parameterless constructor.
		/// </summary>
		private bool IsTsi { get; set; }

		public ICommand? SldMapZoomSize_DragCompletedCommand
		{
			get
			{
				// The command is built once and cached, so every read of the property returns the
				// same instance.
				if (sldMapZoomSize_DragCompletedCommand == null)
					sldMapZoomSize_DragCompletedCommand = new Command(() =>
					{
						try
						{
							UIHelper.UIMainThread(() =>
							{
							});
						}
						catch { }
					});

				return sldMapZoomSize_DragCompletedCommand;
			}
		}

		/// <summary>
		/// Both other constructors chain here through : this(), so InitializeComponent and the
		/// shared map-view settings run before their own setup.
		/// </summary>
		public PageMap2()
		{
			InitializeComponent();

			try
			{
				// Require 所有 UI Action 都必須使用 UIMainThread 包覆; 否則會出現 UI InvalidOperationException wrong thread
				UIHelper.UIMainThread(async () =>
				{
					await Task.WhenAll(
						UIHelper.UIAsync(() =>
						{
							// Rotation is locked whenever the user preference for rotating the map
							// is off.
							mapView.RotationLock = !Prefers.Ins.IsRotateMap;

							Rt.Ins.IsNearbyPage(false);

							// On a watch the northing button is hidden to leave room on the small
							// screen's map.
							if (DeviceInfo.Idiom == DeviceIdiom.Watch)
							{
								mapView.IsNorthingButtonVisible = false;
							}

							Rt.Ins.SetBackButtonNavigationBar(this, false);
						})
					);
				});
			}
			catch { }
		}

		/// <param name="station"> Single 時可以為 null</param>
		public PageMap2(
			string title,
			ResMenuTraffices menu,
			IList<Station> stations,
			Station? station = null
			)
			: this()
		{
			// The title, menu and lists are set inside the UI-thread wrapper that the comment in
			// the parameterless constructor requires.
			try
			{
				UIHelper.UIMainThread(async () =>
				{
					await Task.WhenAll(
						UIHelper.UIAsync(this, async () =>
						{
							TitleViewText = title;

							// The global menu set here is later read by the two-argument station
							// OnConstructor and by OnMapInfo, so it must be assigned before the
							// timer runs.
							Rt.Ins.TrafficeMenu = menu;

							await Task.WhenAll(
								UIHelper.UIAsync(this, async () =>
								{
									if (!CollectionHelper.IsNullOrEmpty(stations))
									{
										StationList.AddRange(stations);
									}

									StationThis = station;

									// Correct runs on StationList before the same list is passed
									// to OnConstructor, so the map is built from its result.
									MapMasterPageBase.Correct(StationList);//畫出偵測範圍位置

									await Task.WhenAny(
										UIHelper.UIAsync(this, async () =>
										{
											// The one-argument overload only registers the page
											// and creates the map view; layers are added later by
											// TimerTick through the two-argument overload.
											await Task.WhenAny(
												OnConstructor(StationList)
												);
										})
										).ConfigureAwait(ConfigureAwait);
								})
								).ConfigureAwait(ConfigureAwait);
						})
						).ConfigureAwait(ConfigureAwait);
				});
			}
			catch { }
		}

		/// <summary>
		/// Snapshot-image variant: it sets IsTsi to true so that TimerTick and list taps use
		/// TsiList and TsiThis. It skips the Correct step that the station constructor performs.
		/// </summary>
		public PageMap2(
			string title,
			ResMenuTraffices menu,
			IList<TrafficSnapshotImage> list,
			TrafficSnapshotImage? tsi = null
			)
			: this()
		{
			try
			{
				UIHelper.UIMainThread(async () =>
				{
					await Task.WhenAll(
						UIHelper.UIAsync(this, async () =>
						{
							TitleViewText = title;

							Rt.Ins.TrafficeMenu = menu;

							if (!CollectionHelper.IsNullOrEmpty(list))
							{
								TsiList.AddRange(list);
							}

							TsiThis = tsi;

							IsTsi = true;

							await Task.WhenAll(
								UIHelper.UIAsync(this, async () =>
								{
									await Task.WhenAny(
										UIHelper.UIAsync(this, async () =>
										{
											await Task.WhenAny(
												OnConstructor(TsiList)
												);
										})
										).ConfigureAwait(ConfigureAwait);
								})
								).ConfigureAwait(ConfigureAwait);
						})
						).ConfigureAwait(ConfigureAwait);
				});
			}
			catch { }
		}

		/// <summary>
		/// Calls OnPageConstructor with NearbyMapType.Single before CreateMapView, so the shared
		/// map knows this page and its stations before the view is bound to mapView and RootGrid.
		/// It turns off the location display, and it swallows any exception.
		/// </summary>
		protected async Task OnConstructor(IList<Station> stations)
		{
			try
			{
				await UIHelper.UIAsync(this, async () =>
				{
					MapMasterPageBase.SNearbyMap.OnPageConstructor(
						this, 
						stations, 
						NearbyMapType.Single,
						false);
					await UIHelper.UIAsync(this, () =>
					{
						MapMasterPageBase.SNearbyMap.CreateMapView(
							this, 
							mapView,
							RootGrid,
							false);

						mapView.MyLocationEnabled = false;
					})
						.ConfigureAwait(ConfigureAwait);
				})
					.ConfigureAwait(ConfigureAwait);
			}
			catch { }
		}

		/// <summary>
		/// Same order as the station overload, but it registers the images with NearbyMapType.Tsi.
		/// </summary>
		protected async Task OnConstructor(IList<TrafficSnapshotImage> list)
		{
			try
			{
				await UIHelper.UIAsync(this, async () =>
				{
					MapMasterPageBase.SNearbyMap.OnPageConstructor(
						this, 
						list, 
						NearbyMapType.Tsi,
						false);
					await UIHelper.UIAsync(this, () =>
					{
						MapMasterPageBase.SNearbyMap.CreateMapView(
							this,
							mapView, 
							RootGrid,
							false);

						mapView.MyLocationEnabled = false;
					})
						.ConfigureAwait(ConfigureAwait);
				})
					.ConfigureAwait(ConfigureAwait);
			}
			catch { }
		}

		/// <param name="station"> 單獨顯示才有值</param>
		protected async Task OnConstructor(IList<Station> stations, Station? station)
		{
			// Called from TimerTick, possibly many times. It adds station layers for the current
			// global menu and centres on the given station, or on the list when station is null.
			// It then calls SetMapEvents, which removes each handler before adding it so repeats
			// do not stack. Unlike the one-argument overloads, it has no try/catch.
			await UIHelper.UIAsync(this, async () =>
			{
				MapMasterPageBase.SNearbyMap.AddLayersToMap(mapView, this, stations, Rt.Ins.TrafficeMenu);

				await Task.Delay(20);

				await UIHelper.UIAsync(this, async () =>
				{
					await Task.Delay(20);

					await MapMasterPageBase.SNearbyMap.ToCenterPointHome(mapView, this, stations, station)
						.ConfigureAwait(ConfigureAwait);

					SetMapEvents();

					await UIHelper.UIAsync(this, async () =>
					{
						await Task.Delay(20);
					});
				});
			})
				.ConfigureAwait(ConfigureAwait);
		}

		protected async Task OnConstructor(
			IList<TrafficSnapshotImage> list,
			TrafficSnapshotImage? tsi)
		{
			// Snapshot-image variant of the overload above: it uses AddPinsToMap instead of
			// AddLayersToMap and centres on tsi or on the list.
			await UIHelper.UIAsync(this, async () =>
			{
				MapMasterPageBase.SNearbyMap.AddPinsToMap(mapView, this, list);

				await Task.Delay(20);

				await UIHelper.UIAsync(this, async () =>
				{
					await Task.Delay(20);

					await MapMasterPageBase.SNearbyMap.ToCenterPointHome(mapView, this, list, tsi)
						.ConfigureAwait(ConfigureAwait);

					SetMapEvents();

					await UIHelper.UIAsync(this, async () =>
					{
						await Task.Delay(20);
					});
				});
			})
				.ConfigureAwait(ConfigureAwait);
		}

		#region Map Event

		protected override void OnSizeAllocated(double width, double height)
		{
			// Both the WinUI branch and the fallthrough call OnSizeAllocatedNearby with the same
			// size; the early return only keeps WinUI from reaching the second call.
			base.OnSizeAllocated(width, height);

			if (DeviceInfo.Platform == DevicePlatform.WinUI)
			{
				OnSizeAllocatedNearby(width, height);
				return;
			}


			OnSizeAllocatedNearby(width, height);
		}

		/// <summary>
		/// popAsync decides whether to pop the page, and onBackKey decides whether the shared map
		/// is notified and destroyed. OnSleepThis passes (false, false), which only stops GPS and
		/// the timer; the back button and the watch back image pass (true, true).
		/// </summary>
		private async Task GoBack(bool popAsync, bool onBackKey)
		{
			await Task.Run(() => { });

			await Task.WhenAll(
				UIHelper.UIAsync(async () =>
				{
					await Task.WhenAll(
						UIHelper.UIAsync(async () =>
						{
							GpsXFsCancelProcess();

							IsRunTimer = false;

							// SNearbyMap is null-checked here, whereas CreateTimer dereferences it
							// directly.
							if (MapMasterPageBase.SNearbyMap != null)
							{
								MapMasterPageBase.SNearbyMap.IsGet = IsRunTimer;
							}

							Timer?.Stop();

							if (onBackKey)
							{
								// The shared map gets OnBackButtonPressed with this view before
								// DestorySNearbyMap runs below, with 100 ms waits between the
								// steps.
								MapMasterPageBase.SNearbyMap?.OnBackButtonPressed(mapView, RootGrid);

								await Task.Delay(100); //Require 
							}

							await Task.Delay(100);
							await Task.WhenAll(
								UIHelper.UIAsync(async () =>
								{
									if (onBackKey)
									{
										MapMasterPageBase.DestorySNearbyMap();
									}

									await Task.Delay(100);
									await Task.WhenAll(
										UIHelper.UIAsync(async () =>
										{
											// The watch and non-watch branches are identical: the
											// page is popped, animated, only when UsePopAsync and
											// popAsync are both true.
											if (MapMasterPageBase.UsePopAsync)
											{
												if (DeviceInfo.Idiom == DeviceIdiom.Watch)
												{
													if (popAsync)
													{
														//Move Back
														await Navigation.PopAsync(true);
														await Task.Delay(100);
													}
												}
												else
												{
													if (popAsync)
													{
														await Navigation.PopAsync(true);
														await Task.Delay(100);
													}
												}
											}
										})
										);
								})
								);
						})
						);
				})
				);
		}

		/// <summary>
		/// On WinUI, CreateTimer(false) leaves IsRunTimer and IsGet false and starts no timer;
		/// other platforms get a running timer that calls TimerTick.
		/// </summary>
		private void OnResume()
		{
			if (DeviceInfo.Platform == DevicePlatform.WinUI)
			{
				CreateTimer(false);
				return;
			}

			CreateTimer(true); //Require 是比較穩定的方式 
		}

		/// <summary>
		/// Acts only on WinUI and Android; elsewhere, disappearing leaves the timer running. It
		/// stops the timer and GPS, then calls GoBack(false, false), which repeats that stop but
		/// neither destroys the shared map nor pops.
		/// </summary>
		void OnSleepThis()
		{
			UIHelper.UIMainThread(async () =>
			{
				await Task.WhenAll(
					UIHelper.UIAsync(async () =>
					{
						if (DeviceInfo.Platform == DevicePlatform.WinUI || DeviceInfo.Platform == DevicePlatform.Android)
						{
							await Task.WhenAll(
								UIHelper.UIAsync(async () =>
								{
									IsRunTimer = false;
									if (MapMasterPageBase.SNearbyMap != null)
									{
										MapMasterPageBase.SNearbyMap.IsGet = IsRunTimer;
									}

									GpsXFsCancelProcess();

									Timer?.Stop();

									await Task.WhenAll(
										UIHelper.UIAsync(async () =>
										{
											await Task.WhenAll(
												GoBack(false, false)
												);
										})
										);
								}));
						}
					}));
			});
		}

		/// <summary>
		/// Requires MapMasterPageBase.SNearbyMap to be non-null, since IsGet is set without a
		/// check. ReCreateTimer is called only when run is true, with TimerTick as the tick action.
		/// </summary>
		private void CreateTimer(bool run)
		{
			IsRunTimer = run;

			MapMasterPageBase.SNearbyMap.IsGet = IsRunTimer;

			if (IsRunTimer)
			{
				ReCreateTimer(() =>
				{
					TimerTick();
				});
			}
		}

		/// <summary>
		/// async void override: it refreshes the map, restarts the timer through OnResume, then
		/// asks the shared map to write its line onto mapView; exceptions are swallowed.
		/// </summary>
		protected override async void OnAppearing()
		{
			base.OnAppearing();

			try
			{
				await Task.WhenAll(
					UIHelper.UIAsync(async () =>
					{
						await Task.WhenAll(
							UIHelper.UIAsync(async () =>
							{
								mapView?.Refresh();

								OnResume();

								MapMasterPageBase.SNearbyMap?.WriteMapRtLine(mapView);

								await Task.Run(() =>
								{
								});
							})
							);
					}));
			}
			catch { }
		}

		/// <summary>
		/// OnSleepThis is called before base.OnDisappearing, so the timer and GPS are stopped first
		/// on WinUI and Android.
		/// </summary>
		protected override async void OnDisappearing()
		{
			try
			{
				await Task.WhenAll(
					UIHelper.UIAsync(this, () =>
					{
						OnSleepThis(); //Require 是比較穩定的方式 
					})
					);
			}
			catch { }

			base.OnDisappearing();
		}

		/// <summary>
		/// Event-handler form of OnDisappearing that runs the same OnSleepThis step and then
		/// base.OnDisappearing.
		/// </summary>
		private async void OnUwpDisappearing(object sender, EventArgs e)
		{
			try
			{
				await Task.WhenAll(
					UIHelper.UIAsync(this, () =>
					{
						OnSleepThis(); //Require 是比較穩定的方式 
					})
					);
			}
			catch { }


			base.OnDisappearing();
		}

		/// <summary>
		/// Both idiom branches run GoBack(true, true), which destroys the shared map and pops the
		/// page; the method then returns base.OnBackButtonPressed().
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			try
			{
				UIHelper.UIMainThread(async () =>
				{
					await Task.WhenAll(
						UIHelper.UIAsync(this, async () =>
						{
							if (DeviceInfo.Idiom == DeviceIdiom.Watch)
							{
								await Task.WhenAll(
									GoBack(true, true)
									);
							}
							else
							{
								await Task.WhenAll(
									GoBack(true, true)
									);
							}
						})
						);
				});
			}
			catch { }

			return base.OnBackButtonPressed();
		}

		/// <summary>
		/// Removes each handler before adding it, so every handler stays subscribed once on the
		/// same mapView however often this is called.
		/// </summary>
		private void SetMapEvents()
		{
			mapView.Info -= OnMapInfo;
			mapView.Info += OnMapInfo;

			mapView.MapClicked -= OnMapClicked;
			mapView.MapClicked += OnMapClicked;
			mapView.PinClicked -= OnMapPinClicked;
			mapView.PinClicked += OnMapPinClicked;
		}

		/// <summary>
		/// The tapped image, if sender is one, gets a 100 ms animation; the navigation back happens
		/// only on a watch, even when sender is not an image.
		/// </summary>
		async void WatchBackImageTapped(object sender, EventArgs e)
		{
			try
			{
				await Task.WhenAll(
					UIHelper.UIAsync(this, async () =>
					{
						var m = sender as Microsoft.Maui.Controls.Image;

						if (m is not null)
						{
							await Task.WhenAll(
								UIHelper.ViewAnimation(m, 100)
								);
						}

						if (DeviceInfo.Idiom == DeviceIdiom.Watch)
						{
							await Task.WhenAll(
								GoBack(true, true)
								);
						}
					})
					);
			}
			catch { }
		}

		/// <summary>
		/// Map clicks go straight to OnMapClickedBase on the UI thread; exceptions are swallowed.
		/// </summary>
		private async void OnMapClicked(object sender, MapClickedEventArgs e)
		{
			try
			{
				await Task.WhenAll(
					UIHelper.UIAsync(() =>
					{
						OnMapClickedBase(sender, e);
					})
						);
			}
			catch { }
		}

		/// <summary>
		/// Pin clicks are forwarded with this page's mapView to OnMapPinClickedBase.
		/// </summary>
		private async void OnMapPinClicked(object sender, PinClickedEventArgs e)
		{
			try
			{
				await Task.WhenAll(
					UIHelper.UIAsync(async () =>
					{
						await Task.WhenAll(
							OnMapPinClickedBase(mapView, true, e, true)
							).ConfigureAwait(ConfigureAwait);
					})
					).ConfigureAwait(ConfigureAwait);
			}
			catch { }
		}

		/// <summary>
		/// Converts a Mapsui MapInfoEventArgs into MapsuiInfoEventArgs tagged with the given menu.
		/// With no MapInfo, only NumTaps is carried; Resolution is 0 and the positions are null.
		/// Otherwise the layer's Tag is read as a Station for the listed station menus or as a
		/// TrafficSnapshotImage for SnapshotImages, and a new object is built from it. Any
		/// exception yields null.
		/// </summary>
		public MapsuiInfoEventArgs? OnNativeMapInfo(ResMenuTraffices menus, MapInfoEventArgs e)
		{
			try
			{
				if (e.MapInfo is null)
				{
					return new MapsuiInfoEventArgs()
					{
						TrafficeMenu = menus,

						NumTaps = e.NumTaps,
						Resolution = 0,
						ScreenPosition = null!,
						WorldPosition = null!,

						StationValue = null,
						TrafficImage = null
					};
				}
				else
				{
					var ev2 = new MapsuiInfoEventArgs()
					{
						TrafficeMenu = menus,

						NumTaps = e!.NumTaps,
						Resolution = e.MapInfo.Resolution,
						ScreenPosition = e.MapInfo.ScreenPosition,
						WorldPosition = e.MapInfo.WorldPosition
					};

					// The else below pairs with this braceless if, so a null Layer leaves both
					// values null, while an unlisted menu also leaves both unset.
					if (e.MapInfo.Layer is not null)
						switch (menus)
						{
							case ResMenuTraffices.Settings:
							case ResMenuTraffices.TrafficForecast:
							case ResMenuTraffices.RoadsSituation:
							case ResMenuTraffices.SpeedMode:
							case ResMenuTraffices.RoadTunnels:
							case ResMenuTraffices.Nearby:
							case ResMenuTraffices.RoadTimes:
							case ResMenuTraffices.VehicleDetector:
							case ResMenuTraffices.InstantAlarms:
							case ResMenuTraffices.PoliceStations:
							case ResMenuTraffices.RailwayStation:
							case ResMenuTraffices.VD_CCTV_Gantry_ALS_PTZ:
								// A tag of another type gives null from as, and StationValue then
								// stays unset rather than throwing.
								var station = e.MapInfo.Layer.Tag as Station;
								if (station is not null)
								{
									ev2.StationValue = new Station(station);
								}
								break;
							case ResMenuTraffices.SnapshotImages:
								var tsi = e.MapInfo.Layer.Tag as TrafficSnapshotImage;
								if (tsi is not null)
								{
									ev2.TrafficImage = new TrafficSnapshotImage(tsi);
								}
								break;
							default:
								break;
						}
					else
					{
						ev2.StationValue = null;
						ev2.TrafficImage = null;
					}

					return ev2;
				}

			}
			catch { }

			return null!;
		}

		/// <summary>
		/// Only single taps (NumTaps == 1) are converted, using the current global menu.
		/// </summary>
		private void OnMapInfo(object? sender, MapInfoEventArgs e)
		{
			try
			{
				UIHelper.UIMainThread(async () =>
				{
					await Task.WhenAll(
						UIHelper.UIAsync(() =>
						{
							if (e.NumTaps == 1)
							{
								var ev2 = OnNativeMapInfo(Rt.Ins.TrafficeMenu, e);
							}
						})
						);
				});
			}
			catch { }
		}

		/// <summary>
		/// Events that are not TappedEventArgs are ignored; the others go to OnListViewItemTapped.
		/// </summary>
		private async void Views1_Item_Tapped(object sender, EventArgs e)
		{
			try
			{
				await Task.WhenAll(
					UIHelper.UIAsync(async () =>
					{
						var tapped = e as TappedEventArgs;

						if (tapped is null)
						{
							return;
						}

						await Task.WhenAll(
							OnListViewItemTapped(tapped!)
							).ConfigureAwait(ConfigureAwait);
					})).ConfigureAwait(ConfigureAwait);
			}
			catch { }
		}

		/// <summary>
		/// Same forwarding as Views1_Item_Tapped, with one more UIAsync layer around the call.
		/// </summary>
		private async void ExpanderView_HeaderTapped(object sender, EventArgs e)
		{
			try
			{
				await Task.WhenAll(
					UIHelper.UIAsync(async () =>
					{
						var tapped = e as TappedEventArgs;

						if (tapped is null)
						{
							return;
						}

						await Task.WhenAll(
							UIHelper.UIAsync(async () =>
							{
								await Task.WhenAll(
									OnListViewItemTapped(tapped!)
									).ConfigureAwait(ConfigureAwait);
							})
							).ConfigureAwait(ConfigureAwait);
					})).ConfigureAwait(ConfigureAwait);
			}
			catch { }

		}

		private async void ExpandButton_LayoutTapped(object sender, EventArgs e)
		{
			try
			{
				await UIHelper.UIAsync(this, () =>
				{

				});
			}
			catch { }
		}

		private void SldMapZoomSize_ValueChanged(object sender, ValueChangedEventArgs e)
		{
		}

		/// <summary>
		/// Accepts either a TappedEventArgs, whose Parameter is used, or the item itself. A Station
		/// goes to StationsView_ItemTapped with StationList, a TrafficSnapshotImage goes to
		/// DatasView_ItemTapped with TsiList, and any other type is ignored. For example, a row
		/// whose Parameter is a Station takes the first branch.
		/// </summary>
		private async Task OnListViewItemTapped(object src)
		{
			await Task.WhenAll(
				UIHelper.UIAsync(() =>
				{
					var tappedEventArgs = src as TappedEventArgs;
					if (tappedEventArgs is not null)
					{
						if (tappedEventArgs!.Parameter is Station)
						{
							Rt.Ins.Map.StationsView_ItemTapped(
								mapView,
								tappedEventArgs.Parameter!,
								MapMasterPageBase.SNearbyMap.MapRt,
								StationList!,
								IndexMapResolutions);
						}
						else if (tappedEventArgs!.Parameter is TrafficSnapshotImage)
						{
							Rt.Ins.Map.DatasView_ItemTapped(
								mapView,
								tappedEventArgs.Parameter!,
								MapMasterPageBase.SNearbyMap.MapRt,
								TsiList,
								IndexMapResolutions);
						}
					}
					else
					{
						if (src is Station)
						{
							Rt.Ins.Map.StationsView_ItemTapped(
								mapView,
								src,
								MapMasterPageBase.SNearbyMap.MapRt,
								StationList!,
								IndexMapResolutions);
						}
						else if (src is TrafficSnapshotImage)
						{
							Rt.Ins.Map.DatasView_ItemTapped(
								mapView,
								src,
								MapMasterPageBase.SNearbyMap.MapRt,
								TsiList,
								IndexMapResolutions);
						}
					}
				})
				).ConfigureAwait(ConfigureAwait);
		}

		#endregion

		#region ston_map_observer

		/// <summary>
		/// 具有 Tag 值才會啟動
		/// </summary>
		/// <returns></returns>
		private bool TimerTick()
		{
			// The work is queued on the UI thread, and the return value is IsRunTimer as it stands
			// when the method reaches its end. For example, on a first tick with an empty map,
			// OnConstructor adds the pins; the recheck then finds a Station-tagged pin, and
			// IsRunTimer and IsGet become false.
			try
			{
				UIHelper.UIMainThread(async () =>
				{
					// The shared map, mapView or RootGrid being null ends this tick without
					// touching IsRunTimer.
					if (MapMasterPageBase.SNearbyMap == null)
					{
						return;
					}

					if (mapView == null)
					{
						return;
					}

					if (RootGrid == null)
					{
						return;
					}

					await Task.WhenAny(
						UIHelper.UIAsync(this, async () =>
						{
							// A blank string from IsPlatformNetConnected is treated as no
							// connection, and the tick is skipped.
							if (string.IsNullOrWhiteSpace(Rt.Ins.IsPlatformNetConnected()))
							{
								return;
							}

							await Task.WhenAny(
								UIHelper.UIAsync(this, async () =>
								{
									var pins = MapRT.GetPins(mapView);

									// An empty pin list means the map has not been built yet, so
									// the overload matching IsTsi rebuilds it.
									if (CollectionHelper.IsNullOrEmpty(pins))
									{
										if (!IsTsi)
										{
											await OnConstructor(StationList, StationThis);
										}
										else
										{
											await OnConstructor(TsiList, TsiThis);
										}
									}
									else
									{
										var find = FindPin(pins);

										// Pins exist but none carries a station or image tag, so
										// the map is rebuilt in the same way.
										if (!find)
										{
											if (!IsTsi)
											{
												await OnConstructor(StationList, StationThis);
											}
											else
											{
												await OnConstructor(TsiList, TsiThis);
											}
										}
									}

									await Task.WhenAny(
										UIHelper.UIAsync(this, async () =>
										{
											// Pins are read again after any rebuild, so the stop
											// decision reflects the map's current state.
											var pins2 = MapRT.GetPins(mapView);

											if (CollectionHelper.IsNullOrEmpty(pins2))
											{
												return;
											}

											await Task.WhenAny(
												UIHelper.UIAsync(this, async () =>
												{
													var find2 = FindPin(pins2);

													await Task.WhenAny(
														UIHelper.UIAsync(this, () =>
														{
															if (find2)
															{
																//停止迴圈,因為已經select了
																MapMasterPageBase.SNearbyMap.IsGet = IsRunTimer = false;
															}
														})
														);
												})
												);
										})
										);
								})
								);
						})
						);
				});
			}
			catch { }

			// Copies IsRunTimer into IsGet after the UI work has been queued.
			if (MapMasterPageBase.SNearbyMap != null)
			{
				MapMasterPageBase.SNearbyMap.IsGet = IsRunTimer;
			}

			//此次結束, 結果看下次timer是了
			return IsRunTimer;
		}

		/// <summary>
		/// Returns true at the first pin whose Tag, or whose PinTag's Tag1 or Tag2, is a Station or
		/// TrafficSnapshotImage; pins with a null Tag are skipped, and an empty list gives false.
		/// For example, with pins [Tag null, PinTag{Tag1 = text, Tag2 = Station}], the second pin
		/// matches on Tag2.
		/// </summary>
		private bool FindPin(IList<Pin> pins)
		{
			bool find = false;

			foreach (var pin in pins)
			{
				if (pin.Tag != null)
				{
					var pinTag = pin.Tag as PinTag;

					if (pinTag is not null)
					{
						var tag1 = pinTag.Tag1;
						var tag2 = pinTag.Tag2;

						// Tag1 is checked before Tag2, and a match on either ends the loop.
						if (tag1 is Station || tag1 is TrafficSnapshotImage)
						{
							find = true;
							break;
						}
						else if (tag2 is Station || tag2 is TrafficSnapshotImage)
						{
							find = true;
							break;
						}
					}

					//直接取得泛型物件
					if (pin.Tag is Station || pin.Tag is TrafficSnapshotImage)
					{
						find = true;
						break;
					}
				}
			}

			return find;
		}
		#endregion
	}
}
