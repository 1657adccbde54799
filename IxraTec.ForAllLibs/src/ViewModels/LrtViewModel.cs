/*
 * Drives a three-level LRT screen: a zone list (ItemsSource1), the stations of a tapped zone
 * (ItemsSource2) and the arrivals at a tapped station (ItemsSource3). Init or InitAsync sets the
 * titles, builds the zone list on the Lrt controller, calls its OnLoad and then the caller's
 * uiAction. SetItemsSource2 matches the tapped zone text against the controller's zone labels to
 * pick one of its ZoneItems collections. SetItemsSource3 stores the tapped station in StrViews2
 * and MenuViews2, awaits the controller's lookup and sorts the results. CreateStations pairs
 * station items with coordinates for a map and marks the station chosen in SetItemsSource3.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.Controllers;
using STraffic.STrafficLibs.MtrLibs.LRT;

namespace IxraTec.ForAllLibs.ViewModels
{
    public class LrtViewModel : RunTimeViewModelBase
    {
        /// <summary>
        /// Selected station as an int cast from ResMenuLRTs, with -1 meaning no station is
        /// selected; the tap handlers and SetItemsSource2 reset it to -1.
        /// </summary>
        public int MenuViews2 { get; set; } = -1;
        #region Constructor
        public LrtViewModel(Type typeofResources, Type typeofMainPage, IRtThisRunner rtThisRunner)
            : base(rtThisRunner)
        {
            // The controller owns ZoneTexts, ZoneItems and ThridViewItems, which the methods below
            // read and fill.
            lrtController = new Lrt(typeofResources, typeofMainPage);
        }
        #endregion

        #region Properties

        // Views 1 of 3
        public LrtZoneTypes ZoneType
        {
            get
            {
                return zoneType;
            }
            set
            {
                SetProperty(ref zoneType, value);
            }
        }
        /// <summary>
        /// Set to None at the start of SetItemsSource2 and left at None when the tapped text
        /// matches no zone label.
        /// </summary>
        private LrtZoneTypes zoneType;

        public Lrt LrtController
        {
            get
            {
                return lrtController;
            }
            private set
            {
                SetProperty(ref lrtController, value);
            }
        }
        private Lrt lrtController;

        // Views 1 of 3
        public ObservableCollection<TextItem> ItemsSource1
        {
            get
            {
                return itemsSource1;
            }
            set
            {
                SetProperty(ref itemsSource1, value);
            }
        }
        /// <summary>
        /// After initialisation this refers to LrtController.ZoneTexts itself, not a separate list.
        /// </summary>
        private ObservableCollection<TextItem> itemsSource1;

        public ObservableCollection<TextItem> ItemsSource2
        {
            get
            {
                return itemsSource2;
            }
            set
            {
                SetProperty(ref itemsSource2, value);
            }
        }
        private ObservableCollection<TextItem> itemsSource2;

        public List<Route> ItemsSource3
        {
            get
            {
                return itemsSource3;
            }
            set
            {
                SetProperty(ref itemsSource3, value);
            }
        }
        /// <summary>
        /// Arrivals sorted by destination and then time, or null when there are none.
        /// </summary>
        private List<Route> itemsSource3;
        #endregion

        #region To clear items source
        /// <summary>
        /// These assign the backing fields directly rather than through the setters, so SetProperty
        /// is not called.
        /// </summary>
        public void ResetItemsSource1()
        {
            itemsSource1 = null;
        }
        public void ResetItemsSource2()
        {
            itemsSource2 = null;
        }
        public void ResetItemsSource3()
        {
            itemsSource3 = null;
        }

        /// <summary>
        /// Both checks assign whenever Title1 differs from the District label plus a colon, so
        /// afterwards Title1 is exactly that label; for example, a Title1 of that label with a zone
        /// name appended is cut back to the label.
        /// </summary>
        public void TitleDefault1()
        {
            string district = $"{RtThisRunner.Res.Get("District")}{":"}";
            if (string.IsNullOrWhiteSpace(Title1))
            {
                Title1 = district;
            }
            if (district != Title1)
            {
                Title1 = district;
            }
        }

        /// <summary>
        /// Title2 is assigned on the first line regardless of the checks, so after the call it
        /// always equals the Stop label plus a colon.
        /// </summary>
        public void TitleDefault2()
        {
            string text;
            Title2 = text = $"{RtThisRunner.Res.Get(BusLang.Stop)}{":"}";
            if (string.IsNullOrWhiteSpace(Title2))
            {
                Title2 = text;
            }
            if (text != Title1)
            {
                Title2 = text;
            }
        }

        public void TitleDefault3()
        {
            // Builds the ArrivalTime label with a trailing colon for Title3.
            string arrivalTime = $"{RtThisRunner.Res.Get(BusLang.ArrivalTime)}{":"}";
            if (string.IsNullOrWhiteSpace(Title3))
            {
                Title3 = arrivalTime;
            }
            if (arrivalTime != Title1)
            {
                Title3 = arrivalTime;
            }
        }
        public void MessageDefault1()
        {
            Message1 = string.Empty;
        }


        #endregion

        #region LRT Init
        /// <summary>
        /// Runs the same steps as Init, but InitItemsSource1 runs in a task started by
        /// Task.Factory.StartNew, so uiAction may run off the calling thread.
        /// </summary>
        public async Task InitAsync(string netMsg, Action uiAction)
        {
            TitleDefault1();
            TitleDefault2();
            TitleDefault3();
            NetMessage = netMsg;
            IsRunning = true;
            await Task.Factory.StartNew(() =>
            {
                InitItemsSource1(uiAction);
            });
        }

        public void Init(string netMsg, Action uiAction)
        {
            TitleDefault1();
            TitleDefault2();
            TitleDefault3();
            NetMessage = netMsg;
            IsRunning = true;
            InitItemsSource1(uiAction);
        }

        /// <summary>
        /// The zone list order matters: entry i-1 holds the label for zone i, and the Injump entry
        /// comes last. This matches the ZoneItems indexes that SetItemsSource2 uses.
        /// </summary>
        private void InitItemsSource1(Action uiAction)
        {
            // Views 1 of 3
            LrtController.ZoneTexts.Clear();
            for (int i = 1; i <= 5; i++)
            {
                TextItem textItem = new TextItem
                {
                    Text = LrtController.FormatTextItemText(i)
                };
                // Maps the loop counter to its zone tag, for example i = 3 gives
                // LrtZoneTypes.Three.
                if (i == 1)
                {
                    textItem.Tag = LrtZoneTypes.One;
                }
                if (i == 2)
                {
                    textItem.Tag = LrtZoneTypes.Two;
                }
                if (i == 3)
                {
                    textItem.Tag = LrtZoneTypes.Three;
                }
                if (i == 4)
                {
                    textItem.Tag = LrtZoneTypes.Four;
                }
                if (i == 5)
                {
                    textItem.Tag = LrtZoneTypes.Five;
                }
                // ZoneTexts is cleared first, so each run leaves exactly six entries.
                LrtController.ZoneTexts.Add(textItem);
            }
            TextItem textItemA = new TextItem
            {
                Text = LrtController.FormatTextItemTextA(5),
                Tag = LrtZoneTypes.Injump
            };
            LrtController.ZoneTexts.Add(textItemA);

            ItemsSource1 = LrtController.ZoneTexts;

            // OnLoad runs only after ItemsSource1 is set, and uiAction runs last, so the view is
            // refreshed after the controller has loaded.
            LrtController.OnLoad();
            uiAction.Invoke();
        }
        #endregion

        #region Views2 Tapped

        // Views 1 of 3
        // Views 2 of 3
        public void InitViews1Tapped()
        {
            // Returns to the zone level by clearing the station selection, the second and third
            // titles and both lower lists. It leaves IsRunning true.
            StrViews2 = string.Empty;
            MenuViews2 = -1;
            IsRunning = true;
            Title3 = string.Empty;
            Title2 = string.Empty;
            ItemsSource2 = null;
            ItemsSource3 = null;
        }

        /// <summary>
        /// Returns false with IsRunning cleared when the base class reports a network error, so the
        /// caller can stop. Otherwise it clears only the station selection and the arrival list,
        /// keeps Title2, and returns true.
        /// </summary>
        public bool InitViews2Tapped(string netMsg)
        {
            NetMessage = netMsg;
            if (IsNetError())
            {
                IsRunning = false;
                return false;
            }
            StrViews2 = string.Empty;
            MenuViews2 = -1;
            IsRunning = true;
            ItemsSource3 = null;
            Title3 = string.Empty;
            return true;
        }

        public void SetItemsSource2(string text, string netMsg, Action uiAction)
        {
            ZoneType = LrtZoneTypes.None;

            MessageDefault1();
            TitleDefault1();
            TitleDefault2();
            TitleDefault3();

            // Appends the tapped zone text to the freshly reset District title; SplitTitle1 later
            // strips the label back off.
            Title1 = Title1 + RTRunner.Space + text;

            StrViews2 = string.Empty;
            MenuViews2 = -1;

            NetMessage = netMsg;
            ObservableCollection<UIMenuText> selectedCollection = null;
            bool isInject = false;
            // The first matching label wins. For example, text equal to FormatTextItemText(2)
            // selects ZoneItems[1] and sets ZoneType to Two.
            for (int i = 1; i <= 5; i++)
            {
                if (text == LrtController.FormatTextItemText(i))
                {
                    isInject = true;
                    selectedCollection = LrtController.ZoneItems[i - 1];
                    if (i == 1)
                    {
                        ZoneType = LrtZoneTypes.One;
                    }
                    if (i == 2)
                    {
                        ZoneType = LrtZoneTypes.Two;
                    }
                    if (i == 3)
                    {
                        ZoneType = LrtZoneTypes.Three;
                    }
                    if (i == 4)
                    {
                        ZoneType = LrtZoneTypes.Four;
                    }
                    if (i == 5)
                    {
                        ZoneType = LrtZoneTypes.Five;
                    }
                    break;
                }
            }
            // The Injump label is tried only when no numbered zone matched, and it maps to
            // ZoneItems[5]. With no match at all, ItemsSource2 becomes an empty list.
            if (!isInject && text == LrtController.FormatTextItemTextA(5))
            {
                selectedCollection = LrtController.ZoneItems[5];
                ZoneType = LrtZoneTypes.Injump;
            }

            ObservableCollection<TextItem> itemsSource = new ObservableCollection<TextItem>();
            if (!CollectionHelper.IsNullOrEmpty(selectedCollection))
            {
                foreach (var item in selectedCollection)
                {
                    // Each Tag holds the menu value. CreateStations keeps only items whose Tag is
                    // a ResMenuLRTs.
                    itemsSource.Add(new TextItem
                    {
                        Text = item.Text,
                        Tag = item.Menu
                    });
                }
            }
            ItemsSource2 = itemsSource;
            uiAction.Invoke();
        }

        public async Task SetItemsSource3(string uiText, ResMenuLRTs menu, Action uiAction)
        {
            TitleDefault2();
            TitleDefault3();

            // The trimmed text is kept in StrViews2 so CreateStations can find this station by its
            // Address. If StationView_Item_Tapped throws, neither uiAction nor the final IsRunning
            // = false is reached.
            string text = RTRunner.Trim(uiText);
            StrViews2 = text;
            Title2 = Title2 + RTRunner.Space + text;
            MenuViews2 = (int)menu;
            await LrtController.StationView_Item_Tapped(menu);

            if (CollectionHelper.IsNullOrEmpty(LrtController.ThridViewItems))
            {
                ItemsSource3 = null;
                Message1 = RtThisRunner.Res.Get("NoArrivalTime");
            }
            else
            {
                // Prefixing string.Empty turns each key into a string, so a null Dest or
                // TimeSplited sorts as an empty string. Times are compared as text, not as time
                // values.
                var orderedChannelItems =
                    from s in LrtController.ThridViewItems
                    orderby string.Empty + s.Dest ascending,
                         string.Empty + s.TimeSplited ascending
                    select s;

                if (!CollectionHelper.IsNullOrEmpty(orderedChannelItems))
                {
                    ItemsSource3 = orderedChannelItems.ToList();
                }
                else
                {
                    ItemsSource3 = null;
                }
                Message1 = string.Empty;
            }

            uiAction.Invoke();
            IsRunning = false;
        }
        #endregion

        #region Views2StationListStation Create
        public Views2StationListStation CreateStations(
            IList<TextItem> iList, IList<TextLatLon> latLons)
        {
            // Each early exit clears IsRunning before returning null: for empty items, for empty
            // coordinates, and when no item finds a coordinate.
            if (CollectionHelper.IsNullOrEmpty(iList))
            {
                IsRunning = false;
                return null;
            }

            // The last item's text is used as the Description of every station created.
            string description = iList[iList.Count - 1].Text;
            if (CollectionHelper.IsNullOrEmpty(latLons))
            {
                IsRunning = false;
                return null;
            }

            Views2StationListStation vsls = new Views2StationListStation
            {
                Stations = new List<Station>()
            };
            foreach (var item in iList)
            {
                var tag = item.Tag;
                if (tag is ResMenuLRTs)
                {
                    var rlrt = (ResMenuLRTs)tag;
                    foreach (var latLon in latLons)
                    {
                        // A coordinate matches when its EN name equals the enum name of the item's
                        // tag. Only the first match is used, and items without one are skipped.
                        if (latLon.EN == rlrt.ToString())
                        {
                            vsls.Stations.Add(Create(item, latLon, description));
                            break;
                        }
                    }
                }
            }

            if (CollectionHelper.IsNullOrEmpty(vsls.Stations))
            {
                IsRunning = false;
                return null;
            }

            // Stations get 1-based text indexes in list order. Station is the first whose Address
            // equals StrViews2 and stays null if none does.
            int index = 1;
            foreach (var station in vsls.Stations)
            {
                station.Index = index.ToString();
                if (vsls.Station == null && station.Address == StrViews2)
                {
                    vsls.Station = station;
                }
                index++;
            }
            return vsls;
        }

        /// <summary>
        /// The item text becomes the Address and the coordinate supplies latitude and longitude.
        /// </summary>
        private static Station Create(TextItem ti, TextLatLon tll, string description)
        {
            return new Station
            {
                Description = description,
                Address = ti.Text,
                Latitude = tll.Latitude,
                Longitude = tll.Longitude
            };
        }
        #endregion

        /// <summary>
        /// Trimmed text of the station tapped in SetItemsSource3, or an empty string after the
        /// resets.
        /// </summary>
        public string StrViews2
        {
            get;
            set;
        }

        /// <summary>
        /// Removes the District label and its colon from Title1 and trims the rest. For example,
        /// the label followed by a space and a zone name yields just the zone name.
        /// </summary>
        public string SplitTitle1()
        {
            if (string.IsNullOrWhiteSpace(Title1))
            {
                return string.Empty;
            }

            string district =
                $"{RtThisRunner.Res.Get("District")}{":"}";
            return (string.Empty + Title1.Replace(district, string.Empty)).Trim();
        }
    }
}
