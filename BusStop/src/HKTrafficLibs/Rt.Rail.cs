using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using IxraTec.ForAllLibs;

namespace BusStop.HKTrafficLibs
{
    /// <summary>
    /// Members the green minibus, MTR and Light Rail pages call on the runtime.
    /// </summary>
    public partial class Rt
    {
        /// <summary>
        /// Opens the search page, whose results lead to the page of each source (MTR, LRT, GMB ...).
        /// </summary>
        internal void PushPageSearchResult(Page page, ResMenuTraffices source, IList<TextItem>? items,
            bool disableCache, string? selected, bool isSource)
        {
            PushPageHelper.Ins.PushPage(new Pages.WinUIs.PageSearch(), false);
        }
    }
}
