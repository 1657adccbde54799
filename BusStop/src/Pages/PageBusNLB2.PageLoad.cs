/*
 * Sets up a bus route search page for a single operator. Both Init overloads read the UI culture
 * and then call OnPageLoad; the overload without a search item passes null. OnPageLoad binds the
 * page's pickers, time list and search-result picker to the view model, and fills the operator and
 * direction pickers. It then chooses the operator and starting direction, either from a passed
 * search item or from the given company and a saved preference, and reads the route list file. The
 * back button plays a short animation and then pops the page or runs default back handling,
 * depending on a runtime flag.
 */
using BusStop.HKTrafficLibs;
using ClassLibs.ClassLib;
using GuiView.Libs.Models;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using Microsoft.Maui.Graphics;
using QLibUI.Utils.UIs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using SRuntime.Runtimes;
using TrafficDataLibs.BusLibs;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.ViewModels;

namespace BusStop.Pages
{
    public partial class PageBusNLB2 : ContentPage, ISelectNLBTypeParam
    {
        /// <summary>
        /// Entry point without a search item, so OnPageLoad receives null and the page starts in
        /// Normal mode.
        /// </summary>
        public virtual async Task Init(company_id cid)
        {
            await UIHelper.UIAsync(this, async delegate
            {
                await UIHelper.UIAsync(this, async delegate
                {
                    STraffic.STrafficLibs.RTRunner.Ins.GetUICulture();
                    await OnPageLoad(cid, null);
                });
            });
        }
        /// <summary>
        /// Entry point used when a search item is passed in; a non-null item puts the page into
        /// Params mode.
        /// </summary>
        public virtual async Task Init(company_id cid, SearchAllDataItem searchItem)
        {
            await UIHelper.UIAsync(this, async delegate
            {
                await UIHelper.UIAsync(this, async delegate
                {
                    STraffic.STrafficLibs.RTRunner.Ins.GetUICulture();
                    await OnPageLoad(cid, searchItem);
                });
            });
        }

        /// <summary>
        /// Builds the whole page state in order: context, mode, company, bindings, picker contents,
        /// initial direction, events, and finally route loading. All of it runs inside one
        /// UIHelper.UIAsync call.
        /// </summary>
        public async Task OnPageLoad(company_id cid, SearchAllDataItem? searchItem)
        {
            await UIHelper.UIAsync(this, async delegate
            {
                // The bindings below name view model properties without a source, so they resolve
                // against this context.
                BindingContext = ViewModel;

                // The search item is kept in ParamSearch, and its presence alone decides
                // MethodType.
                ParamSearch = searchItem;
                if (ParamSearch != null)
                {
                    MethodType = MethodTypeSearchFlags.Params;
                }
                else
                {
                    MethodType = MethodTypeSearchFlags.Normal;
                }
                // Company holds cid only until the switch below, which may replace it with the
                // search item's company.
                Company = cid;

                SetPickerWidth(false, cbRoute);
                SetPickerWidth(false, cbStop);

                ViewCellHeight = OneListViewItemHeight;
                Bus.Init(this, lbMsg);

                btnSearch.Command = Button_Search_Command;
                ViewModel.IsRunning = true;

                company_id tcid;

                // In Params mode with an item, the company comes from ParamSearch.ToBusCompanyId.
                // In every other case it stays cid.
                switch (MethodType)
                {
                    case MethodTypeSearchFlags.Params:
                        {
                            if (ParamSearch != null)
                            {

                                tcid = ParamSearch.ToBusCompanyId(Rt.Ins.Res);
                            }
                            else
                            {
                                tcid = cid;
                            }
                            break;
                        }
                    default:
                        {
                            tcid = cid;
                            break;
                        }
                }
                Company = tcid;

                cbSearchResult.TitleColor = RTRes.GetResColor(ResText.Maui_Picker_NoItemsTextColor);
                TitleViewLabel.Text = Res.Get(company_id.q_routeeta);
                Bus.SetToolItemSearchText(gdSearch, tbiSearch);
                Bus.SetBusLabel_ToolbarItemText(TbiBusLabel, BusLabel, PrefersBus.Ins.IsShowOrHideBusLabelNLB);

                // Each picker N is two-way bound to ItemsSourceN and SelectedIndexN. Setting those
                // view model properties is how the code below fills and selects the pickers.
                AITimer.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(ViewModel.IsRunning), BindingMode.TwoWay));
                cbCompany.SetBinding(Picker.ItemsSourceProperty, new Binding(nameof(BusViewModel.ItemsSource1), BindingMode.TwoWay));
                cbCompany.SetBinding(Picker.SelectedIndexProperty, new Binding(nameof(BusViewModel.SelectedIndex1), BindingMode.TwoWay));
                cbDirection.SetBinding(Picker.ItemsSourceProperty, new Binding(nameof(BusViewModel.ItemsSource2), BindingMode.TwoWay));
                cbDirection.SetBinding(Picker.SelectedIndexProperty, new Binding(nameof(BusViewModel.SelectedIndex2), BindingMode.TwoWay));
                cbRoute.SetBinding(Picker.ItemsSourceProperty, new Binding(nameof(BusViewModel.ItemsSource3), BindingMode.TwoWay));
                cbRoute.SetBinding(Picker.SelectedIndexProperty, new Binding(nameof(BusViewModel.SelectedIndex3), BindingMode.TwoWay));
                cbStop.SetBinding(Picker.ItemsSourceProperty, new Binding(nameof(BusViewModel.ItemsSource4), BindingMode.TwoWay));
                cbStop.SetBinding(Picker.SelectedIndexProperty, new Binding(nameof(BusViewModel.SelectedIndex4), BindingMode.TwoWay));

                ViewTime.SetBindingItemsSource(nameof(BusViewModel.ItemTimes), BindingMode.TwoWay);
                ViewTime.SetBindingHeaderText(nameof(BusViewModel.Title5), BindingMode.TwoWay);
                ViewTime.InitHideHeaderFooter();
                ViewTime.ResetAllWidthHeightRequest();
                // Every time row is built from a new StackText5Content. It gets the dark
                // background only when that resource is found, and taps go to
                // ViewTime_Item_Tapped.
                ViewTime.DataView.ItemTemplate = new DataTemplate(() =>
                {
                    StackText5Content view = new StackText5Content();
                    var tbgcolor = Rt.Ins.GetResource<Color>("Color_Dark_All_BackgroundColor");
                    if (tbgcolor != null)
                    {
                        view.BackgroundColor = tbgcolor;
                    }
                    return RtsControl.CreateDataTemplate(view, ViewTime_Item_Tapped);
                });

                cbSearchResult.SetBinding(Picker.ItemsSourceProperty, new Binding(nameof(BusViewModel.ItemsSource6), BindingMode.TwoWay));
                cbSearchResult.SetBinding(Picker.SelectedIndexProperty, new Binding(nameof(BusViewModel.SelectedIndex6), BindingMode.TwoWay));
                cbSearchResult.SetBinding(Picker.TitleProperty, new Binding(nameof(BusViewModel.Title6), BindingMode.TwoWay));

                // Both sources are cleared before the new lists are assigned, so the pickers never
                // keep entries from an earlier load.
                if (ViewModel.ItemsSource1 != null)
                {
                    ViewModel.ItemsSource1 = null;
                }
                if (ViewModel.ItemsSource2 != null)
                {
                    ViewModel.ItemsSource2 = null;
                }

                // The operator picker holds one entry, the localized name of the resolved Company,
                // so index 0 selects it.
                List<string> list_company = new List<string>()
                {
                    Res.Get(Company)
                };

                ViewModel.ItemsSource1 = list_company;
                ViewModel.SelectedIndex1 = 0;

                // The order is fixed: index 0 is outbound and index 1 is inbound. The direction
                // switch below depends on this order.
                ObservableCollection<TextItem> list_dir = new ObservableCollection<TextItem>()
                {
                    new TextItem(){
                        Text = Res.Get(BusLang.outbound),
                        Tag = direction.outbound
                    },
                    new TextItem(){
                        Text = Res.Get(BusLang.inbound),
                        Tag = direction.inbound
                    }
                };
                ViewModel.ItemsSource2 = list_dir;

                // The starting direction is chosen here. For a Params item whose direction is
                // inbound, SelectedIndex2 becomes 1 and the picker shows inbound. An item with any
                // other direction value, and Normal mode, fall back to the saved
                // PrefersBus.Ins.BusDirectionNLB index.
                switch (MethodType)
                {
                    case MethodTypeSearchFlags.Params:
                        {
                            //當執行 查詢路線 後回來
                            if (ParamSearch != null)
                            {
                                var dir = ParamSearch.ToDir(Rt.Ins.Res);
                                switch (dir)
                                {
                                    case direction.outbound:
                                        {
                                            ViewModel.SelectedIndex2 = 0;
                                            break;
                                        }
                                    case direction.inbound:
                                        {
                                            ViewModel.SelectedIndex2 = 1;
                                            break;
                                        }
                                    default:
                                        {
                                            ViewModel.SelectedIndex2 = PrefersBus.Ins.BusDirectionNLB;
                                            break;
                                        }
                                }
                            }
                            else
                            {
                                ViewModel.SelectedIndex2 = PrefersBus.Ins.BusDirectionNLB;
                            }
                            break;
                        }
                    default:
                        {
                            ViewModel.SelectedIndex2 = PrefersBus.Ins.BusDirectionNLB;
                            break;
                        }
                }

                // Direction is read back from cbDirection after the index has been set, so it
                // reflects the selection made just above.
                Direction = IxraTec.ForAllLibs.BusForAllLibs.ControllerStatic.GetDirection(cbDirection);
                SwAdvanceSearch.IsToggled = Prefers.Ins.IsAdvanceSearch;

                // Events are attached only after the pickers have their initial sources and
                // selections.
                SetEvents(true);
                // The busy flag is cleared before the route file is read.
                ViewModel.IsRunning = false;
                // Route loading starts from the operator's route list file only after the rest of
                // the page is set up.
                await ReadRoute(RtConstants.Ins.NLB_AllRouteList_FileName);
            });
        }

        /// <summary>
        /// Back handler for an image button. A sender that is not an ImageButton skips the
        /// animation but still navigates back.
        /// </summary>
        async void ClickBack_Clicked(object? sender, EventArgs e)
        {
            await UIHelper.UIAsync(this, async delegate
            {
                await UIHelper.UIAsync(this, async delegate
                {
                    var ib = sender as ImageButton;
                    if (ib != null)
                    {
                        // The 100 ms animation is awaited, so navigation starts only after it
                        // finishes.
                        await UIHelper.ImageButtonAnimation(ib, 100);
                    }
                    await UIHelper.UIAsync(this, async delegate
                    {
                        // The runtime flag decides whether this page is popped through Rt or the
                        // page's default back handling runs.
                        if (Rt.Ins.IsBackPressUsePopPage)
                        {
                            await Rt.Ins.PopPageAsync(this);
                        }
                        else
                        {
                            OnBackButtonPressed();
                        }
                    });
                });
            });
        }
    }
}
