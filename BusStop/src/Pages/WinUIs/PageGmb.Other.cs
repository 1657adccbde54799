/*
 * Tap handlers for the Gmb page's cascading lists: a district in Views1, a route in Views2 or
 * Views3, or a district-and-route pair from a desktop route row. Most of them return at once while
 * ViewModel.IsRunning is set. Otherwise they set it inside a UI job and empty the lists below the
 * tapped one (Stops, Views4, Views5, ViewStop, ItemsSource6). They then fill the next level from
 * the tapped item's tag. A Views3 tap reaches the last level, loading the route's stops and
 * choosing which list headers show.
 */
namespace BusStop.Pages.WinUIs
{
	using BusStop.HKTrafficLibs;
	using BusStop.LocApps.Models;
	using BusStop.LocAppViews;

	using GuiView.Libs.Kmb;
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
	using QLibUI.Utils.UIs.XamlTools;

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

	public partial class PageGmb : PageNormalBase, IGmbPage
	{
		#region Views_Item_Tapped
		/// <summary>
		/// The sender must be a DistrictBase whose Tag is a GmbDistrictTag. Its English name drives
		/// Views2Proc, and the whole tag drives Views3Proc.
		/// </summary>
		private void Views1_Item_Tapped(object sender, EventArgs e)
		{
			var msg = PN + ".Views1_Item_Tapped 正在執行 ";
			try
			{
				if (ViewModel.IsRunning) return;

				Rt.Ins.UIMainThread(async () =>
				{
					await Task.WhenAny([
						Rt.Ins.UIAsync(this, async () =>
						{
							// Marks the page busy, so further taps on these lists return early
							// until the flag is cleared.
							ViewModel.IsRunning = true;

							#region Clear ListView and Lable data
							Stops.Clear();
							_ = await Views4.DataView.ClearItemsSourceAsync<object>();
							_ = await Views5.DataView.ClearItemsSourceAsync<Stop>();
							ViewStop.Clear();
							ViewModel.ItemsSource6.Clear();
							#endregion

							var districtBase = sender as DistrictBase ?? throw new NullReferenceException();
							var districtTag = districtBase.Tag as GmbDistrictTag ?? throw new NullReferenceException();
							// 異步設置 clear 列表
							await Task.WhenAny([ViewModel.Views2Proc(districtTag.Tag.EngName)]);
							// Runs after Views2Proc has finished and before Views3 is filled.
							await Task.WhenAny([SetViewHeight()]);
							await Task.WhenAny([
								Views3Proc(districtTag.Tag)
							]);
						}),
					]);
				});
			}
			catch
			{
				ViewModel.IsRunning = false;
			}
		}
		/// <summary>
		/// A route tap in Views2 skips the district step, so only Views3Proc runs, with the route
		/// tag's own Tag.
		/// </summary>
		private void Views2_Item_Tapped(object sender, EventArgs e)
		{
			var msg = PN + ".Views2_Item_Tapped 正在執行 ";
			try
			{
				if (ViewModel.IsRunning) return;

				Rt.Ins.UIMainThread(async () =>
				{
					await Task.WhenAny([
						Rt.Ins.UIAsync(this, async () =>
						{
							ViewModel.IsRunning = true;

							#region Clear ListView and Lable data
							Stops.Clear();
							_ = await Views4.DataView.ClearItemsSourceAsync<object>();
							_ = await Views5.DataView.ClearItemsSourceAsync<Stop>();
							ViewStop.Clear();
							ViewModel.ItemsSource6.Clear();
							#endregion

							var routeBase = sender as RouteBase ?? throw new NullReferenceException();
							var routeTag = routeBase.Tag as GmbRouteTag ?? throw new NullReferenceException();
							await Task.WhenAny([
								Views3Proc(routeTag.Tag)
							]);
						}),
					]);
				});
			}
			catch
			{
				ViewModel.IsRunning = false;
			}
		}
		/// <summary>
		/// The tap's Parameter must be a RelableBase array with the district label at index 0 and
		/// the route label at index 1. The Views1 sequence then runs, except that Views3Proc gets
		/// the second label's tag.
		/// </summary>
		private void ViewRouteDesktop_Item_Tapped(object sender, EventArgs e)
		{
			var msg = PN + ".ViewRouteDesktop_Item_Tapped 正在執行 ";
			try
			{
				if (ViewModel.IsRunning) return;

				Rt.Ins.UIMainThread(async () =>
				{
					await Task.WhenAny([
						Rt.Ins.UIAsync(this, async () =>
						{
							ViewModel.IsRunning = true;

							#region Clear ListView and Lable data
							Stops.Clear();
							_ = await Views4.DataView.ClearItemsSourceAsync<object>();
							_ = await Views5.DataView.ClearItemsSourceAsync<Stop>();
							ViewStop.Clear();
							ViewModel.ItemsSource6.Clear();
							#endregion

							// A missing or non-array Parameter throws here, and an array shorter
							// than two throws on the next lines.
							var releable = (e as TappedEventArgs)?.Parameter as RelableBase[] ?? throw new NullReferenceException();
							// The explicit cast throws InvalidCastException for any other tag
							// type. A null Tag passes the cast and is stopped by the null check.
							var districtTag = (GmbDistrictTag)releable[0].Tag ?? throw new NullReferenceException();
							var routeTag = (GmbDistrictTag)releable[1].Tag ?? throw new NullReferenceException();

							// 異步設置 clear 列表
							await Task.WhenAny([ViewModel.Views2Proc(districtTag.Tag.EngName)]);
							await Task.WhenAny([SetViewHeight()]);
							await Task.WhenAny([
								Views3Proc(routeTag.Tag)
							]);
						})
					]);
				});
			}
			catch
			{
				ViewModel.IsRunning = false;
			}
		}
		/// <summary>
		/// A route tap in Views3 reaches the stop level. Views4Proc gets the route's type, routes
		/// and district. The stops found under the route's FileName then go into Stops, and also
		/// into Views5 when UseListViewStop is set.
		/// </summary>
		private void Views3_Item_Tapped(object sender, EventArgs e)
		{
			var msg = PN + ".Views3_Item_Tapped 正在執行 ";
			try
			{
				if (ViewModel.IsRunning) return;

				Rt.Ins.UIMainThread(async () =>
				{
					await Task.WhenAny([
						Rt.Ins.UIAsync(this, async () =>
						{
							ViewModel.IsRunning = true;

							#region Clear ListView and Lable data
							this.Stops.Clear();
							_ = await Views4.DataView.ClearItemsSourceAsync<object>();
							_ = await Views5.DataView.ClearItemsSourceAsync<Stop>();
							ViewStop.Clear();
							ViewModel.ItemsSource6.Clear();
							#endregion

							var routeBase = sender as RouteBase ?? throw new NullReferenceException();
							var routeTag = routeBase.Tag as GmbRouteTag ?? throw new NullReferenceException();
							await Task.WhenAny([ViewModel.Views4Proc(routeTag.Tag.Type, routeTag.Tag.Routes, routeTag.Tag.District)]);

							// Value is used directly, so the lookup must find the route's
							// FileName.
							var result = Rt.Ins.RtRunnerX.SearchGmbBusStopById(routeTag.Tag.FileName);
							foreach (var item in result.Value.Stops)
							{
								// Each stop is added in its own UI job, awaited before the next
								// one, so Stops and Views5 keep the search order.
								await Task.WhenAny([
									Rt.Ins.UIAsync(this, () =>
									{
										Stops.Add(item);
										if (this.UseListViewStop)
											Views5.AddData(item);
									})
								]);
							}

							// The header update and SetViewHeight start together, and WhenAny
							// returns when the first of the two ends.
							await Task.WhenAny([
								Rt.Ins.UIAsync(this, async () =>
								{
									// All three headers are hidden before the checks and shown
									// again after them. Views1 is always shown, while Views2 and
									// Views3 show only when at least one of their rows has items.
									Views1.SpanHeightSet.IsVisible = false;
									Views2.SpanHeightSet.IsVisible = false;
									Views3.SpanHeightSet.IsVisible = false;
									// 只有可視時才放數據，可以節省處理時間。
									var w2 = (from x in Views2.DataView.ItemsSource.ToIEnumerable<RouteRoot>()
											  where x.HasItems
											  select x).Any();
									var w3 = (from x in Views3.DataView.ItemsSource.ToIEnumerable<RouteDesktop>()
											  where x.HasItems
											  select x).Any();
									Views1.SpanHeightSet.IsVisible = true;
									Views2.SpanHeightSet.IsVisible = w2;
									Views3.SpanHeightSet.IsVisible = w3;
								}),
								SetViewHeight()
							]);
						})
					]);
				});
			}
			catch
			{
				ViewModel.IsRunning = false;
			}
		}
		private void Views3_Item_Tapped1027(object sender, EventArgs e)
		{
			var msg = PN + ".Views3_Item_Tapped 正在執行 ";
			try
			{
				Rt.Ins.UIMainThread(async () =>
				{
					await Task.WhenAny([
						Rt.Ins.UIAsync(this, async () =>
						{
							await Task.CompletedTask;
						})
					]);
				});
			}
			catch
			{
				ViewModel.IsRunning = false;
			}
		}
		private void Views4_Item_Tapped(object sender, EventArgs e)
		{
			var msg = PN + ".Views4_Item_Tapped 正在執行 ";
			try
			{
				if (ViewModel.IsRunning) return;

				// Stops is emptied on the calling thread, before either UI job is queued.
				Stops.Clear();
				Rt.Ins.UIMainThread(async () =>
				{
					await Task.WhenAny([
						Rt.Ins.UIAsync(this, async () =>
						{
							await Task.CompletedTask;
						})
					]);
				});
				Rt.Ins.UIMainThread(async () =>
				{
					await Task.WhenAny([
						Rt.Ins.UIAsync(this, async () =>
						{
							await Task.CompletedTask;
						})
					]);
				});
			}
			catch
			{
				ViewModel.IsRunning = false;
			}
		}
		#endregion
	}
}
