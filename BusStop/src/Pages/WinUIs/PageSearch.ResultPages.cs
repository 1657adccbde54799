/*
 * Handles search results on the search page: it decides whether results of one data type are
 * listed directly or split into numbered pages, runs a nearby-stop search, handles the back button
 * and opens a detail page for a tapped result. Work that touches controls is marshalled onto the
 * UI thread through UIHelper.UIAsync. AITimer.IsRunning acts as a busy flag: result building
 * clears it on each return path, and opening a detail page sets it first and returns early if it
 * is already set.
 */
using BusStop.HKTrafficLibs;
using BusStop.Pages;
using ClassLibs.ClassLib;
using GuiView.Libs.Models;
using HKTrafficFaceLibs.FaceLibs;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using EvroLio.Utils.Classes;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using IxraTec.ForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using Rt = BusStop.HKTrafficLibs.Rt;

namespace BusStop.Pages.WinUIs;

//PageSearch.xaml.cs
public partial class PageSearch : ContentPage
{
    /// <summary>
    /// The work runs on a thread-pool task, so the method returns at once, before the view changes.
    /// </summary>
    public void MakePagesResultsAsync(SearchDataTypeFlags type, List<SearchAllDataItem> src)
    {
        Task.Run(async () =>
        {
            int totalCount = 0;
            List<TextItem> pagesItems = null;

            // Paging is only considered when the whole list is longer than SplitPageCount;
            // otherwise totalCount stays 0 and the UI step lists the results directly.
            if (src.Count > SplitPageCount)
            {
                if (src.Count <= 0)
                {
                    ClearViewSearchResult();
                    Views2.ClearAndHide();
                    AITimer.IsRunning = false;
                    return;
                }

                // Only items of the requested type are counted, so totalCount can be lower than
                // src.Count.
                foreach (var t in src)
                {
                    if (t.SearchDataType == type)
                    {
                        totalCount++;
                    }
                }

                var pageSpliter = new PageCountSpliter();

                // A negative result from CountMod stops paging: the results and the pages view are
                // cleared and the busy flag is reset.
                var x = pageSpliter.CountMod(SplitPageCount, totalCount);
                if (x < 0)
                {
                    ClearViewSearchResult();
                    Views2.ClearAndHide();
                    AITimer.IsRunning = false;
                    return;
                }

                // Only the page 1 entry carries the tag with the type and the full, unfiltered
                // source list; later entries hold just their page number.
                Views2ItemTag tag = new Views2ItemTag()
                {
                    Type = type,
                    Src = src,
                };

                pagesItems = new List<TextItem>()
                {
                    new()
                    {
                        Text = 1.ToString(),
                        Tag = tag,
                    }
                };

                // Pages 2 to SplitedCount are added from the splitter's count; if that count is 1
                // or less, only page 1 is listed.
                for (int i = 2; i <= pageSpliter.SplitedCount; ++i)
                {
                    pagesItems.Add(new()
                    {
                        Text = i.ToString(),
                    });
                }


            }

            await UIHelper.UIAsync(async () =>
            {
                // The test uses the per-type count, not src.Count: a long src with few items of
                // this type fails it and is listed directly, and the page list built above goes
                // unused.
                if (totalCount > SplitPageCount)
                {
                    Views2.TitleText = NumberOfPagesString;
                    // Awaiting WhenAny over a single task waits for that task to finish but does
                    // not rethrow its exception, so the flag on the next line is still cleared if
                    // MakeView2 faults.
                    await Task.WhenAny(MakeView2(pagesItems));
                    AITimer.IsRunning = false;
                }
                else
                {
                    AddItemsToViewsResult(type, src, GetSliderValue());
                    AITimer.IsRunning = false;
                }
            }).ConfigureAwait(SearchAll.ConfigAwait);

        });
    }

    public async void SearchNearbyStop(Station nearbyStop)
    {
        await Task.WhenAny(UIHelper.UIAsync(this, async () =>
        {
            // The page keeps a new Station built from the argument, not the argument itself.
            NearbyStop = new Station(nearbyStop);
            SearchType = SearchPageType.NearbyStop;

            // All eight operator filters are checked before the search runs, so the nearby-stop
            // search covers every type.
            chkMTR.IsChecked = true;
            chkLRT.IsChecked = true;
            chkKMB.IsChecked = true;
            chkLWB.IsChecked = true;
            chkCTB.IsChecked = true;
            chkNWFB.IsChecked = true;
            chkNLB.IsChecked = true;
            chkGmb.IsChecked = true;

            await PressButtonSearch();
        }));
    }

    public async void ButtonBack_Clicked(object sender, EventArgs e)
    {
        if (sender is ImageButton button)
        {
            await Task.WhenAny(UIHelper.ImageButtonAnimation(button, 100));
        }

        await Task.WhenAny(UIHelper.UIAsync(this, async () =>
        {
            // Rt.Ins.IsBackPressUsePopPage chooses between popping this page through Rt and the
            // page's own back-button handling.
            if (Rt.Ins.IsBackPressUsePopPage)
            {
                await Rt.Ins.PopPageAsync(this);
            }
            else
            {
                this.OnBackButtonPressed();
            }
        }));
    }

    public async void PushSearchItemPage(CollectionView ctrl, SearchAllDataItem searchItem)
    {
        await Task.WhenAny(UIHelper.UIAsync(this, () =>
        {
            // A tap that arrives while the busy flag is set is ignored, and the selection is left
            // as it is.
            if (AITimer.IsRunning)
            {
                return;
            }

            AITimer.IsRunning = true;

            switch (searchItem.SearchDataType)
            {
                // KMB, LWB and CTB share PageBus, and the company id comes from ToBusCompanyId
                // with Rt.Ins.Res.
                case SearchDataTypeFlags.KMB:
                case SearchDataTypeFlags.LWB:
                case SearchDataTypeFlags.CTB:
                    PushPageHelper.Ins.PushPage(new PageBus(searchItem.ToBusCompanyId(Rt.Ins.Res), searchItem), false);
                    break;
                case SearchDataTypeFlags.NLB:
                    PushPageHelper.Ins.PushPage(new PageBusNLB2(searchItem.ToBusCompanyId(Rt.Ins.Res), searchItem), false);
                    break;
                case SearchDataTypeFlags.MTR:
                    PushPageHelper.Ins.PushPage(new PageMTR(searchItem), false);
                    break;
                case SearchDataTypeFlags.LRT:
                    PushPageHelper.Ins.PushPage(new PageLRT(searchItem), false);
                    break;
                case SearchDataTypeFlags.Gmb:
                    // Rt.UseWinUIsPage chooses between the unqualified PageGmb and
                    // BusStop.Pages.PageGmb; a type with no case here opens nothing but still
                    // reaches the lines that clear the selection.
                    if (Rt.UseWinUIsPage)
                    {
                        PushPageHelper.Ins.PushPage(new PageGmb(searchItem), false);
                    }
                    else
                    {
                        PushPageHelper.Ins.PushPage(new BusStop.Pages.PageGmb(searchItem), false);
                    }
                    break;
            }

            // Clearing the selection lets the same row be chosen again, and the busy flag is then
            // released.
            ctrl.SelectedItem = null;
            AITimer.IsRunning = false;
        }));
    }

    private enum SliderValueType
    {
        All = 0,
        Route = 1,
        Stop = 2,
    }

}
