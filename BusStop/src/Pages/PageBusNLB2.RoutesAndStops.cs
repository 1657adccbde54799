/*
 * Fills the NLB page's route picker, stop list and search results. ReadRoute loads routes from an
 * offline file into BusRecorder when none are recorded for the current Direction, builds the route
 * picker items and selects one according to MethodType. ReadStop then reads the selected route's
 * stops online and selects a stop. Search reloads the embedded route-stop rows through
 * ReadSearchParams into BusReader, matches the typed text against the route picker texts and those
 * rows, and puts the sorted matches in ItemsSource6. ViewModel.IsRunning is the shared busy flag:
 * Search returns at once while it is set, and ReadRoute and ReadStop set it and clear it before
 * each return.
 */
using BusStop.HKTrafficLibs;
using ClassLibs.ClassLib;
using GuiView.Libs.Models;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.BusLibs;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using TrafficDataLibs.BusLibs;
using TrafficDataLibs.BusLibs.NLB;
using TrafficLibs.BusLibs;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using IxraTec.ForAllLibs.BusForAllLibs;
using IxraTec.ForAllLibs.RunTimes;
using StrUtils = EvroLio.Utils.StrUtils;

namespace BusStop.Pages
{
	public partial class PageBusNLB2 : ContentPage
	{
		private async Task Search(string searchBarTextParam)
		{
			// Search never sets IsRunning itself; it only stands aside while a route or stop read
			// is in progress.
			if (ViewModel.IsRunning)
			{
				return;
			}

			await UIHelper.UIAsync(this, async () =>
			{

				// The embedded file is read again on every search, and the result replaces
				// BusReader's row list before any matching is done.
				await ReadSearchParams(RtConstants.Ins.NLB_RouteIdStop_Filename, typeof(MainPage).GetTypeInfo().Assembly);
				ViewModel.ItemsSource6 = null;
				// Picker texts are folded to the same case that IsSearchUpperCase gives to the
				// matching, so both sides compare alike.
				StrCase strCase = StrCase.None;
				if (IsSearchUpperCase)
				{
					strCase = StrCase.Upper;
				}
				else
				{
					strCase = StrCase.Lower;
				}
				// Concatenating with an empty string turns a null parameter into an empty string
				// before Trim is called.
				string searchBarText = string.Empty + searchBarTextParam;
				searchBarText = searchBarText.Trim();
				if (string.IsNullOrWhiteSpace(searchBarText))
				{
					// On blank text, ItemsSource6 stays null from the step above and only the
					// title changes.
					cbSearchResult.Title = Res.Get(BusLang.Key1269);
					return;
				}

				List<string> cbRouteStrList = null;
				await UIHelper.UIAsync(this, () =>
				{
					cbRouteStrList = cbRoute.GetAllItemsText(strCase);
				});
				List<string> routeResultList = null;
				List<SearchResult> result = new List<SearchResult>();
				await UIHelper.UIAsync(this, () =>
				{
					if (!CollectionHelper.IsNullOrEmpty(cbRouteStrList))
					{
						// Route matches come back as the matching picker texts themselves. Each
						// becomes a Route result whose Text and Result are that same string.
						routeResultList = ControllerStatic.GetSearchResults(searchBarText, cbRouteStrList, IsSearchUpperCase);
					}
				});
				await UIHelper.UIAsync(this, () =>
				{
					if (!CollectionHelper.IsNullOrEmpty(routeResultList))
					{
						foreach (string m in routeResultList)
						{
							result.Add(new SearchResult { Text = m, TypeResult = SearchResultType.Route, Result = m });
						}
					}
				});

				// NLB_RouteIdStop_Filename
				await UIHelper.UIAsync(this, () =>
				{
					// The second group of matches comes from the stop rows read by
					// ReadSearchParams. Each is tied back to its row so that a selection can carry
					// the route and stop.
					if (!BusReader.IsNullOrEmpty_RouteIdStopNLB_FileList)
					{
						List<SearchResult> searchResults = null;
						searchResults = ControllerStatic.GetSearchResults(searchBarText, BusReader.RouteIdStopNLB_FileList, IsSearchUpperCase);
						if (!CollectionHelper.IsNullOrEmpty(searchResults))
						{
							foreach (SearchResult searchResult in searchResults)
							{
								// Matches that cannot be mapped back to a row for this Company are
								// dropped.
								RouteIdStopNLB rs = SearchResult.Find(searchResult, Company, BusReader.RouteIdStopNLB_FileList);
								if (rs != null)
								{
									// The label is built as the Key1625 text, Hiven, the route
									// number, Colon and the matched text. For example, route "11"
									// and match "Tai O" give that sequence with "11" and "Tai O"
									// in place.
									string text = Res.Get(BusLang.Key1625) + BusConstants.Hiven.ToString() + rs.RouteNo + BusConstants.Colon.ToString() + searchResult.Text;
									bool isExisted = false;
									// Rows are deduplicated by exact label text with a linear
									// scan, so the same stop matched twice for one route appears
									// once.
									foreach (SearchResult r in result)
									{
										if (r.Text == text)
										{
											isExisted = true;
											break;
										}
									}

									if (!isExisted)
									{
										result.Add(new SearchResult
										{
											Text = text,
											TypeResult = searchResult.TypeResult,
											Result = searchResult.Result,
											Tag = rs
										});
									}
								}
							}
						}
					}
				});

				// With no route or stop match, the list stays null and the title shows the Key1269
				// text.
				if (CollectionHelper.IsNullOrEmpty(result))
				{
					cbSearchResult.Title = Res.Get(BusLang.Key1269);
					return;
				}

				// SearchResultComparer sets the final order of route and stop results before they
				// are bound.
				result.Sort(new SearchResultComparer());
				ViewModel.ItemsSource6 = result;
				cbSearchResult.Title = Res.Get(BusLang.Key1268);
			});
		}

		/// <summary>
		/// A fresh list is always built and handed to BusReader, so a missing or empty file leaves
		/// BusReader with an empty list rather than stale rows.
		/// </summary>
		public async Task ReadSearchParams(string filename, Assembly mainPageAssembly)
		{
			List<RouteIdStopNLB> result = new List<RouteIdStopNLB>();
			await ReadRouteIdStopNLBList(result, filename, mainPageAssembly);
			BusReader.SetRouteIdStopNLB_FileList(result);
		}

		public async Task RouteNoItemsReload(string filename)
		{
			try
			{
				// Routes are reloaded only if the route picker has no items; any failure during
				// the reload is swallowed.
				bool isEmpty = cbRoute.IsItemsEmpty();
				if (isEmpty)
				{
					await ReadRoute(filename);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Each non-blank line is one route-stop row with fields separated by '@'. Fields 0 to 2
		/// are route id, number and name, 3 to 13 are stop fields, and an optional field 14 is an
		/// integer.
		/// </summary>
		private async Task ReadRouteIdStopNLBList(List<RouteIdStopNLB> result, string filename, Assembly mainPageAssembly)
		{
			await UIHelper.UIAsync(this, async () =>
			{
				string texts = await BusStop.HKTrafficLibs.Rt.Ins.GetEmbeddedFileText(filename);
				if (string.IsNullOrWhiteSpace(texts))
				{
					return;
				}

				List<string> lines = texts.ToListRemoveNoTextLine(true);
				if (CollectionHelper.IsNullOrEmpty(lines))
				{
					return;
				}

				foreach (string line in lines)
				{
					string[] splits = line.Split('@');
					if (CollectionHelper.IsNullOrEmpty(splits))
					{
						continue;
					}

					// Rows with fewer than 14 fields are skipped entirely. A row with exactly 14
					// fields is accepted without the optional field.
					if (splits.Length < 14)
					{
						continue;
					}
					StopNLB stop = new StopNLB
					{
						//splits[0] = RouteId
						//splits[1] = RouteNo
						//splits[2] = RouteName
						StopId = RTRunner.Trim(splits[3]), // StopId
						Name_c = RTRunner.Trim(splits[4]), // //"sC": "brilliant garden",
						Name_s = RTRunner.Trim(splits[5]), // //"sS": "brilliant garden",
						Name_e = RTRunner.Trim(splits[6]), // //"sE": "brilliant garden",
						Location_c = RTRunner.Trim(splits[7]), // //"tC": "brilliant garden,
						Location_s = RTRunner.Trim(splits[8]), // //"tS": "brilliant garden,
						Location_e = RTRunner.Trim(splits[9]), // //"tE": "brilliant garden,
						latitude = RTRunner.Trim(splits[10]), // "lat": "22.377970",
						longitude = RTRunner.Trim(splits[11]), // "long": "113.872240",
						fare = RTRunner.Trim(splits[12]), // //"fare": "3.2",
						fareHoliday = RTRunner.Trim(splits[13]), // //"fareHoliday": "3.7"
					};

					// If field 14 is missing or not an integer, someDepartureObserveOnly keeps
					// whatever StopNLB gives it by default.
					string someDepartureObserveOnlyText = splits.Length > 14 ? RTRunner.Trim(splits[14]) : string.Empty;
					if (int.TryParse(someDepartureObserveOnlyText, out int someDepartureObserveOnly))
					{
						stop.someDepartureObserveOnly = someDepartureObserveOnly;
					}

					string routeId = RTRunner.Trim(splits[0]);
					string routeNo = RTRunner.Trim(splits[1]);
					string routeName = RTRunner.Trim(splits[2]);
					result.Add(new RouteIdStopNLB { RouteId = routeId, RouteNo = routeNo, RouteName = routeName, Stop = stop });
				}
			});
		}


		/// <summary>
		/// When true, every read below is followed by a 100 ms Thread.Sleep, which blocks the
		/// calling thread.
		/// </summary>
		private bool UseThreadSleep { get; }
		/// <summary>
		/// Clears the message and label, checks the network, fills BusRecorder's routes for
		/// Direction if empty, and then rebuilds ItemsSource3 and picks a route. The selection
		/// change is what leads on to stop loading.
		/// </summary>
		public async Task ReadRoute(string filename)
		{
			EtaMessage = string.Empty;
			await Bus.SetTextAsync(lbMsg, BusTitleType.Default, BusStop.HKTrafficLibs.Rt.Ins);

			BusLabel.ClearText();

			if (!Bus.IsNetConnectedChecking(BusStop.HKTrafficLibs.Rt.Ins))
			{
				ViewModel.IsRunning = false;
				Bus.SetText(lbMsg, BusTitleType.Key1278, BusStop.HKTrafficLibs.Rt.Ins);
				return;
			}

			if (!ViewModel.IsRunning)
			{
				ViewModel.IsRunning = true;
			}

			Bus.SetText(lbMsg, BusTitleType.Reading, BusStop.HKTrafficLibs.Rt.Ins);

			// BusRecorder's routes are reset with the company and preferences before checking
			// whether any are recorded.
			BusRecorder.ResetRoutes(Company, PrefersBus.Ins);

			Task readRouteTask = null;
			// The file is read only when no routes are recorded for the current Direction.
			// Otherwise the recorded list is reused as is.
			if (BusRecorder.IsNullOrEmptyRoutesNLB(Direction))
			{
				if (UseOfflineData)
				{
					// The file is always read with direction.outbound, whatever the current Direction is.
					readRouteTask = BusReader.ReadRoutesFileNLB(company_id.NLB, direction.outbound, filename, BusRecorder.GetRoutesNLB(Direction));
				}
				else
				{
					// Without offline data, nothing is read and the picker keeps its previous
					// items.
					ViewModel.IsRunning = false;
					return;
				}
			}

			if (readRouteTask != null)
			{
				await readRouteTask;
				if (UseThreadSleep)
				{
					System.Threading.Thread.Sleep(100);
				}
			}

			// Checked again after the read, since the file may have yielded no routes. In that
			// case the method goes straight to the default message.
			bool isEmpty = BusRecorder.IsNullOrEmptyRoutesNLB(Direction);
			if (!isEmpty)
			{
				List<TextTag> items = new List<TextTag>();
				foreach (RouteNLB route in BusRecorder.GetRoutesNLB(Direction))
				{
					// " > " in a route name is collapsed, so "Tung Chung > Tai O" shows as "Tung
					// Chung>Tai O". The item text is RouteNo, Colon and that name, and the
					// RouteNLB object is kept in Tag2.
					string routeNameText = route.RouteName.Replace(" > ", ">");
					TextTag tt = new TextTag
					{
						Text = RTRunner.Trim(route.RouteNo) + BusConstants.Colon.ToString() + RTRunner.Trim(routeNameText),
						Tag2 = route,
					};
					items.Add(tt);
				}
				// A new list keeps the picker's index, and picking that same index again would raise
				// no change to load stops, so the old selection is cleared first.
				ViewModel.SelectedIndex3 = -1;
				ViewModel.ItemsSource3 = items;

				// Normal and Page3_Write restore the usual route choice. Params selects the
				// searched route on the first load only, and after IsParamSearchSelectedRoute is
				// set it behaves like Normal.
				switch (MethodType)
				{
					case MethodTypeSearchFlags.Normal:
					case MethodTypeSearchFlags.Page3_Write:
						NormalSelectRoute(cbRoute, Direction);
						break;
					case MethodTypeSearchFlags.Params:
						if (!IsParamSearchSelectedRoute)
						{
							if (ParamSearch != null)
							{
								SearchResultType tr = ParamSearch.TypeResult.ToTypeResult(BusStop.HKTrafficLibs.Rt.Ins.Res);
								switch (tr)
								{
									case SearchResultType.Route:
									case SearchResultType.StartingPoint:
									case SearchResultType.EndPoint:
									// A stop row's type text is blank and reads as All; it carries
									// its route as route rows do.
									case SearchResultType.All:
										string fullRoute = ParamSearch.MakeFullRoute();
										SelectRouteFromString(fullRoute, cbRoute);
										break;
								}
							}
							IsParamSearchSelectedRoute = true;
						}
						else
						{
							NormalSelectRoute(cbRoute, Direction);
						}
						break;
				}

				if (items.Count <= 0)
				{
					ViewModel.IsRunning = false;
					Bus.SetText(lbMsg, BusTitleType.Key1280, BusStop.HKTrafficLibs.Rt.Ins);
					return;
				}
				else
				{
					if (ViewModel.ItemsSource3 != null)
					{
						// If no branch selected a route, the first one is chosen so that a stop
						// read follows.
						if (ViewModel.SelectedIndex3 < 0)
						{
							ViewModel.SelectedIndex3 = 0;
						}
					}
				}
			}

			Bus.SetText(lbMsg, BusTitleType.Default, BusStop.HKTrafficLibs.Rt.Ins);
			ViewModel.IsRunning = false;
		}

		/// <summary>
		/// Walks every route in the picker on the main thread, reading each route's stops online in
		/// turn. The method returns before those reads finish, and IsRunning stays set until the
		/// loop ends.
		/// </summary>
		public void ReadAllStops()
		{
			UIHelper.UIMainThread(async () =>
			{
				IList<TextTag> items3 = ViewModel.ItemsSource3;
				if (items3 != null)
				{
					ViewModel.IsRunning = true;
					foreach (TextTag tt in items3)
					{
						RouteNLB route = tt.Tag2 as RouteNLB;
						if (route != null)
						{
							List<TextTag> items = new List<TextTag>();

							await ReadStopItems(route, items);
							if (UseThreadSleep)
							{
								System.Threading.Thread.Sleep(100);
							}

							if (!CollectionHelper.IsNullOrEmpty(items)) { }
							else
							{
								continue;
							}
						}
					}
					ViewModel.IsRunning = false;
				}
			});
		}

		/// <summary>
		/// Reads one route's stops online for the current Company, Direction and UI culture. Each
		/// stop is appended to the caller's list, numbered from 1.
		/// </summary>
		private async Task ReadStopItems(RouteNLB nlb, List<TextTag> items)
		{
			Bus.SetText(lbMsg, BusTitleType.Reading, BusStop.HKTrafficLibs.Rt.Ins);
			Task<List<StopNLB>> t = BusReader.ReadStopsOnlineNLB(Company, Direction, nlb.RouteId, RTRunner.Ins.UICulture);

			await t;
			if (UseThreadSleep)
			{
				System.Threading.Thread.Sleep(100);
			}

			// A null result shows Key1279 and clears IsRunning, but the caller carries on with an
			// empty list.
			if (t == null || t.Result == null)
			{
				ViewModel.IsRunning = false;
				Bus.SetText(lbMsg, BusTitleType.Key1279, BusStop.HKTrafficLibs.Rt.Ins);
				return;
			}

			if (CollectionHelper.IsNullOrEmpty(t.Result)) { }
			else
			{
				int v = 1;
				foreach (StopNLB rr in t.Result)
				{
					// For example, the third stop named "Ngong Ping" gets the text "3", then
					// Colon, then "Ngong Ping", with the StopNLB kept in Tag2.
					TextTag tt = new TextTag { Text = v.ToString() + BusConstants.Colon + rr.StopName, Tag2 = rr };
					items.Add(tt);
					v++;
				}
			}
		}

		/// <summary>
		/// When sameRouteIndex is true, the current stop list is kept and no online read is made.
		/// Only the records, stop selection and messages are redone.
		/// </summary>
		public async Task ReadStop(bool sameRouteIndex)
		{
			ViewModel.IsRunning = true;

			if (!sameRouteIndex)
			{
				ViewModel.ItemsSource4 = null;
			}

			await UIHelper.UIAsync(this, () =>
			{
				EtaMessage = string.Empty;
				ClearViewTime(false);
			});

			if (!Bus.IsNetConnectedChecking(BusStop.HKTrafficLibs.Rt.Ins))
			{
				ViewModel.IsRunning = false;
				Bus.SetText(lbMsg, BusTitleType.Key1278, BusStop.HKTrafficLibs.Rt.Ins);
				return;
			}

			await Bus.SetTextAsync(lbMsg, BusTitleType.Reading, BusStop.HKTrafficLibs.Rt.Ins);

			// With IsSetRecord, the bus number and full route are recorded only in Normal mode.
			// Without it, they are recorded in every mode.
			if (IsSetRecord)
			{
				if (MethodType == MethodTypeSearchFlags.Normal)
				{
					PrefersBus.Ins.SetBusNumberRecord(Company, cbRoute.GetBusNumber(BusStop.HKTrafficLibs.Rt.Ins));
				}
			}
			else
			{
				PrefersBus.Ins.SetBusNumberRecord(Company, cbRoute.GetBusNumber(BusStop.HKTrafficLibs.Rt.Ins));
			}

			string selectedItemText = cbRoute.GetSelectedItemText(BusStop.HKTrafficLibs.Rt.Ins);
			if (IsSetRecord)
			{
				if (MethodType == MethodTypeSearchFlags.Normal)
				{
					PrefersBus.Ins.SetFullRouteRecord(Company, Direction, selectedItemText);
				}
			}
			else
			{
				PrefersBus.Ins.SetFullRouteRecord(Company, Direction, selectedItemText);
			}

			// The route comes from the picker's selected item, not from the index, so a picker
			// without a TextTag holding a RouteNLB stops here with Key1279.
			TextTag tt = cbRoute.SelectedItem as TextTag;
			if (tt == null)
			{
				ViewModel.IsRunning = false;
				Bus.SetText(lbMsg, BusTitleType.Key1279, BusStop.HKTrafficLibs.Rt.Ins);
				return;
			}
			RouteNLB route = tt.Tag2 as RouteNLB;
			if (route == null)
			{
				ViewModel.IsRunning = false;
				Bus.SetText(lbMsg, BusTitleType.Key1279, BusStop.HKTrafficLibs.Rt.Ins);
				return;
			}

			List<TextTag> items = new List<TextTag>();

			if (!sameRouteIndex)
			{
				await ReadStopItems(route, items);
			}

			if (!sameRouteIndex)
			{
				ViewModel.ItemsSource4 = items;
			}

			switch (MethodType)
			{
				case MethodTypeSearchFlags.Normal:
				case MethodTypeSearchFlags.Page3_Write:
					NormalSelectStop();
					break;
				case MethodTypeSearchFlags.Params:
					// In Params mode, the searched stop is selected once, and only when both its
					// name and id match a listed stop exactly. Later calls fall back to
					// NormalSelectStop.
					if (!IsParamSearchSelectedStop)
					{
						IList<TextTag> stopBarTags = ViewModel.ItemsSource4;
						if (stopBarTags != null)
						{
							string stopName = string.Empty;
							string stopId = string.Empty;
							if (ParamSearch != null)
							{
								stopName = StrUtils.Trim(ParamSearch.StopName);
								stopId = StrUtils.Trim(ParamSearch.StopId);
							}

							if (!string.IsNullOrWhiteSpace(stopName) && !string.IsNullOrWhiteSpace(stopId))
							{
								if (!CollectionHelper.IsNullOrEmpty(stopBarTags))
								{
									int v = 0;
									TextTag ttt = null;
									foreach (TextTag t in stopBarTags)
									{
										if (t != null)
										{
											StopNLB stopNLB = t.Tag2 as StopNLB;
											if (stopNLB != null)
											{
												if (stopNLB.StopName == stopName && stopNLB.StopId == stopId)
												{
													ttt = t;
													break;
												}

												v++;
											}
										}
									}

									if (ttt != null)
									{
										cbStop.SelectedItem = ttt;
									}
								}
							}
						}
						IsParamSearchSelectedStop = true;
					}
					else
					{
						NormalSelectStop();
					}
					break;
			}
			if (ViewModel.ItemsSource4 != null)
			{
				// If nothing is selected, the first stop is chosen.
				if (ViewModel.SelectedIndex4 < 0)
				{
					ViewModel.SelectedIndex4 = 0;
				}
			}

			// An empty stop read ends with the Key1280 message instead of the default title.
			if (items.Count <= 0)
			{
				ViewModel.IsRunning = false;
				Bus.SetText(lbMsg, BusTitleType.Key1280, BusStop.HKTrafficLibs.Rt.Ins);
				return;
			}

			Bus.SetText(lbMsg, BusTitleType.Default, BusStop.HKTrafficLibs.Rt.Ins);
			ViewModel.IsRunning = false;
		}
	}
}
