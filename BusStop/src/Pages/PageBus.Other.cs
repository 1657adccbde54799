/*
 * Handles the bus page's direction and route pickers. The direction handler saves the chosen
 * direction and applies it to the page. The route handler turns the chosen route into a one-stop
 * search list and then loads arrival times. Each guard (no picker, no selection, wrong item type)
 * exits early, and any exception the outer await sees is swallowed.
 */
using BusStop.HKTrafficLibs;
using GuiView.Libs.Models;
using GuiView.Libs.Views;

namespace BusStop.Pages;

public partial class PageBus : ContentPage, HKTrafficFaceLibs.FaceLibs.Faces.ISelectBusTypeParam, HKTrafficFaceLibs.FaceLibs.Faces.ISelectBusTypeParamBase
{
        private async void CbDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Task.WhenAny hands back the UI task once it ends without rethrowing its
                // exception, so a failure inside the lambda does not reach the catch below.
                await Task.WhenAny(
                    QLibUI.Utils.UIs.UIHelper.UIAsync(
                        this,
                        () =>
                        {
							// The stop list is cleared before the guards, so it stays empty when
							// any of them exits early.
							this.RouteStopsForSearch = null;
							var picker = sender as Picker;
							if (picker == null)
							{
								return;
							}
							if (picker.SelectedIndex < 0)
							{
								return;
							}
							var Tag = picker.SelectedItem as ClassLibs.ClassLib.TextItem;
							if (Tag == null)
							{
								return;
							}
							// This is an unboxing cast, so a tag holding anything other than a
							// direction value throws here.
							TrafficDataLibs.BusLibs.direction dir = (TrafficDataLibs.BusLibs.direction)Tag.Tag;
							if (dir == TrafficDataLibs.BusLibs.direction.None)
							{
								return;
							}

							// The direction is saved per company in the bus preferences before it
							// is applied to the page.
							HKTrafficLibs.PrefersBus.Ins.SetDirectionRecord(this.Company, dir);
							Direction = dir;
							this.UseNearbyStopIcon = true;
					}));
            }
            catch
            { }
        }
        private async void CbRoute_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                await Task.WhenAny(
                    QLibUI.Utils.UIs.UIHelper.UIAsync(
                        this,
                        async () =>
                        {
							var picker = sender as Picker;
							if (picker == null)
							{
								this.RouteStopsForSearch = null;
								return;
							}
							if (picker.SelectedIndex < 0)
							{
								this.RouteStopsForSearch = null;
								return;
							}
							var Tag = picker.SelectedItem as ClassLibs.ClassLib.TextTag;
							if (Tag == null)
							{
								this.RouteStopsForSearch = null;
								return;
							}
							var item = Tag.Tag2 as TrafficDataLibs.BusLibs.RouteStopData;
							if (item == null)
							{
								this.RouteStopsForSearch = null;
								return;
							}
							this.RouteStopsForSearch = null;
							// The stop is built for the current Direction in the preferred
							// culture; a null result leaves RouteStopsForSearch null.
							var stop = item.ToStop(this.Direction, HKTrafficLibs.Prefers.Ins.Culture);
							if (stop != null)
							{
								// The one stop is wrapped in a single StopDataAdvance, so the
								// search list has exactly one entry holding one stop.
								List<TrafficDataLibs.BusLibs.StopDataAdvance> items =
									[
										new TrafficDataLibs.BusLibs.StopDataAdvance()
										{
											Stops = [stop]
										}
									];
								this.RouteStopsForSearch = items;
							}

							// Only the station-all-routes search mode picks a stop in cbStop;
							// every other mode goes straight to ReadEta.
							if (MethodType == SRuntime.Runtimes.MethodTypeSearchFlags.StationAllRoute)
							{
								await Task.WhenAny(Rt.GetUIAsync(
									() =>
									{
										// The first stop is picked only on the first pass; the
										// flag then stays true, so later route changes keep the
										// user's chosen stop.
										if (!IsParamSearchSelectedStop)
										{
											cbStop.SelectedIndex = 0;
											IsParamSearchSelectedStop = true;
										}
									}));

								this.UseNearbyStopIcon = true;
								// A stop marked selected in StopsForSearch gets its ETA shown
								// directly; with none selected, the ETAs are read for the whole
								// route.
								var stop2 = this.StopsForSearch?.FirstOrDefault(p => p.IsSelected);
								if (stop2 != null)
								{
									this.ShowStopEta(this.Direction, stop2);
								}
								else
								{
									await this.ReadEta();
								}
							}
							else
							{
								await this.ReadEta();
							}
						}));
            }
            catch
            { }
        }
}
