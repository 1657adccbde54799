/*
 * Turns a tap on the Views2 pager into one page of search results. Each step schedules the next
 * through UIHelper.UIAsync: Views2 handles the tap, AITimer starts, current results are cleared,
 * then the page is built. The page step reads the source list and data type from the Tag of
 * Views2's first text item, filters the list by type, and slices out the tapped page using
 * SplitPageCount. Every path that gives up clears the results and stops AITimer.
 */
using GuiView.Libs.Models;
using GuiView.Libs.Views;

namespace BusStop.Pages.WinUIs;

using ClassLibs.ClassLib;
using EvroLio.Utils;
using EvroLio.Utils.Classes;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using IxraTec.ForAllLibs;

public partial class PageSearch : ContentPage
{

    /// <summary>
    /// Payload kept in a pager text item's Tag: the full result list and the data type used to
    /// filter it when a page is chosen.
    /// </summary>
    private class Views2ItemTag
    {
        internal SearchDataTypeFlags Type { get; set; }
        internal IList<SearchAllDataItem> Src { get; set; }
    }

    private async void Views2_Tapped(object sender, TappedEventArgs e)
    {
        // The steps call each other only through UIHelper.UIAsync, so they run in a fixed order:
        // tap handling, timer start, clear, then page build.
        async void onTapped()
        {
            await this.Views2.OnTapped(sender, false, "lbText");
            await Task.WhenAny(UIHelper.UIAsync(onStart));
        }

        async void onStart()
        {
            this.AITimer.IsRunning = true;
            await UIHelper.UIAsync(this, onClear);
        }

        async void onClear()
        {
            this.ClearViewSearchResult();
            await UIHelper.UIAsync(this, onPage);
        }

        async void onPage()
        {
            var text = string.Empty;
            var srcList = (List<SearchAllDataItem>)null;
            var okTag = (Views2ItemTag)null;
            // The loop body runs once, and break gives every failed check a single exit after the
            // results are cleared and AITimer is stopped.
            do
            {
                if (this.Views2.IsEmpty == true)
                {
                    this.ClearViewSearchResult();
                    this.AITimer.IsRunning = false;
                    break;
                }
                var all = this.Views2.GetTextItems();
                if (CollectionHelper.IsNullOrEmpty(all) == true)
                {
                    this.ClearViewSearchResult();
                    this.AITimer.IsRunning = false;
                    break;
                }
                var tapItem = RtsControl.GetTappedSenderTextItem(sender);
                if (tapItem == null)
                {
                    this.ClearViewSearchResult();
                    this.AITimer.IsRunning = false;
                    break;
                }
                // Interpolation turns a null Text into an empty string, which then fails the
                // numeric check instead of throwing.
                text = $"{string.Empty}{tapItem.Text}".Trim();
                if (text.IsNumeric() == false)
                {
                    this.ClearViewSearchResult();
                    this.AITimer.IsRunning = false;
                    break;
                }
                // Only the first item's Tag is read, whichever item was tapped.
                var okData = all[0].Tag;
                okTag = okData as Views2ItemTag;
                if (okTag == null)
                {
                    this.ClearViewSearchResult();
                    this.AITimer.IsRunning = false;
                    break;
                }
                if (CollectionHelper.IsNullOrEmpty(okTag.Src) == true)
                {
                    this.ClearViewSearchResult();
                    this.AITimer.IsRunning = false;
                    break;
                }
                srcList = this.GetListFromSearchDataType(okTag.Src, okTag.Type);
                if (CollectionHelper.IsNullOrEmpty(srcList) == true)
                {
                    this.ClearViewSearchResult();
                    this.AITimer.IsRunning = false;
                    break;
                }
                this.Views2.TitleText = $"{this.NumberOfPagesString}: {text}";
                await UIHelper.UIAsync(this, async () =>
                {
                    var no = text.ToInt32();
                    var s = new PageCountSpliter();
                    s.CountSplit(this.SplitPageCount, srcList.Count, no);
                    var okList = new List<SearchAllDataItem>();
                    // Keeps indices from StartIndex up to but not including MaxIndex, capped by
                    // the list size; for example, StartIndex 20, MaxIndex 30 and 25 entries give
                    // entries 20 to 24.
                    for (var i = s.StartIndex; i < srcList.Count; i++)
                    {
                        if (i < s.MaxIndex)
                        {
                            okList.Add(srcList[i]);
                        }
                    }
                    if (CollectionHelper.IsNullOrEmpty(okList) == true)
                    {
                        this.ClearViewSearchResult();
                        this.AITimer.IsRunning = false;
                        return;
                    }

                    async void task2()
                    {
                        await this.SetResultItemsSource2(okTag.Type, okList);
                        await UIHelper.UIAsync(this, () =>
                        {
                            // AITimer stops only after the new items source has been set.
                            this.AITimer.IsRunning = false;
                        });
                    }

                    await UIHelper.UIAsync(this, task2);
                });
            }
            while (false);
        }

        await UIHelper.UIAsync(this, onTapped);
    }

}
