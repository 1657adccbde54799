/*
 * Singleton holding the locations of the app's bundled data files. On WinUI each location is a
 * backslash folder path under Files\. On other platforms it is a dotted resource-name prefix under
 * BusStop.HKTrafficLibs.Files. Computed properties re-check the platform on each read. For
 * example, Gmb_Route_FullFilename is Files\Gmb\GmbRoute.txt on WinUI and
 * BusStop.HKTrafficLibs.Files.Gmb.GmbRoute.txt elsewhere.
 */
using QLibUI.Utils.UIs;

namespace BusStop.HKTrafficLibs
{
    public class RtConstants
    {

        /// <summary>
        /// Single shared instance; consumers reach the paths through RtConstants.Ins.
        /// </summary>
        internal static RtConstants Ins { get; } = new RtConstants();
        /// <summary>
        /// Root of every other path; the two forms must keep their trailing separator, because the
        /// properties below append to it directly.
        /// </summary>
        public string AllNameSpace => AppHelper.Platforms.WinUI ? @"Files\" : @"BusStop.HKTrafficLibs.Files.";

        internal string Bus_FileNameSpace => AppHelper.Platforms.WinUI ? $@"{AllNameSpace}Bus\" : $"{AllNameSpace}Bus.";

        internal string Gmb_FileNameSpace => AppHelper.Platforms.WinUI ? $@"{AllNameSpace}Gmb\" : $"{AllNameSpace}Gmb.";

        internal string FortuneFerry_File_NameSpace => AppHelper.Platforms.WinUI ? $@"{AllNameSpace}FortuneFerry\" : $"{AllNameSpace}FortuneFerry.";

        internal string SnapshotImages_File_NameSpace => AppHelper.Platforms.WinUI ? $@"{AllNameSpace}SnapshotImages\" : $"{AllNameSpace}SnapshotImages.";

        internal string Evcs_File_NameSpace => AppHelper.Platforms.WinUI ? $@"{AllNameSpace}Evcs\" : $"{AllNameSpace}Evcs.";

        internal string ChuenKeeFerry_File_NameSpace => AppHelper.Platforms.WinUI ? $@"{AllNameSpace}ChuenKeeFerry\" : $"{AllNameSpace}ChuenKeeFerry.";

        /// <summary>
        /// Plain file names set with an initialiser carry no folder prefix; only the computed
        /// properties include one.
        /// </summary>
        internal string ChuenKeeFerry_Filename { get; } = "Time.csv";

        internal string MTR_LRT_FileNameSpace => AppHelper.Platforms.WinUI ? $@"{AllNameSpace}Mtr\" : $"{AllNameSpace}Mtr.";

        internal string MTR_FileName { get; } = "MtrMapData.txt";

        internal string LRT_FileName { get; } = "LrtMapData.txt";

        internal string MTR_BusRoute_FileName { get; } = "MtrBusRoute.txt";

        internal string MTR_BusStop_FileName { get; } = "MtrBusStop.txt";

        /// <summary>
        /// Nests one level deeper, under the Gmb location, using the same separator rule.
        /// </summary>
        internal string Gmb_EditDataLibs_FileNameSpace => AppHelper.Platforms.WinUI ? $@"{Gmb_FileNameSpace}EditData\" : $"{Gmb_FileNameSpace}EditData.";

        /// <summary>
        /// Unlike the NLB JSON names below, this one already includes the Bus location prefix.
        /// </summary>
        internal string NLB_RouteIdStop_Filename => $"{Bus_FileNameSpace}RouteIdStopNLB.txt";

        internal string NLB_AllRouteList_FileName { get; } = "NLB_Routes.json";

        internal string NLB_AllStopList_FileName { get; } = "NLB_Stops.json";

        internal string Gmb_AllRoutesText => $"{Gmb_FileNameSpace}AllRoutesText.txt";

        internal string Gmb_Route_FullFilename => $"{Gmb_FileNameSpace}GmbRoute.txt";

        internal string Gmb_RouteStop_FullFilename => $"{Gmb_FileNameSpace}GmbRouteStop.txt";



        /// <summary>
        /// Example: Files\Gmb\EditData\Views5ItemModify.txt on WinUI.
        /// </summary>
        internal string Gmb_EditDataLibs_FileNameViews5ItemModify => $"{Gmb_EditDataLibs_FileNameSpace}Views5ItemModify.txt";

    }
}
