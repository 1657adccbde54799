/*
 * Holds the bus-side settings as properties that read and write through the inherited Get and Set,
 * each with a string key and a default. There is one key per company for the route number, stop
 * name and direction, and one per company and direction for the whole-route and whole-stop
 * records, plus a few shared flags. The proxy methods take a company_id, and for the whole-route
 * and whole-stop records also a direction, and route to the matching property. The whole-route and
 * whole-stop properties are private, so those methods are the only way to reach them. Companies
 * other than CTB, KMB, LWB and NLB read as string.Empty, -1 or false and are ignored on write.
 * UwpNet answers both of its network queries from a single availability check.
 */
using System;
using IFaceDefines = DefineLibs.IFaceDefines;
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils.Webs;
using QLibUI.Utils.XFs;
using TrafficDataLibs.BusLibs;

namespace BusStop.HKTrafficLibs
{
    /// <summary>
    /// Every getter below passes a default to Get: string.Empty for text records, 0 for direction,
    /// and a literal true or false for the flags. NWFB properties are marked Obsolete with error
    /// set, so code that references them does not compile. Their key constants are either unmarked
    /// or carry warning-only Obsolete marks.
    /// </summary>
    public class PrefersBus : PrefersBase, IPrefersBus
    {
        /// <summary>
        /// Obsolete with error true makes any reference from non-obsolete code a compile error. The
        /// only assignment shown is inside the equally obsolete IsUseCoordinateSearch getter.
        /// </summary>
        [Obsolete("not used", true)]
        public bool IsConfig_UseCoordinateSearch { get; set; } = true;

        [Obsolete("not used", true)]
        public bool IsConfigDeleteSearchResult { get; set; }

        /// <summary>
        /// The single shared instance, built once when the type initialises. The constructor stays
        /// public, so callers can still create separate instances.
        /// </summary>
        public static PrefersBus Ins { get; } = new PrefersBus();

        /// <summary>
        /// Reads four settings into locals that are never used afterwards. The only effect is
        /// whatever Get does when those keys are read, and nothing is written back.
        /// </summary>
        public void Init()
        {
            // 暫存一下數值
            var wait_IsShowOrHideRouteDataLabel = IsShowOrHideRouteDataLabel;
            var wait_IsAutoSelectTheRecordedRoute = IsAutoSelectTheRecordedRoute;
            var wait_IsAutoSelectTheRecordedStop = IsAutoSelectTheRecordedStop;
            var wait_BusNumberCTB = BusNumberCTB;
        }

        [Obsolete("not used", true)]
        public bool IsUseCoordinateSearch
        {
            // Reading the setting also assigns the result to IsConfig_UseCoordinateSearch, so
            // every read refreshes that property. True is returned as the default when Get has no
            // stored value to give.
            get => IsConfig_UseCoordinateSearch = Get("Key_UseCoordinateSearch", true);
        }

        #region 建立單號記錄

        /// <summary>
        /// Each key string is handed to Get and Set as the identity of one stored value. Changing
        /// the text points the property at a different stored entry. This group holds the last
        /// route number per company.
        /// </summary>
        private const string key_BusNumberCTB = "Key_BusNumberCTB";

        private const string key_BusNumberNWFB = "Key_BusNumberNWFB";

        private const string key_BusNumberKMB = "Key_BusNumberKMB";

        private const string key_BusNumberLWB = "Key_BusNumberLWB";

        private const string key_BusNumberNLB = "Key_BusNumberNLB";

        [Obsolete("not used", true)]
        public bool SetUseCoordinateSearch
        {
            set
            {
                Set("Key_UseCoordinateSearch", value);
                // Setting writes the value and then reads IsUseCoordinateSearch through the
                // discard. That read copies the value just stored into
                // IsConfig_UseCoordinateSearch.
                _ = IsUseCoordinateSearch;
            }
        }

        /// <summary>
        /// The last route number for CTB, defaulting to string.Empty. It is reached directly as
        /// well as through GetBusNumberRecord and SetBusNumberRecord.
        /// </summary>
        public string BusNumberCTB
        {
            get => Get(key_BusNumberCTB, defaultValue: string.Empty);
            set => Set(key_BusNumberCTB, value);
        }

        /// <summary>
        /// Kept only for its key; any reference is a compile error. The proxy methods have no NWFB
        /// case, so an NWFB company value would fall to their default branch.
        /// </summary>
        [Obsolete("NWFB 不再使用", true)]
        public string BusNumberNWFB
        {
            get => Get(key_BusNumberNWFB, defaultValue: string.Empty);
            set => Set(key_BusNumberNWFB, value);
        }

        public string BusNumberKMB
        {
            get => Get(key_BusNumberKMB, defaultValue: string.Empty);
            set => Set(key_BusNumberKMB, value);
        }

        public string BusNumberLWB
        {
            get => Get(key_BusNumberLWB, defaultValue: string.Empty);
            set => Set(key_BusNumberLWB, value);
        }

        public string BusNumberNLB
        {
            get => Get(key_BusNumberNLB, defaultValue: string.Empty);
            set => Set(key_BusNumberNLB, value);
        }
        #endregion

        #region 建立線路型別整條路線Key的記錄
        /// <summary>
        /// Whole-route records are kept per company and per direction, giving every listed company
        /// an inbound key and an outbound key. The NWFB constants carry warning-only Obsolete
        /// marks.
        /// </summary>
        private const string key_FullRouteInBoundCTB = "Key_FullRouteInBoundCTB";

        [Obsolete("NWFB 不再使用")]
        private const string key_FullRouteInBoundNWFB = "Key_FullRouteInBoundNWFB";

        private const string key_FullRouteInBoundKMB = "Key_FullRouteInBoundKMB";

        private const string key_FullRouteInBoundLWB = "Key_FullRouteInBoundLWB";

        private const string key_FullRouteInBoundNLB = "Key_FullRouteInBoundNLB";

        private const string key_FullRouteOutBoundCTB = "Key_FullRouteOutBoundCTB";

        [Obsolete("NWFB 不再使用")]
        private const string key_FullRouteOutBoundNWFB = "Key_FullRouteOutBoundNWFB";

        private const string key_FullRouteOutBoundKMB = "Key_FullRouteOutBoundKMB";

        private const string key_FullRouteOutBoundLWB = "Key_FullRouteOutBoundLWB";

        private const string key_FullRouteOutBoundNLB = "Key_FullRouteOutBoundNLB";

        /// <summary>
        /// Private, so only SetFullRouteRecord and GetFullRouteRecord reach it. Supporting another
        /// company therefore needs a key pair here and a case in both of those methods.
        /// </summary>
        private string FullRouteInBoundCTB
        {
            get => Get(key_FullRouteInBoundCTB, defaultValue: string.Empty);
            set => Set(key_FullRouteInBoundCTB, value);
        }

        [Obsolete("NWFB 不再使用", true)]
        private string FullRouteInBoundNWFB
        {
            get => Get(key_FullRouteInBoundNWFB, defaultValue: string.Empty);
            set => Set(key_FullRouteInBoundNWFB, value);
        }

        private string FullRouteInBoundKMB
        {
            get => Get(key_FullRouteInBoundKMB, defaultValue: string.Empty);
            set => Set(key_FullRouteInBoundKMB, value);
        }

        private string FullRouteInBoundLWB
        {
            get => Get(key_FullRouteInBoundLWB, defaultValue: string.Empty);
            set => Set(key_FullRouteInBoundLWB, value);
        }

        private string FullRouteInBoundNLB
        {
            get => Get(key_FullRouteInBoundNLB,
                defaultValue: string.Empty);
            set => Set(key_FullRouteInBoundNLB, value);
        }

        private string FullRouteOutBoundCTB
        {
            get => Get(key_FullRouteOutBoundCTB, defaultValue: string.Empty);
            set => Set(key_FullRouteOutBoundCTB, value);
        }

        [Obsolete("NWFB 不再使用", true)]
        private string FullRouteOutBoundNWFB
        {
            get => Get(key_FullRouteOutBoundNWFB, defaultValue: string.Empty);
            set => Set(key_FullRouteOutBoundNWFB, value);
        }

        private string FullRouteOutBoundKMB
        {
            get => Get(key_FullRouteOutBoundKMB, defaultValue: string.Empty);
            set => Set(key_FullRouteOutBoundKMB, value);
        }

        private string FullRouteOutBoundLWB
        {
            get => Get(key_FullRouteOutBoundLWB, defaultValue: string.Empty);
            set => Set(key_FullRouteOutBoundLWB, value);
        }

        private string FullRouteOutBoundNLB
        {
            get => Get(key_FullRouteOutBoundNLB,
                defaultValue: string.Empty);
            set => Set(key_FullRouteOutBoundNLB, value);
        }
        #endregion

        #region 建立站牌型別整條路線Key的記錄
        /// <summary>
        /// Whole-stop records use the same company-by-direction layout as the whole-route keys
        /// above, with separate inbound and outbound keys.
        /// </summary>
        private const string key_FullStopInBoundCTB = "Key_FullStopInBoundCTB";

        [Obsolete("NWFB 不再使用")]
        private const string key_FullStopInBoundNWFB = "Key_FullStopInBoundNWFB";

        private const string key_FullStopInBoundKMB = "Key_FullStopInBoundKMB";

        private const string key_FullStopInBoundLWB = "Key_FullStopInBoundLWB";

        private const string key_FullStopInBoundNLB = "Key_FullStopInBoundNLB";

        private const string key_FullStopOutBoundCTB = "Key_FullStopOutBoundCTB";

        [Obsolete("NWFB 不再使用")]
        private const string key_FullStopOutBoundNWFB = "Key_FullStopOutBoundNWFB";

        private const string key_FullStopOutBoundKMB = "Key_FullStopOutBoundKMB";

        private const string key_FullStopOutBoundLWB = "Key_FullStopOutBoundLWB";

        private const string key_FullStopOutBoundNLB = "Key_FullStopOutBoundNLB";

        /// <summary>
        /// Same private pattern as the route records. Only SetFullStopRecord and GetFullStopRecord
        /// read or write it.
        /// </summary>
        private string FullStopInBoundCTB
        {
            get => Get(key_FullStopInBoundCTB, defaultValue: string.Empty);
            set => Set(key_FullStopInBoundCTB, value);
        }

        [Obsolete("NWFB 不再使用", true)]
        private string FullStopInBoundNWFB
        {
            get => Get(key_FullStopInBoundNWFB, defaultValue: string.Empty);
            set => Set(key_FullStopInBoundNWFB, value);
        }

        private string FullStopInBoundKMB
        {
            get => Get(key_FullStopInBoundKMB, defaultValue: string.Empty);
            set => Set(key_FullStopInBoundKMB, value);
        }

        private string FullStopInBoundLWB
        {
            get => Get(key_FullStopInBoundLWB, defaultValue: string.Empty);
            set => Set(key_FullStopInBoundLWB, value);
        }

        private string FullStopInBoundNLB
        {
            get => Get(key_FullStopInBoundNLB,
                defaultValue: string.Empty);
            set => Set(key_FullStopInBoundNLB, value);
        }

        private string FullStopOutBoundCTB
        {
            get => Get(key_FullStopOutBoundCTB, defaultValue: string.Empty);
            set => Set(key_FullStopOutBoundCTB, value);
        }

        [Obsolete("NWFB 不再使用", true)]
        private string FullStopOutBoundNWFB
        {
            get => Get(key_FullStopOutBoundNWFB, defaultValue: string.Empty);
            set => Set(key_FullStopOutBoundNWFB, value);
        }

        private string FullStopOutBoundKMB
        {
            get => Get(key_FullStopOutBoundKMB, defaultValue: string.Empty);
            set => Set(key_FullStopOutBoundKMB, value);
        }

        private string FullStopOutBoundLWB
        {
            get => Get(key_FullStopOutBoundLWB, defaultValue: string.Empty);
            set => Set(key_FullStopOutBoundLWB, value);
        }

        private string FullStopOutBoundNLB
        {
            get => Get(key_FullStopOutBoundNLB,
                defaultValue: string.Empty);
            set => Set(key_FullStopOutBoundNLB, value);
        }
        #endregion

        #region 建立站牌關鍵字記錄
        /// <summary>
        /// Stop-name keys, one per company. As with the route-number keys, the NWFB constant has no
        /// Obsolete mark, while its property does.
        /// </summary>
        private const string key_BusStopCTB = "Key_BusStopCTB";

        private const string key_BusStopNWFB = "Key_BusStopNWFB";

        private const string key_BusStopKMB = "Key_BusStopKMB";

        private const string key_BusStopLWB = "Key_BusStopLWB";

        private const string key_BusStopNLB = "Key_BusStopNLB";

        /// <summary>
        /// SetBusStopRecord only writes here with a non-blank name. A direct set stores whatever it
        /// receives, including an empty string.
        /// </summary>
        public string BusStopCTB
        {
            get => Get(key_BusStopCTB, defaultValue: string.Empty);
            set => Set(key_BusStopCTB, value);
        }

        [Obsolete("NWFB 不再使用", true)]
        public string BusStopNWFB
        {
            get => Get(key_BusStopNWFB, defaultValue: string.Empty);
            set => Set(key_BusStopNWFB, value);
        }

        public string BusStopKMB
        {
            get => Get(key_BusStopKMB, defaultValue: string.Empty);
            set => Set(key_BusStopKMB, value);
        }

        public string BusStopLWB
        {
            get => Get(key_BusStopLWB, defaultValue: string.Empty);
            set => Set(key_BusStopLWB, value);
        }

        public string BusStopNLB
        {
            get => Get(key_BusStopNLB, defaultValue: string.Empty);
            set => Set(key_BusStopNLB, value);
        }
        #endregion

        #region 建立方向記錄
        private const string key_BusDirectionCTB = "Key_BusDirectionCTB";

        private const string key_BusDirectionNWFB = "Key_BusDirectionNWFB";

        private const string key_BusDirectionKMB = "Key_BusDirectionKMB";

        private const string key_BusDirectionLWB = "Key_BusDirectionLWB";

        private const string key_BusDirectionNLB = "Key_BusDirectionNLB";

        /// <summary>
        /// Stored as a plain int with a default of 0. ConvertDirectionRecord reads 0 as inbound, so
        /// a company with nothing stored comes back as inbound.
        /// </summary>
        public int BusDirectionCTB
        {
            get => Get(key_BusDirectionCTB, 0);
            set => Set(key_BusDirectionCTB, value);
        }

        [Obsolete("NWFB 不再使用", true)]
        public int BusDirectionNWFB
        {
            get => Get(key_BusDirectionNWFB, 0);
            set => Set(key_BusDirectionNWFB, value);
        }

        public int BusDirectionKMB
        {
            get => Get(key_BusDirectionKMB, 0);
            set => Set(key_BusDirectionKMB, value);
        }

        public int BusDirectionLWB
        {
            get => Get(key_BusDirectionLWB, 0);
            set => Set(key_BusDirectionLWB, value);
        }

        public int BusDirectionNLB
        {
            get => Get(key_BusDirectionNLB, 0);
            set => Set(key_BusDirectionNLB, value);
        }
        #endregion

        #region 建立 自動選擇記錄 記錄
        /// <summary>
        /// Both auto-select flags default to true, so they stay on until something sets them to
        /// false.
        /// </summary>
        private const string key_IsAutoSelectTheRecordedRoute = "Key_AutoSelectTheRecordedRoute";

        private const string key_IsAutoSelectTheRecordedStop = "Key_AutoSelectTheRecordedStop";

        public bool IsAutoSelectTheRecordedRoute
        {
            get => Get(key_IsAutoSelectTheRecordedRoute, true);
            set => Set(key_IsAutoSelectTheRecordedRoute, value);
        }

        public bool IsAutoSelectTheRecordedStop
        {
            get => Get(key_IsAutoSelectTheRecordedStop, true);
            set => Set(key_IsAutoSelectTheRecordedStop, value);
        }
        #endregion

        #region 單號記錄 Proxy Methods
        /// <summary>
        /// Returns the route number for the four listed companies. Any other company_id value gets
        /// string.Empty, the same value as an empty default record, so callers cannot tell an
        /// unlisted company from an unset one.
        /// </summary>
        public string GetBusNumberRecord(company_id cid)
        {
            switch (cid)
            {
                case company_id.CTB:
                    return BusNumberCTB;
                case company_id.KMB:
                    return BusNumberKMB;
                case company_id.LWB:
                    return BusNumberLWB;
                case company_id.NLB:
                    return BusNumberNLB;
            }
            return string.Empty;
        }

        /// <summary>
        /// The number is not filtered: null or empty sNum goes straight to Set and replaces the
        /// stored number. Unlisted companies are ignored.
        /// </summary>
        public void SetBusNumberRecord(company_id cid, string sNum)
        {
            switch (cid)
            {
                case company_id.CTB: BusNumberCTB = sNum; break;
                case company_id.KMB: BusNumberKMB = sNum; break;
                case company_id.LWB: BusNumberLWB = sNum; break;
                case company_id.NLB: BusNumberNLB = sNum; break;
            }
        }
        #endregion

        #region 站牌記錄 Proxy Methods
        public void SetBusStopRecord(company_id cid, string stopName)
        {
            // A null, empty or whitespace name returns before the switch. For example, a name of "
            // " for KMB leaves BusStopKMB holding its previous value.
            if (string.IsNullOrWhiteSpace(stopName)) return;
            switch (cid)
            {
                case company_id.CTB: BusStopCTB = stopName; break;
                case company_id.KMB: BusStopKMB = stopName; break;
                case company_id.LWB: BusStopLWB = stopName; break;
                case company_id.NLB: BusStopNLB = stopName; break;
            }
        }

        /// <summary>
        /// Returns the stored stop name for the four listed companies, and string.Empty for any
        /// other company_id value.
        /// </summary>
        public string GetStopNameRecord(company_id cid)
        {
            switch (cid)
            {
                case company_id.CTB:
                    return BusStopCTB;
                case company_id.KMB:
                    return BusStopKMB;
                case company_id.LWB:
                    return BusStopLWB;
                case company_id.NLB:
                    return BusStopNLB;
            }
            return string.Empty;
        }
        #endregion

        #region 方向記錄 Proxy Methods
        /// <summary>
        /// Returns -1 for unlisted companies, which is outside the 0 and 1 that
        /// ConvertDirectionRecord recognises. Passing that result to ConvertDirectionRecord gives
        /// direction.NULL.
        /// </summary>
        public int GetDirectionRecord(company_id cid)
        {
            switch (cid)
            {
                case company_id.CTB:
                    return BusDirectionCTB;
                case company_id.KMB:
                    return BusDirectionKMB;
                case company_id.LWB:
                    return BusDirectionLWB;
                case company_id.NLB:
                    return BusDirectionNLB;
            }
            return -1;
        }

        /// <summary>
        /// 轉換紀錄中的方向值為正確的方向
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        public direction ConvertDirectionRecord(int record)
        {
            // Only 0 and 1 map to a real direction: 0 gives inbound and 1 gives outbound. The -1
            // from GetDirectionRecord, or any stored index such as 2, gives direction.NULL.
            switch (record)
            {
                case 0: return direction.inbound;
                case 1: return direction.outbound;
            }
            return direction.NULL;
        }

        /// <summary>
        /// Stores the index as given, with no range check. For example, storing 2 for LWB makes a
        /// later GetDirectionRecord then ConvertDirectionRecord return direction.NULL.
        /// </summary>
        public void SetDirectionRecord(company_id cid, int cbDirectionSelectedIndex)
        {
            switch (cid)
            {
                case company_id.CTB: BusDirectionCTB = cbDirectionSelectedIndex; break;
                case company_id.KMB: BusDirectionKMB = cbDirectionSelectedIndex; break;
                case company_id.LWB: BusDirectionLWB = cbDirectionSelectedIndex; break;
                case company_id.NLB: BusDirectionNLB = cbDirectionSelectedIndex; break;
            }
        }
        #endregion

        #region 是否顯示Bus的Label
        /// <summary>
        /// There are only two label keys. One is shared by CTB, KMB and LWB, and NLB has its own.
        /// </summary>
        private const string key_IsShowOrHideRouteDataLabel = "Key_ShowOrHideRouteDataLabel";

        private const string key_IsShowOrHideBusLabelNLB = "Key_ShowOrHideBusLabelNLB";

        public bool IsShowOrHideRouteDataLabel
        {
            get => Get(key_IsShowOrHideRouteDataLabel, false);
            set => Set(key_IsShowOrHideRouteDataLabel, value);
        }

        public bool IsShowOrHideBusLabelNLB
        {
            get => Get(key_IsShowOrHideBusLabelNLB, false);
            set => Set(key_IsShowOrHideBusLabelNLB, value);
        }

        /// <summary>
        /// Because CTB, KMB and LWB share one flag, setting the label for KMB also changes what CTB
        /// and LWB read. Unlisted companies read false.
        /// </summary>
        public bool GetShowOrHideBusLabel(company_id cid)
        {
            switch (cid)
            {
                case company_id.CTB:
                case company_id.KMB:
                case company_id.LWB:
                    return IsShowOrHideRouteDataLabel;
                case company_id.NLB:
                    return IsShowOrHideBusLabelNLB;
            }
            return false;
        }

        /// <summary>
        /// 由於公司應在此處，其他UWP的建構方法不一，將公司擴出去由方法中選擇
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="show"></param>
        public void SetShowOrHideBusLabel(company_id cid, bool show)
        {
            // Writing for any of the first three companies updates the shared flag. Unlisted
            // companies change nothing.
            switch (cid)
            {
                case company_id.CTB:
                case company_id.KMB:
                case company_id.LWB:
                    IsShowOrHideRouteDataLabel = show; break;
                case company_id.NLB:
                    IsShowOrHideBusLabelNLB = show; break;
            }
        }
        #endregion

        #region 全線路線同路線記錄 Proxy Methods
        /// <summary>
        /// A two-level switch: the company picks the key pair and the direction picks inbound or
        /// outbound. A direction other than those two, such as direction.NULL, or an unlisted
        /// company writes nothing. The value is stored unfiltered, so an empty string replaces the
        /// stored record.
        /// </summary>
        public void SetFullRouteRecord(company_id cid, direction dir, string fullRoute)
        {
            switch (cid)
            {
                case company_id.CTB:
                    switch (dir)
                    {
                        case direction.inbound: FullRouteInBoundCTB = fullRoute; break;
                        case direction.outbound: FullRouteOutBoundCTB = fullRoute; break;
                    }
                    break;
                case company_id.KMB:
                    switch (dir)
                    {
                        case direction.inbound: FullRouteInBoundKMB = fullRoute; break;
                        case direction.outbound: FullRouteOutBoundKMB = fullRoute; break;
                    }
                    break;
                case company_id.LWB:
                    switch (dir)
                    {
                        case direction.inbound: FullRouteInBoundLWB = fullRoute; break;
                        case direction.outbound: FullRouteOutBoundLWB = fullRoute; break;
                    }
                    break;
                case company_id.NLB:
                    switch (dir)
                    {
                        case direction.inbound: FullRouteInBoundNLB = fullRoute; break;
                        case direction.outbound: FullRouteOutBoundNLB = fullRoute; break;
                    }
                    break;
            }
        }

        /// <summary>
        /// An unmatched direction breaks out of the inner switch and reaches the shared
        /// string.Empty return. For example, KMB with direction.NULL returns empty without reading
        /// any key.
        /// </summary>
        public string GetFullRouteRecord(company_id cid, direction dir)
        {
            switch (cid)
            {
                case company_id.CTB:
                    switch (dir)
                    {
                        case direction.inbound: return FullRouteInBoundCTB;
                        case direction.outbound: return FullRouteOutBoundCTB;
                    }
                    break;
                case company_id.KMB:
                    switch (dir)
                    {
                        case direction.inbound: return FullRouteInBoundKMB;
                        case direction.outbound: return FullRouteOutBoundKMB;
                    }
                    break;
                case company_id.LWB:
                    switch (dir)
                    {
                        case direction.inbound: return FullRouteInBoundLWB;
                        case direction.outbound: return FullRouteOutBoundLWB;
                    }
                    break;
                case company_id.NLB:
                    switch (dir)
                    {
                        case direction.inbound: return FullRouteInBoundNLB;
                        case direction.outbound: return FullRouteOutBoundNLB;
                    }
                    break;
            }
            return string.Empty;
        }
        #endregion

        #region 全線站牌同站牌記錄 Proxy Methods
        /// <summary>
        /// Mirrors SetFullRouteRecord for stop records, using the same company-then-direction
        /// routing. The value is stored unfiltered, and unlisted companies or directions write
        /// nothing.
        /// </summary>
        public void SetFullStopRecord(company_id cid, direction dir, string fullStop)
        {
            switch (cid)
            {
                case company_id.CTB:
                    switch (dir)
                    {
                        case direction.inbound: FullStopInBoundCTB = fullStop; break;
                        case direction.outbound: FullStopOutBoundCTB = fullStop; break;
                    }
                    break;
                case company_id.KMB:
                    switch (dir)
                    {
                        case direction.inbound: FullStopInBoundKMB = fullStop; break;
                        case direction.outbound: FullStopOutBoundKMB = fullStop; break;
                    }
                    break;
                case company_id.LWB:
                    switch (dir)
                    {
                        case direction.inbound: FullStopInBoundLWB = fullStop; break;
                        case direction.outbound: FullStopOutBoundLWB = fullStop; break;
                    }
                    break;
                case company_id.NLB:
                    switch (dir)
                    {
                        case direction.inbound: FullStopInBoundNLB = fullStop; break;
                        case direction.outbound: FullStopOutBoundNLB = fullStop; break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Mirrors GetFullRouteRecord. An unlisted company, or a direction other than inbound or
        /// outbound, gives string.Empty.
        /// </summary>
        public string GetFullStopRecord(company_id cid, direction dir)
        {
            switch (cid)
            {
                case company_id.CTB:
                    switch (dir)
                    {
                        case direction.inbound: return FullStopInBoundCTB;
                        case direction.outbound: return FullStopOutBoundCTB;
                    }
                    break;
                case company_id.KMB:
                    switch (dir)
                    {
                        case direction.inbound: return FullStopInBoundKMB;
                        case direction.outbound: return FullStopOutBoundKMB;
                    }
                    break;
                case company_id.LWB:
                    switch (dir)
                    {
                        case direction.inbound: return FullStopInBoundLWB;
                        case direction.outbound: return FullStopOutBoundLWB;
                    }
                    break;
                case company_id.NLB:
                    switch (dir)
                    {
                        case direction.inbound: return FullStopInBoundNLB;
                        case direction.outbound: return FullStopOutBoundNLB;
                    }
                    break;
            }
            return string.Empty;
        }
        #endregion

        #region 是否使用離線存檔 同 離線檔伺服器維護
        /// <summary>
        /// The key is written inline in both accessors instead of as a constant, so the two strings
        /// must stay identical. Defaults to true.
        /// </summary>
        public bool UseSaveOfflineData
        {
            get => Get("Key_UseSaveOfflineData", true);
            set => Set("Key_UseSaveOfflineData", value);
        }
        #endregion

        /// <summary>
        /// Has an empty body. Apart from the backing values of the two obsolete IsConfig
        /// auto-properties, all state goes through Get and Set rather than fields.
        /// </summary>
        public PrefersBus()
        {

        }
    }

    /// <summary>
    /// IsNetConnected:True時未必能連上服務器 因為可能只是連上WIFI 但沒有上網途徑
    /// </summary>
    public class UwpNet : IFaceDefines.IXFNet
    {
        /// <summary>
        /// Returns WebUtilsBase.IsNetworkAvailable directly, with no further probe of any server.
        /// </summary>
        public bool IsNetConnected()
        {
            return WebUtilsBase.IsNetworkAvailable();
        }

        /// <summary>
        /// Makes the same call as IsNetConnected, so both methods always return the same result and
        /// neither one looks at the kind of link.
        /// </summary>
        public bool IsWifiConnected()
        {
            return WebUtilsBase.IsNetworkAvailable();
        }
    }
}
