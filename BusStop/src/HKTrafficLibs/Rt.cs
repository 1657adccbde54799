/*
 * Acts as the app-wide hub that pages reach through the lazily created Ins singleton. It builds
 * shared helpers on first use: the bus data reader, the Lrt object, the search source and the
 * localized RTRes table. SSearchAllNew wires those same instances into each new search object. The
 * class also sets up map pages and navigation bars for each device idiom, and routes network, GPS,
 * URL and UI-thread calls to the Android or WinUI path. It sorts and de-duplicates station, stop
 * and route lists, and turns ETA time strings into minute and hour text. CreateRTRes must run
 * before any member that calls Res.Get, because Res stays null until then and those calls would
 * throw a NullReferenceException.
 */
using System.Reflection;
using System.Text;
using BusStop.HKTrafficLibs.BusLibs;
using BusStop.HKTrafficLibs.GmbLibs;
using BusStop.Pages;
using BusStop.Platforms.Android.Utils.XLibs;
using ClassLibs.ClassLib;
using DefineLibs.Classes;
using DefineLibs.IFaceDefines;
using GuiView.Libs.Models;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;
using MapsuiMauiLibs.Maps;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Graphics;
using EvroLio.Utils;
using EvroLio.Utils.EnumDefs;
using QUIAssembly.Utils.UIAssemblys;
using QLibUI.Utils.UIs;
using QLibUI.Utils.Webs;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.BusLibs;
using STraffic.STrafficLibs.Controllers;
using TrafficDataLibs.BusLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs;
using IxraTec.ForAllLibs.AllSearchForAllLibs.Classes;

namespace BusStop.HKTrafficLibs
{
    // Main singleton Runding class for HK traffic used across main pages
    public partial class Rt : IRtThisRunner
    {
        #region *** Fields ***
        /// <summary>
        /// Backing field for ReaderV5; it stays null until the first read of that property.
        /// </summary>
        private BusDatasReaderV5 ReaderV5This;
        /// <summary>
        /// Cache for LrtNew; once set it is never cleared in this class, so every caller shares one
        /// Lrt.
        /// </summary>
        private Lrt LrtPrivate;
        #endregion ** Fields **

        #region *** Lang ***
        /// <summary>
        /// Resource keys for font sizes; FontSize_MapSmall and FontSize_MapNormal are reused as
        /// entries in the live-key array of ResetFixFontSizes.
        /// </summary>
        internal const string FontSize_Body3 = "FontSize_Body3";
        internal const string FontSize_Header = "FontSize_Header";
        internal const string FontSize_Title3 = "FontSize_Title3";
        internal const string FontSize_MapNormal = "FontSize_MapNormal";
        internal const string FontSize_MapSmall = "FontSize_MapSmall";

        /// <summary>
        /// Zone ID that EtaToMinuteString passes to TimeZoneInfo.FindSystemTimeZoneById before
        /// converting both the current time and the ETA.
        /// </summary>
        private const string HongKongStandardTime = "China Standard Time";
        #endregion ** Lang **

        #region *** Methods ***
        /// <summary>
        /// The declared type is BusDatasReaderV5, but the instance built is
        /// BusDatasReaderRuntimeV5; SSearchAllNew hands this same instance to every search object
        /// it creates.
        /// </summary>
        public BusDatasReaderV5 ReaderV5
        {
            get
            {
                // The null check with no lock means the reader is created on the first read and
                // reused on every later read.
                if (ReaderV5This == null)
                {
                    ReaderV5This = new BusDatasReaderRuntimeV5();
                }

                return ReaderV5This;
            }
        }

        /// <summary>
        /// Holds the singleton; it is set only through the Ins getter below.
        /// </summary>
        private static Rt InsPrivate { get; set; }

        // Singleton through Ins
        public static Rt Ins
        {
            // Lazy creation with no locking: the first read constructs Rt, and every later read
            // returns that same object.
            get
            {
                if (InsPrivate == null)
                    InsPrivate = new Rt();

                return InsPrivate;
            }
        }

        /// <summary>
        /// Backing store for SourceSearch, filled on its first read.
        /// </summary>
        private SearchSource SourceSearchPrivate { get; set; }
        // Common search source
        internal SearchSource SourceSearch
        {
            // Builds one SearchSource on first access, and SearchNearbyStops reuses it for every
            // nearby search.
            get
            {
                if (SourceSearchPrivate == null)
                    SourceSearchPrivate = new SearchSource();

                return SourceSearchPrivate;
            }
        }

        /// <summary>
        /// Despite the name, only the first call constructs an Lrt; every later call returns the
        /// cached object, so the arguments used on that first call fix its setup.
        /// </summary>
        public Lrt LrtNew()
        {
            if (LrtPrivate == null)
            {
                // Type of main page
                var mainPageType = typeof(MainPage);

                // The resource type and the MainPage type are the same pair that CreateRTRes
                // passes to RTRes.Create.
                Type resourceType = typeof(BusStop.Properties.Resources);


                LrtPrivate = new Lrt(resourceType, mainPageType);

            }

            return LrtPrivate;
        }

        // Search nearby stops
        internal async Task<List<SearchAllDataItem>> SearchNearbyStops(
                                                     SSearchAll searchAll,
                                                     LatLon latlon)
        { 
            // The search radius is read from Prefers.Ins at each call, so a changed preference
            // applies to the next search without rebuilding anything.
            return await searchAll.SearchNearbyLatLonToList(
                   LrtNew(), SourceSearch, latlon,
                  Prefers.Ins.NearbyStationDistanceRange);
        }

        // Initialize resource strings based on culture
        public RTRes Res { get; private set; }

        /// <summary>
        /// Only the first call builds Res; later calls leave the existing table in place even if
        /// the UI culture has changed since then.
        /// </summary>
        public void CreateRTRes()
        {
            var culInfo =
                EvroLio.Utils.CultureHelper.Ins.GetUICulture();

            // Instance this
            if (Res == null)
            {
                // The RTRes is built from the project resources and MainPage type with a fresh
                // culture object, and is then shared with SRun.Ins.AppRes so both runners read the
                // same table.
                Res = HKTrafficFaceLibs.FaceLibs.RTRes.Create(typeof(BusStop.Properties.Resources), typeof(MainPage),
                    EvroLio.Utils.CultureHelper.Ins.CreateCultureInfo());

                // Handler
                SRun.Ins.AppRes = Res;
            }
        }

        // Create search source
        public SSearchAll SSearchAllNew()
        {
            // Each call returns a new SSearchAll with its own BusController and GmbHelperRT, while
            // the reader, runner and preferences are the shared singletons.
            BusController busRT = new BusController();

            SSearchAll searchAll = new SSearchAll();


            // Custom properties
            searchAll.MainPageAssembly =
                typeof(MainPage).GetTypeInfo().Assembly;
            // Passes the singleton rather than this, so the search object always talks to Rt.Ins.
            searchAll.RtThisRunner = Rt.Ins;
            searchAll.Prefers = Prefers.Ins;

            searchAll.TypeofMainPage = typeof(MainPage);

            // File names and the embedded-resource namespace for the data files come from
            // RtConstants.Ins, so they are the same for every search object.
            searchAll.MtrLrt_FileNameSpace = RtConstants.Ins.MTR_LRT_FileNameSpace;
            searchAll.Mtr_Filename = RtConstants.Ins.MTR_FileName;
            searchAll.Lrt_Filename = RtConstants.Ins.LRT_FileName;

            searchAll.NLB_AllRouteList_FileName =
                RtConstants.Ins.NLB_AllRouteList_FileName;
            searchAll.NLB_AllStopList_FileName =
                RtConstants.Ins.NLB_AllStopList_FileName;

            searchAll.Bus = busRT;
            // Reading ReaderV5 here creates the shared reader if no earlier call has done so.
            searchAll.Reader = ReaderV5;
            searchAll.GmbHpr = new GmbHelperRT();
            return searchAll;
        }
        #endregion  ** Methods **

        #region *** Platforms ***

        // Android interface
        public IAndroidMethods InsAndroidMethods { get; set; }

        // WinUI interface
        public IWndMethods InsWndMethods { get; set; }

        // Gps android
        public IGpsAndroid InsGpsAndroid { get
            {
                // The getter always returns null, so the Android branches of GetCurrentLocation
                // and GpsXFsCancelProcess, which test for null, skip their GPS calls.
                return null;
            } 
        }

        // Application setting
        internal IAppSettingInterface InsAppSetting { get; set; }

        /// <summary>
        /// Steps run in order: set the nearby flag on Map, hide the northing button on a watch, set
        /// the navigation bar and back button, then on a watch force the back button on and attach
        /// the click handler. Each call adds imgButtonClicked again, so calling it twice for one
        /// button makes one click run the handler twice.
        /// </summary>
        internal void InitMapPage(Page page, bool isNearbyPage,
            Mapsui.UI.Maui.MapView mapView,
            ImageButton imgButton,
            EventHandler imgButtonClicked,
            bool watchHasNavBar =false)
        {
            // Writes the flag to the shared Map helper, so the last page set up decides the value
            // for everyone.
            IsNearbyPage(isNearbyPage);

            // Map nagivation control for watch
            if (DeviceInfo.Idiom == DeviceIdiom.Watch)
            {
                mapView.IsNorthingButtonVisible = false;
            }

            // Navigation bar and back button
            SetBackButtonNavigationBar(page, watchHasNavBar);

            // Back button for watch only
            if (DeviceInfo.Idiom == DeviceIdiom.Watch)
            {
                // SetBackButtonNavigationBar sets the back button only for tablet, desktop, TV and
                // phone, so this line is the only place a watch gets one.
                QLibUI.Utils.UIs.UIHelper.SetHasBackButton(page, true);

                // Event
                imgButton.Clicked += imgButtonClicked;
            }
        }

        /// <summary>
        /// Same setup as the overload above, but it wires no image button handler.
        /// </summary>
        internal void InitMapPage(Page page, bool isNearbyPage,
         Mapsui.UI.Maui.MapView mapView,
         bool watchHasNavBar = false)
        {
            // Updates the shared Map state before any layout changes are made.
            IsNearbyPage(isNearbyPage);

            // Map nagivation control for watch
            if (DeviceInfo.Idiom == DeviceIdiom.Watch)
            {
                mapView.IsNorthingButtonVisible = false;
            }

            // Navigation bar and back button
            SetBackButtonNavigationBar(page, watchHasNavBar);

            // Back button for watch only
            if (DeviceInfo.Idiom == DeviceIdiom.Watch)
            {
                // Watch idioms are not covered by SetBackButtonNavigationBar, so the back button
                // is turned on here.
                QLibUI.Utils.UIs.UIHelper.SetHasBackButton(page, true);                 
            }
        }

        #endregion *** Platforms ***

        /// <summary>
        /// Returns the localized network message when offline and an empty string when connected,
        /// so a caller can test the result with string.IsNullOrEmpty; Res must already exist.
        /// </summary>
        public string IsNetConnectedString()
        {
            if (!IsNetConnected())
            {
                return Res.Get(BusLang.MessageNetworkConnect);
            }

            return string.Empty;
        }

        /// <summary>
        /// Pops only when the top page of the app's MainPage navigation stack has the same runtime
        /// type as page. The types are compared, not the instances, so a different page of the same
        /// type on top is still popped through page.Navigation.
        /// </summary>
        internal async Task PopPageAsync(Page page)
        {
            // A null page returns before the navigation stack is touched.
            if (page == null)
                return;

            // This guard makes sure the Count - 1 index below points at an existing page.
            if (IsZeroNavigationStackCount())
                return;

            // Current page
            var p = Microsoft.Maui.Controls
               .Application
               .Current
               .MainPage
               .Navigation
               .NavigationStack[
                   Microsoft.Maui.Controls
                   .Application
                   .Current
                   .MainPage
                   .Navigation
                   .NavigationStack.Count - 1
               ];

            // Type name
            if (p != null
                && p.GetType() == page.GetType())
            {
                // The pop is animated and goes through the given page's own Navigation, not
                // through the MainPage navigation that was inspected.
                await page.Navigation.PopAsync(true);
            }
        }

        #region *** Back pressed ***
        /// <summary>
        /// Reads the "AppName" resource on every access; it needs CreateRTRes to have run.
        /// </summary>
        public string AppNameExtra
        {
            get
            {
                return Res.Get("AppName");
            }
        }

        public string NotifiyTitle
        {
            get
            {
                // Because the left operand is already a string, adding the char gives the text
                // "<AppName> <UseLocationMessage>" with one space between them.
                return AppNameExtra + ' '
                +
                Res.Get("UseLocationMessage");
            }
        }

        public string NotifiyText
        {
            get
            {
                var p = AppHelper.Platforms.Android;

                // Builds "<WellcomeToUse> <AppName>" from two resource strings joined by a single
                // space.
                return Res.Get("WellcomeToUse")
                + ' ' + AppNameExtra;
            }
        }
        #endregion ** Back pressed **

        #region Res strings
        public ResMenuTraffices TrafficeMenu { get; set; }

        public bool AddUser {
           
            get;
            }

        /// <summary>
        /// Localized hour suffix that MinutesString puts after the hour count.
        /// </summary>
        private string Hour
        {
            get
            {
                return Res.Get("Hour");
            }
        }

        /// <summary>
        /// Localized minute suffix that MinutesString puts after the minute count.
        /// </summary>
        private string Minutes
        {
            get
            {
                return Res.Get("Minutes");
            }
        }
        #endregion ** Res strings **

        internal static bool UseWinUIsPage => false;

        /// <summary>
        /// Returns null for NaN or negative widths and for any width that is not above zero after
        /// the optional subtraction. For example, width 300 with minus true passes 280 to Calc16R9,
        /// width 15 with minus true becomes -5 and gives null, and width 0 gives null.
        /// </summary>
        internal static DisplayAspect GetSize16R9(double width,
            bool minus = false, double minusUnit = 20)
        {
            if (double.IsNaN(width))
                return null;

            if (width < 0)
                return null;

            double w = width;
            // With minus set, minusUnit, which defaults to 20, is taken off before the ratio is
            // computed.
            if (minus)
            {
                w = width - minusUnit;
            }

            if (!double.IsNaN(w) && w > 0)
            {
                return DisplayAspect.Calc16R9(w, true);
            }

            return null;
        }

        #region *** Normal File ***
        /// <summary>
        /// fileFullPath is the full embedded-resource name inside the MainPage assembly, and the
        /// text is decoded as UTF-8; the load itself runs after the awaited empty task finishes.
        /// </summary>
        public async Task<string> GetEmbeddedFileText(string fileFullPath)
        {
            await Task.Run(() => {
            });


            return UIAssembly.LoadProjectEmbeddedTextFile(
                typeof(MainPage).GetTypeInfo().Assembly,
                fileFullPath, Encoding.UTF8);
        }

        /// <summary>
        /// The two parts are joined with no separator, so nameSpace must carry its own trailing
        /// dot: "A.B." plus "c.txt" gives "A.B.c.txt".
        /// </summary>
        public async Task<string> GetEmbeddedFileText(string nameSpace, string filename)
        {
            // Forward directory
            string fileFullPath = nameSpace + filename;

            return await GetEmbeddedFileText(fileFullPath);
        }
        #endregion ** Normal File **



        // Reset font size
        internal static void ResetFixFontSizes(double fontScale)
        {
            // Passed as the last argument to ResourcesReseter2.Reset.
            bool useScaleFont = false;

            // Both arrays list the same 17 font-size entries in the same order, and each entry
            // here carries the _Default suffix.
            var defaultFontSizeKeys = new string[]
                    {"FontSize_Picker_Default",
               "FontSize_Micro_Default",
               "FontSize_Small_Default",
               "FontSize_Medium_Default",
               "FontSize_Large_Default",
               "FontSize_Body1_Default",
               "FontSize_Body2_Default",
                "FontSize_Body3_Default",
                "FontSize_Subtitle_Default",
               "FontSize_Header_Default",
               "FontSize_Caption_Default",
                "FontSize_Title1_Default",
                "FontSize_Title2_Default",
               "FontSize_Title3_Default",
               "Double_MenuButton_FontSize_Default",
               "FontSize_MapSmall_Default",
                "FontSize_MapNormal_Default"
                    };

            // Live keys in the same order as the defaults above; the last two use this class's
            // constants instead of literals.
            var fontSizeKeys = new string[]
                {"FontSize_Picker",
                   "FontSize_Micro",
                   "FontSize_Small",
                   "FontSize_Medium",
                   "FontSize_Large",
                   "FontSize_Body1",
                     "FontSize_Body2",
                    "FontSize_Body3",
                    "FontSize_Subtitle",
                   "FontSize_Header",
                   "FontSize_Caption",
                    "FontSize_Title1",
                    "FontSize_Title2",
                    "FontSize_Title3",
                     "Double_MenuButton_FontSize",
                FontSize_MapSmall,
                 FontSize_MapNormal
                };

            // Only Android changes anything here, so on other platforms the font resources and
            // fontScale are left alone.
            if (AppHelper.Platforms.Android)
            {
                // The screen density chooses the device size class that Reset is given.
                float density =
                    Kits.DisplayMetrics_Density();

                DeviceSizeTypes deviceSizeType =
                    AppHelper.GetDeviceSizeType(density);

                // Restore    
                ResourcesReseter2.Restore(defaultFontSizeKeys, fontSizeKeys);
                // Reset
                ResourcesReseter2.Reset(fontSizeKeys, deviceSizeType,
                    fontScale, useScaleFont);
            }
        }

        #region *** Page ***

        // Page title
        internal static string MakePageMapTitle(
            string title,
            MapPageTypes type)
        {
            // Spaces-hyphen-spaces
            var hyphen = ' '.ToString() + '-'.ToString()
                       + ' '.ToString();

            // Every switch arm assigns this, so it is always set before the return.
            string titleLeft;

            // Destination and any unlisted type both use the "Map" string; only BusEtaTimes and
            // NearByStation get their own prefixes.
            switch (type)
            {

                case MapPageTypes.BusEtaTimes:
                    {
                        titleLeft = Ins.Res.Get(ResMenuTraffices.Map_Eta_Times);
                        break;
                    }

                case MapPageTypes.NearByStation:
                    {
                        titleLeft = Ins.Res.Get("NearbyStation");
                        break;
                    }

                case MapPageTypes.Destination:
                    {
                        titleLeft = Ins.Res.Get("Map");
                        break;
                    }

                default:
                    {
                        titleLeft = Ins.Res.Get("Map");
                        break;
                    }

            }

            // The result has the form "<prefix> - <title>", so NearByStation with the title "X"
            // gives the NearbyStation text, then " - ", then "X".
            return string.Empty + titleLeft + hyphen + title;
        }

        // p[age title and route
        internal static PageMap CreatePageMap(string title,
           ResMenuTraffices menu,
           IList<Station> stations,
           Station station)
        {
            // Both CreatePageMap overloads always use Destination, so the page name always starts
            // with the "Map" resource text.
            string name =
                MakePageMapTitle(title, MapPageTypes.Destination);

            return new PageMap(name,
                menu, stations, station);
        }

        internal static PageMap CreatePageMap(string title,
            ResMenuTraffices menu,
            IList<TrafficSnapshotImage> tsis,
            TrafficSnapshotImage tsi)
        {
            string name =
                MakePageMapTitle(title, MapPageTypes.Destination);

            return new PageMap(name, menu, tsis, tsi);
        }
        #endregion ** Page **

        #region *** IsBack ***
        // Nearby page state of the map
        internal void IsNearbyPage(bool isNearbyPage)
        {
            // Map is the one MapHelper owned by the singleton, so this flag is global across
            // pages.
            Map.IsNearbyPage = isNearbyPage;
        }
        #endregion ** IsBack **

        #region *** IsProgressbar ***

        /// <summary>
        /// Returns true if any link from Application.Current down to NavigationStack is null or the
        /// stack is empty; false means the stack has at least one page.
        /// </summary>
        private bool IsZeroNavigationStackCount()
       {
           if (Microsoft.Maui.Controls.Application.Current == null)
               return true;

           if (Application.Current.MainPage == null)
               return true;

           if (Application.Current.MainPage.Navigation == null)
               return true;

           if (Application.Current.MainPage.Navigation.NavigationStack == null)
               return true;

           if (Application.Current.MainPage.Navigation.NavigationStack.Count <= 0)
               return true;

           return false;
       }
       #endregion ** IsProgressbar **


        #region *** App Resource ***

        /// <summary>
        /// Returns default(T) when the lookup yields null; any exception from AppHelper is rethrown
        /// unchanged, and the key is passed as-is.
        /// </summary>
        internal T GetResource<T>(string key)
        {
            
                var t = default(T);

                try
                {
                    var v = AppHelper.GetResource<T>($"{key}");

                    if (v != null)
                    {
                        t = v;
                    }
                }
                catch
                {
                    throw;
                }

                return t;
        }
        #endregion ** App Resource **

        /// <summary>
        /// Of the three cases, only a watch with watchHasNavBar false hides the bar: false on
        /// another idiom shows it, and true shows it everywhere.
        /// </summary>
        internal void SetHasNavigationBar(
                   BindableObject page,
               bool watchHasNavBar = false)
        {
            if (!watchHasNavBar)
            {
                if (DeviceInfo.Idiom == DeviceIdiom.Watch)
                {
                    QLibUI.Utils.UIs.UIHelper.SetHasNavigationBar(page, false);
                    return;
                }

                QLibUI.Utils.UIs.UIHelper.SetHasNavigationBar(page, true);
                return;
            }

            QLibUI.Utils.UIs.UIHelper.SetHasNavigationBar(page, true);
        }

        /// <summary>
        /// Sets the navigation bar first, then turns the back button on for tablet, desktop and TV
        /// and off for phone; watch and other idioms keep whatever back-button setting they already
        /// have.
        /// </summary>
        internal void SetBackButtonNavigationBar(Page page,
            bool watchHasNavBar = false)
        {
            // Remove nagigation bar
            SetHasNavigationBar(page, watchHasNavBar);

            if (DeviceInfo.Idiom == DeviceIdiom.Tablet
               || DeviceInfo.Idiom == DeviceIdiom.Desktop
               || DeviceInfo.Idiom == DeviceIdiom.TV)
            {
                QLibUI.Utils.UIs.UIHelper.SetHasBackButton(page, true);
            }

            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                QLibUI.Utils.UIs.UIHelper.SetHasBackButton(page, false);

            }
        }

        /// <summary>
        /// Returns the trimmed text before the first split character, or the whole trimmed string
        /// if the character never appears. For example, "12 : abc" split on ':' gives "12"; a null
        /// src throws in the foreach.
        /// </summary>
        internal string Split(string src, char split)
        {
            var sb = new StringBuilder("");

            foreach (var ch in src)
            {
                if (ch == split)
                {
                    break;
                }
                sb.Append(ch);
            }

            return StrUtils.Trim(sb.ToString());
        }

        // ANCHOR Gps current locations
        public async Task<IGpsLocationResult>
            GetCurrentLocation()
        {

            // A fresh result is returned as-is when the platform is not Android or no Android GPS
            // object is available.
            IGpsLocationResult result =
               new GpsLocationResult();


            if (AppHelper.Platforms.Android)
            {
                if (InsGpsAndroid != null)
                {
                    // Task.WhenAll over a single task just awaits the Android GPS call, which
                    // fills result in place using GpsLocationAccuracy.
                    await Task.WhenAll(InsGpsAndroid
                        .GetCurrentLocation(InsAndroidMethods,
                        result, GpsLocationAccuracy));
                }
            }

            return result;
        }// End public async Task<IGpsLocationResult> 


        #region *** XFNet ***
        /// <summary>
        /// WinUI gets the UwpNet instance and every other platform gets XFNet; both are created
        /// once along with Rt.
        /// </summary>
        public IXFNet XfNet
        {
            get
            {

                if (AppHelper.Platforms.WinUI)
                {
                    return UWPNet;
                }

                // Central UI Android
                return XXFNet;
            }
        }

        #region *** Network ***
        public string IsPlatformNetConnected()
        {
            // Returns the string that MapRTBase builds from the platform's network object.
            return MapRTBase.IsPlatformNetConnected(XfNet);
        }
        #endregion *** Network ***

        private XFNet XXFNet { get; } = new XFNet();

        private UwpNet UWPNet { get; } = new UwpNet();

        #endregion *** XFNet ***



        #region *** Platform services ***
        /// <summary>
        /// Only an Android run with a non-null GPS object is cancelled; every other case does
        /// nothing.
        /// </summary>
        public void GpsXFsCancelProcess()
        {
            // Central UI Android
            if (AppHelper.Platforms.Android)
            {
                if (InsGpsAndroid != null)
                {
                    InsGpsAndroid.CancelProcess();
                    return;
                }
            }// End CentralUI Android

        }// End public void 
        #endregion *** Platform services ***


        public double SetHeightRequestCulture(double chiHeight, 
        double engHeight)
        {
            // Chinese-Hong Kong and Chinese-Taiwan UI cultures pick chiHeight and all others pick
            // engHeight; for example (40, 30) under ZhTw gives 40.
            var ci = RTRunner.Ins.GetUICulture();

            switch (ci)
            {
                case UICultureFlags.ZhHk:
                    return chiHeight;

                case UICultureFlags.ZhTw:
                    return chiHeight;
            }

            return engHeight;
        }

        #region *** UI ***
        // UI main thread
        public void UIMainThread(Action action)
        {
            // Hands the action to the UI helper's main-thread runner.
            QLibUI.Utils.UIs.UIHelper.UIMainThread(action);
        }


        // UI thread
        public void UIThread(VisualElement ctrl, Action action)
        { 
            // The action is wrapped in a lambda before it is passed to the control-bound UI
            // helper.
            QLibUI.Utils.UIs.UIHelper.UIThread(ctrl, () =>
            {
                action();
            });
        }

        public async Task UIAsync(VisualElement ctrl, Action action)
        {
            _ = ctrl;
            // Completes when the UI helper's task for this control completes.
            await QLibUI.Utils.UIs.UIHelper.UIAsync(ctrl,
                action);
        }

        public async Task UIAsync(Action action)
        {
            // Awaits the UI helper's version that takes no control.
            await QLibUI.Utils.UIs.UIHelper.UIAsync(action);
        }

        public async Task UIAsync(Action action,
            CancellationTokenSource token)
        {
            // The token source is passed straight to the UI helper.
            await QLibUI.Utils.UIs.UIHelper.UIAsync(action, token);
        }

        public async Task UIAsync(Microsoft.Maui.Controls.Element element, Action action)
        {
            // Uses the element overload, so any Element can be passed, not only a VisualElement.
            await QLibUI.Utils.UIs.UIHelper.UIAsync(element, action);
        }

        #endregion *** UI ***

        #region *** Network ***
        public bool IsNetConnected()
        {
            // The network check goes through whichever object XfNet chooses for the current
            // platform.
            return XfNet.IsNetConnected();
        }
        #endregion *** Network ***

        #region *** UI ***
        /// <summary>
        /// Returns null when Items is null or empty, when SelectedIndex is out of range, or when
        /// the selected item is not a TextTag; a null picker would throw on sp.Items.
        /// </summary>
        public TextTag GetSelectedItem(Picker sp)
        {
            if (sp.Items != null)
            {
                if ((sp.Items.Count <= 0) ||
                    (sp.SelectedIndex >= sp.Items.Count) ||
                    (sp.SelectedIndex < 0))
                {
                    return null;
                }

                if (sp.SelectedItem is TextTag d)
                {
                    return d;
                }
            }

            return null;
        }
        #endregion ** UI **

        #region *** Gps ***
        /// <summary>
        /// Returns the position of accuracy within the sequence from EnumHelper.GetEnums, counting
        /// only GeolocationAccuracy entries; it returns -1 when RTRunner.IsError flags the result
        /// or no entry matches.
        /// </summary>
        public int GetEnumsGeolocationAccuracy(
            GeolocationAccuracy accuracy)
        {
            var en =
                EnumHelper.GetEnums(typeof(GeolocationAccuracy));

            if (!RTRunner.IsError(en))
            {
                var idx = 0;
                foreach (var p in en)
                {
                    if (p is GeolocationAccuracy acc)
                    {
                        if (acc == accuracy)
                        {
                            return idx;
                        }
                        idx++;
                    }
                }
            }

            return -1;
        }
        #endregion *** Gps ***

        #region *** Open URL ***
        /// <summary>
        /// Android and WinUI each have their own opener; on any other platform the call does
        /// nothing.
        /// </summary>
        public async Task OpenUrl(string link)
        {
            // Android
            if (AppHelper.Platforms.Android)
            {
                // Open URL
                await UIHelper.OpenUrlAndroid(link);
            }
            // Central UI
            else if (AppHelper.Platforms.WinUI)
            {
                // Open URL
                await UIHelper.OpenUrlWnd(InsWndMethods,
                    link);
            }
        }
        #endregion ** Open URL **

        #region *** Lambda ***
        #region * Sort *
        public void Sort(List<Station> list)
        {
            // Stations with a null Num sort first. The rest sort by Num, and equal Num values are
            // split by Direction only when both Directions are non-null; otherwise they compare
            // equal.
            list.Sort((x, y) =>
            {
                if (x.Num == null && y.Num == null)
                {
                    return 0;
                }
                if (x.Num == null)
                {
                    return -1;
                }
                if (y.Num == null)
                {
                    return 1;
                }

                var n = x.Num.CompareTo(y.Num);
                if ((x.Direction != null)
                    && (y.Direction != null))
                {
                    if (n == 0)
                    {
                        return x.Direction.CompareTo(y.Direction);
                    }
                }

                return n;
            });
        }

        public void Sort(List<RouteStopData> list)
        {
            // Returns 0 when both stops are null or both routes are null, even if the other field
            // differs. Next, an item missing either field sorts first. Complete items sort by
            // route, then by stop.
            list.Sort((x, y) =>
            {
                // Both equal
                if ((x.stop == null && y.stop == null) ||
                    (x.route == null && y.route == null))
                {
                    return 0;
                }
                if (x.stop == null || x.route == null)
                {
                    return -1;
                }
                if (y.stop == null || y.route == null)
                {
                    return 1;
                }

                var n = x.route.CompareTo(y.route);
                if (n == 0)
                {
                    return x.stop.CompareTo(y.stop);
                }

                return n;
            });
        }

        public void Sort(List<StopData> list)
        {
            // A null StopId sorts before any set StopId; two nulls compare equal.
            list.Sort((x, y) =>
            {
                if (x.StopId == null && y.StopId == null)
                {
                    return 0;
                }
                if (x.StopId == null)
                {
                    return -1;
                }
                if (y.StopId == null)
                {
                    return 1;
                }

                return x.StopId.CompareTo(y.StopId);
            });
        }

        public void Sort(List<StopDataAdvance> list)
        {
            // Same ordering as the StopData sort: null StopIds first, then StopId.CompareTo.
            list.Sort((x, y) =>
            {
                if (x.StopId == null && y.StopId == null)
                {
                    return 0;
                }
                if (x.StopId == null)
                {
                    return -1;
                }
                if (y.StopId == null)
                {
                    return 1;
                }

                return x.StopId.CompareTo(y.StopId);
            });
        }
        #endregion ** Sort **

        #region *** En de ***
        /// <summary>
        /// Keeps the first item of each CultureOrig and CultureDest pair, in order of first
        /// appearance. For example, [A(o1,d1), B(o1,d1), C(o2,d1)] gives [A, C].
        /// </summary>
        public List<RouteData> Dup(List<RouteData> list)
        {
            // Remove duplicate element from collection
            var groups = list.GroupBy(m => new
            {
                m.CultureOrig,
                m.CultureDest
            });


            return groups.Select(group => group.First()).ToList();
        }

        /// <summary>
        /// Two stations count as duplicates only when Orig, Dest, Num and Address all match; the
        /// first of each group is kept in its original order.
        /// </summary>
        public List<Station> DupNlb(List<Station> list)
        {
            // Remove duplicate element from collection
            var groups = list.GroupBy(m => new
            {
                m.Orig,
                m.Dest,
                m.Num,
                m.Address
            });


            return groups.Select(group => group.First()).ToList();
        }

        /// <summary>
        /// True when the nullable has no value.
        /// </summary>
        private bool IsNull(DateTime? dateTime)
        {
            if (dateTime == null)
            {
                return true;
            }

            if (!dateTime.HasValue)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Trims the input, splits it on spaces and keeps the first token, but only when there are
        /// at least two tokens. "10:35 PM" gives "10:35", while "10:35" on its own gives an empty
        /// string.
        /// </summary>
        private static string RemoveTimeAmPm(string time)
        {
            var items = (string.Empty + time).Trim()
                .Split(' ');
            if (CollectionHelper.IsNullOrEmpty(items))
            {
                return string.Empty;

            }
            if (items.Length <= 1)
            {
                return string.Empty;
            }

            return (string.Empty + items[0]).Trim();
        }
        // ANCHOR Split time
        private static Dictionary<string, string>
            SplitTime(string time, 
            string keyMinute, 
            string keySecond)
        {
            // Because RemoveTimeAmPm returns empty for single-token input, "10:35" becomes "" and
            // splits into one part, which makes this method return null.
            var val = RemoveTimeAmPm((string.Empty + time).Trim());

            var items = val.Split(':');
            if (CollectionHelper.IsNullOrEmpty(items))
            {
                return null;

            }
            // Fewer than two colon-separated parts gives null; any third part is ignored.
            if (items.Length <= 1)
            {
                return null;
            }

            // The first and second colon-separated parts, trimmed, are stored under keyMinute and
            // keySecond.
            return new Dictionary<string, string>()
            {
                { keyMinute, (string.Empty + items[0]).Trim()},
                { keySecond, (string.Empty + items[1]).Trim()}
            };
        }

        /// <summary>
        /// Builds "year/month/day a:b" from the current date and the two parts, with no zero
        /// padding, for ToDateTimeHK to parse.
        /// </summary>
        private static string ConcatNowTime(DateTime now,
            string min, string sec)
        {
            var str = string.Empty;
            str += now.Year.ToString();
            str += "/";
            str += string.Empty + now.Month.ToString();
            str += "/";
            str += string.Empty + now.Day.ToString();
            str += " ";
            str += min;
            str += ":";
            str += sec;

            return str;
        }

        /// <summary>
        /// Takes the first two colon parts of a time with a trailing token, sets them on today's
        /// date, parses the result with the current culture and subtracts now. It returns null at
        /// any failed step.
        /// </summary>
        public string ToMinuteString(string time)
        {
            var d = SplitTime(time, "min", "sec");
            if (d == null)
            {
                return null;
            }

            string minute;
            if (!d.TryGetValue("min", out minute))
            {
                return null;
            }

            string second;
            if (!d.TryGetValue("sec", out second))
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(minute))
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(second))
            {
                return null;
            }

            var now = DateTime.Now;
            var t = ConcatNowTime(now, minute, second);

            // Parsing uses the current culture, so the slash date format must be one that culture
            // accepts or the method returns null.
            var dt = ToDateTimeHK(t);
            if (dt == null)
            {
                return null;
            }
            if (!dt.HasValue)
            {
                return null;
            }


            // Only the Days and Minutes parts of this difference are used. For example, "10:35 PM"
            // at 10:20:00 becomes 10:35 today, which is 15 minutes ahead, and returns "15".
            var result = dt.Value - now;
            var day = result.Days;
            var min = result.Minutes;

            // A positive day count adds a "<days>day:" prefix before the minutes.
            if (day > 0)
            {
                string s = string.Empty + day.ToString() 
                   + "day:" +
                   min.ToString();

                // Dropping every '-' makes a time already passed read like one still ahead, so 15
                // minutes ago also gives "15".
                return s.Replace('-'.ToString(), 
                    string.Empty);
            }
            else
            {
                string s =
                    string.Empty + min.ToString();
                return s.Replace('-'.ToString(), 
                    string.Empty);
            }
        }// End public string ToMinuteString

        /// <summary>
        /// Keeps only the first two colon parts when there are three or more: "10:35:20" becomes
        /// "10:35", while "10:35" comes back unchanged. A null input returns an empty string.
        /// </summary>
        public string SplitTime(string time)
        {
            var str = (string.Empty + time).Trim();

            if (string.IsNullOrWhiteSpace(str))
            {
                return str;
            }

            var split = ':';
            var splits = new char[] { split };
            var items = str.Split(splits);
            if (CollectionHelper.IsNullOrEmpty(items))
            {
                return str;

            }
            if (items.Length <= 2)
            {
                return str;
            }

            return (string.Empty + items[0] +
                 split + items[1]).Trim();
        }

        /// <summary>
        /// Gives an empty string for a null span or blank minutes. When hours are blank it shows
        /// the minutes alone, such as "(5&lt;Minutes&gt;)"; otherwise it shows
        /// "(&lt;h&gt;&lt;Hour&gt;&lt;m&gt;&lt;Minutes&gt;)".
        /// </summary>
        private string MinutesString(TimeSpanner time)
        {
            if (time == null)
                return string.Empty;

            if (string.IsNullOrWhiteSpace(time.Minutes))
                return string.Empty;

            if (string.IsNullOrWhiteSpace(time.Hours))
                return "(" + time.Minutes + Minutes + ")";

            return "(" + time.Hours + Hour + time.Minutes + Minutes + ")";
        }

        /// <summary>
        /// A blank src returns the minutes text alone; otherwise a single space joins it to src, so
        /// an empty minutes text leaves the result starting with a space.
        /// </summary>
        public string ConcatMinutesString(
            TimeSpanner time, string src)
        {
            if (string.IsNullOrWhiteSpace(src))
            {
                return MinutesString(time);
            }

            var ch = ' '.ToString();

            return MinutesString(time) + ch + src;
        }

        /// <summary>
        /// Uses DateTime.TryParse with the current culture and returns null instead of throwing
        /// when the text cannot be parsed.
        /// </summary>
        private DateTime? ToDateTimeHK(string time)
        {
            DateTime ret;
            if (DateTime.TryParse(time,
                out ret))
            {
                return ret;
            }

            return null;
        }

        /// <summary>
        /// Returns null for the BusConstants.Question marker, for blank text or for unparsable
        /// text. Otherwise both times may be shifted into the Hong Kong zone, and the absolute
        /// difference is turned into hour and minute strings, with the minutes rounded up.
        /// </summary>
        public TimeSpanner EtaToMinuteString(string time,
            bool convertTimeZoneInfo = true)
        {
            TimeSpanner ts = null;
            // The marker is compared as a string against the whole trimmed-free input, so
            // surrounding spaces defeat the match.
            if (time == BusConstants.Question.ToString())
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(time))
            {
                return null;
            }

            var dt = ToDateTimeHK(time);
            if (IsNull(dt))
            {
                return null;
            }

            TimeZoneInfo hongKongZone = null;
            // eta starts equal to now and is replaced by the parsed value just below.
            var nowOrig = DateTime.Now;

            var now = nowOrig;
            var eta = nowOrig;
            var etaOrig = nowOrig;

            if (dt != null && dt.HasValue)
            {
                etaOrig = dt.Value;
                eta = dt.Value;
            }

            // Passing false skips the zone lookup, so the local now and the parsed value are
            // compared directly.
            if (convertTimeZoneInfo)
            {
                try
                {
                    // This is a Windows-style zone ID. If the platform cannot resolve it, the
                    // lookup throws, hongKongZone stays null and no conversion is done.
                    hongKongZone =
                        TimeZoneInfo.FindSystemTimeZoneById(
                        HongKongStandardTime);
                }
                catch
                {
                    hongKongZone = null;
                }

                // Ignore error
                try
                {
                    if (hongKongZone != null)
                    {
                        // If the second conversion throws, now stays converted while eta keeps its
                        // parsed value, because the empty catch keeps whatever was already
                        // assigned.
                        now = TimeZoneInfo.ConvertTime(now, hongKongZone);

                        eta = TimeZoneInfo.ConvertTime(etaOrig, hongKongZone);
                    }
                }
                catch
                {
                }
            }

            if (dt != null)
            {
                if (dt == null)
                {
                    return null;
                }

                var nowHour = now.Hour;
                nowHour = Math.Abs(nowHour);

                var etaHour = eta.Hour;
                etaHour = Math.Abs(etaHour);


                ts = new TimeSpanner();

                // Each component of the span is made absolute below, so an ETA already passed
                // yields the same text as one equally far ahead.
                var result = eta - now;
                var day = result.Days;
                var hour = result.Hours;
                var min = result.Minutes;
                var second = result.Seconds;



                min = Math.Abs(min);
                second = Math.Abs(second);
                day = Math.Abs(day);
                hour = Math.Abs(hour);

                // Any nonzero minute count with seconds under 59 goes up by one. For example, 7
                // min 20 s gives "8", while exactly 0 min 40 s stays "0".
                if (min > 0)
                {
                    if (second < 59)
                    {
                        min++;
                    }
                }

                if (hour > 0)
                {
                    if (nowHour == 23 && etaHour > 0 && etaHour <= 12)
                    {
                        ts.Hours = string.Empty + hour.ToString();
                        ts.Minutes = string.Empty + min.ToString();
                    }
                    else
                    {
                        ts.Hours = string.Empty + hour.ToString();
                        ts.Minutes = string.Empty + min.ToString();
                    }
                }
                else
                {
                    ts.Hours = string.Empty + hour.ToString();
                    ts.Minutes = string.Empty + min.ToString();
                }

                // If zero
                if (ts.Hours == "0")
                {
                    ts.Hours = null;
                }

                // Any BusConstants.Hiven character is removed from the minute text before it is
                // returned.
                ts.Minutes = ts.Minutes.Replace(
                    BusConstants.Hiven.ToString(),
                    string.Empty);
                return ts;
            }

            return ts;
        }
        #endregion ** En de **

        #endregion ** Lambda **

        #region *** Fields ***
        /// <summary>
        /// One NearbyStopBooster per property, each created together with the singleton; the
        /// setters are private to Rt.
        /// </summary>
        internal NearbyStopBooster BusBooster { get; private set; } = new NearbyStopBooster();

        internal NearbyStopBooster NlbBooster { get; private set; } =
            new NearbyStopBooster();

        internal NearbyStopBooster GmbBooster { get; private set; } =
            new NearbyStopBooster();

        internal NearbyStopBooster LrtBooster { get; private set; } =
            new NearbyStopBooster();

        internal NearbyStopBooster MtrBooster { get; private set; } =
            new NearbyStopBooster();

        public int MinAndroidSdkInt { get; } = 31;
        internal bool IsBackPressUsePopPage { get; } = true;
        public static readonly int AndroidUpThan33 = 33;
        /// <summary>
        /// The MapHelper whose IsNearbyPage flag is written by the IsNearbyPage method and by both
        /// InitMapPage overloads.
        /// </summary>
        public MapHelper Map { get; } = new MapHelper();
        #endregion *** Fields **

        #region *** Assembly ***
        // MainPage Assembly
        internal Assembly AssemblyMainPage = typeof(MainPage).GetTypeInfo().Assembly;
        #endregion ** ASsemlbly **
        /// <summary>
        /// The title color is parsed once from the hex string when Rt is constructed.
        /// </summary>
        internal Color TitleControlColor { get; }
            = Color.FromArgb("#B6B6B6");
        /// <summary>
        /// Default accuracy that GetCurrentLocation passes to the Android GPS call; callers can
        /// change it at any time.
        /// </summary>
        public GeolocationAccuracy GpsLocationAccuracy { get; set; } =
            GeolocationAccuracy.Medium;
    }// End public partial class Rt

}
