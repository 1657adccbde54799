/*
 * Builds the light-rail station menus and fills the arrival list shown for a chosen station. The
 * constructor must run first, because it creates Res, the resource lookup that every later step
 * uses for localized names and texts. OnLoad turns six fixed groups of ResMenuLRTs values into
 * localized menu rows, with one collection per group in ZoneItems. Each tap handler resolves a
 * station and awaits LrtReader.Get for it. It then sets TitleThridView from the reply's system
 * time and refills ThridViewItems with copied routes whose arrival text is localized, skipping
 * platforms marked as ended or holding no routes.
 */
using STraffic.STrafficLibs.Values;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils;
using EvroLio.Utils.Classes;
using STraffic.STrafficLibs.MtrLibs;
using STraffic.STrafficLibs.MtrLibs.LRT;

namespace STraffic.STrafficLibs.Controllers
{
    /// <summary>
    /// ThridViewItems and TitleThridView raise change notifications when they are replaced. Routes
    /// added to the existing ThridViewItems collection rely on ObservableCollection's own events
    /// instead.
    /// </summary>
    public class Lrt : NotifyPropertyChangedBase, ILrt
    {
        private string PN { get; } = nameof(Lrt);
        public LrtReader Reader { get; private set; } = new LrtReader();
        private System.Type resourcesClass;
        private System.Type typeOfMainPage;
        public Lrt(Type resourcesClass, Type typeOfMainPage)
        {
            ResourcesClass = resourcesClass;
            TypeOfMainPage = typeOfMainPage;
            // Res is built from both types, so it is created only after both have been assigned.
            Res = RTRes.Create(ResourcesClass, TypeOfMainPage);
        }
        System.Type ResourcesClass { get { return resourcesClass; } set { resourcesClass = value; OnPropertyChanged(); } }
        System.Type TypeOfMainPage { get { return typeOfMainPage; } set { typeOfMainPage = value; OnPropertyChanged(); } }
        private RTRes Res { get; set; }

        private ObservableCollection<TextItem> zoneTexts = new ObservableCollection<TextItem>();
        /// <summary>
        /// OnLoad appends groups to this list in place, so no change notification fires for them.
        /// The setter notifies only when the whole list is replaced.
        /// </summary>
        private List<ObservableCollection<UIMenuText>> zoneItems = new List<ObservableCollection<UIMenuText>>();
        /// <summary>
        /// This is the shared output of all three tap handlers. Each handler clears it before
        /// refilling, so only the routes of the latest station remain.
        /// </summary>
        private ObservableCollection<Route> thridViewItems = new ObservableCollection<Route>();
        private string titleThridView = _.DefaultValue;

        public ObservableCollection<TextItem> ZoneTexts { get => zoneTexts; private set { zoneTexts = value; OnPropertyChanged(nameof(zoneTexts)); } }
        public List<ObservableCollection<UIMenuText>> ZoneItems { get => zoneItems; private set { zoneItems = value; OnPropertyChanged(); } }
        public ObservableCollection<Route> ThridViewItems { get => thridViewItems; set { thridViewItems = value; OnPropertyChanged(); } }
        public string TitleThridView { get => titleThridView; set { titleThridView = value; OnPropertyChanged(); } }

        private bool IsLog { get; } = false;

        public void OnLoad()
        {
            // Each array becomes one collection in ZoneItems. The order of the arrays fixes the
            // group order, and the order inside each array fixes the row order within its group.
            ResMenuLRTs[] zones = new ResMenuLRTs[]{ 
                ResMenuLRTs.LungMun, ResMenuLRTs.LightRailDepot, ResMenuLRTs.Butterfly, ResMenuLRTs.MelodyGarden, ResMenuLRTs.TuenMunFerryPier
                ,ResMenuLRTs.KinSang, ResMenuLRTs.TinKing, ResMenuLRTs.LeungKing, ResMenuLRTs.SanWai, ResMenuLRTs.SamShing
            };
            ResMenuLRTs[] zones2 = new ResMenuLRTs[]{ 
                ResMenuLRTs.TsingShanTsuen,ResMenuLRTs.TsingWun,ResMenuLRTs.PuiTo,ResMenuLRTs.TownCentre,ResMenuLRTs.HingTsak,ResMenuLRTs.OnTing
                ,ResMenuLRTs.Affluence,ResMenuLRTs.PrimeView,ResMenuLRTs.FungTei,ResMenuLRTs.YauOi,ResMenuLRTs.ChoyYeeBridge,ResMenuLRTs.HoTin
                ,ResMenuLRTs.TuenMun,ResMenuLRTs.KinOn,ResMenuLRTs.ShanKingSouth,ResMenuLRTs.ShekPai,ResMenuLRTs.ShanKingNorth
                ,ResMenuLRTs.TuenMunHospital,ResMenuLRTs.SiuHong,ResMenuLRTs.KeiLun,ResMenuLRTs.ChingChung
            };
            ResMenuLRTs[] zones3 = new ResMenuLRTs[] { ResMenuLRTs.SiuLun, ResMenuLRTs.GoodviewGarden,ResMenuLRTs.TuenMunSwimmingPool,ResMenuLRTs.SiuHei,ResMenuLRTs.NganWai,ResMenuLRTs.TaiHingSouth,
            ResMenuLRTs.TaiHingNorth,ResMenuLRTs.MingKum,ResMenuLRTs.LamTei,ResMenuLRTs.NaiWai,ResMenuLRTs.ChungUkTsuen,ResMenuLRTs.HungShuiKiu};
            ResMenuLRTs[] zones4 = new ResMenuLRTs[] { ResMenuLRTs.TongFongTsuen, ResMenuLRTs.TinShuiWai,ResMenuLRTs.PingShan,ResMenuLRTs.HangMeiTsuen,ResMenuLRTs.TinWu,ResMenuLRTs.Locwood,
            ResMenuLRTs.TinYiu,ResMenuLRTs.Chestwood,ResMenuLRTs.ChungFu,ResMenuLRTs.TinFu,ResMenuLRTs.TinWing,ResMenuLRTs.TinYuet,
            ResMenuLRTs.TinSau };
            ResMenuLRTs[] zones5 = new ResMenuLRTs[] { ResMenuLRTs.ShuiPinWai, ResMenuLRTs.FungNinRoad,ResMenuLRTs.HongLokRoad,ResMenuLRTs.TaiTongRoad,ResMenuLRTs.YuenLong };
            ResMenuLRTs[] zones6 = new ResMenuLRTs[] { ResMenuLRTs.Ginza,ResMenuLRTs.TinTsz,ResMenuLRTs.TinYat,ResMenuLRTs.WetlandPark,ResMenuLRTs.TinHeng,ResMenuLRTs.TinChak,ResMenuLRTs.TinShing };


            // A fresh collection is made for every group because Add stores the exact instance it
            // is given; reusing one instance would put every station into a single collection
            // referenced six times. Each call to OnLoad appends six more groups, so calling it
            // twice leaves twelve.
            ObservableCollection<UIMenuText> c1 = new ObservableCollection<UIMenuText>();
            Add(c1, ZoneItems, zones);
            c1 = new ObservableCollection<UIMenuText>();
            Add(c1, ZoneItems, zones2);
            c1 = new ObservableCollection<UIMenuText>();
            Add(c1, ZoneItems, zones3);
            c1 = new ObservableCollection<UIMenuText>();
            Add(c1, ZoneItems, zones4);
            c1 = new ObservableCollection<UIMenuText>();
            Add(c1, ZoneItems, zones5);
            c1 = new ObservableCollection<UIMenuText>();
            Add(c1, ZoneItems, zones6);
        }

        /// <summary>
        /// Builds a platform label for the current UI culture. In either Chinese culture the
        /// light-rail name and the platform word surround the number; otherwise the platform word
        /// comes first. For i = 3 in a non-Chinese culture the result is the PlatformName text, a
        /// space and 3.
        /// </summary>
        public string FormatTextItemText(int i)
        {
            string txt = _.DefaultValue;

            UICultureFlags f = RTRunner.Ins.UICulture;
            if (f == UICultureFlags.ZHHant || f == UICultureFlags.ZHHans)
                txt = Res.Get(ResKey.LrtName) + ' ' + i + ' ' + Res.Get(ResKey.PlatformName);
            else
                txt = Res.Get(ResKey.PlatformName) + ' ' + i;

            return txt;
        }
        /// <summary>
        /// Same layout as FormatTextItemText but with an A after the number. For i = 3 in a
        /// non-Chinese culture the result is the platform word, a space and 3A.
        /// </summary>
        public string FormatTextItemTextA(int i)
        {
            string txt = _.DefaultValue;

            UICultureFlags f = RTRunner.Ins.UICulture;

            if (f == UICultureFlags.ZHHant || f == UICultureFlags.ZHHans)
                txt = Res.Get(ResKey.LrtName) + ' ' + i + "A" + ' ' + Res.Get(ResKey.PlatformName);
            else
                txt = Res.Get(ResKey.PlatformName) + ' ' + i + "A";

            return txt;
        }

        /// <summary>
        /// Resolves each menu value to its localized name through Res and appends one UIMenuText
        /// per value to zs, in array order. It then appends zs itself to resultZoneItems.
        /// </summary>
        private void Add(ObservableCollection<UIMenuText> zs, List<ObservableCollection<UIMenuText>> resultZoneItems, ResMenuLRTs[] zones)
        {
            if (IsLog)
            {
                foreach (ResMenuLRTs s in zones)
                {
                    string resName = Res.Get(s);

                    zs.Add(new UIMenuText() { Text = resName, Menu = s });
                }

                resultZoneItems.Add(zs);

                return;
            }

            foreach (ResMenuLRTs s in zones)
            {
                string resName = Res.Get(s);

                zs.Add(new UIMenuText() { Text = resName, Menu = s });
            }

            resultZoneItems.Add(zs);
        }

        [System.Obsolete("not used private to protected", true)]
        protected System.Array GetLrtMenus()
        {
            return EvroLio.Utils.EnumHelper.GetEnums(typeof(ResMenuLRTs));
        }

        /// <summary>
        /// Clears the route list before checking the event, so even a tap that carries no
        /// UIMenuText leaves the list empty. Returns the UIMenuText held in
        /// TappedEventArgs.Parameter, or null when e is not a TappedEventArgs or the parameter is
        /// of another type.
        /// </summary>
        private static UIMenuText? IsTappedEventUIMenuTextOK(IList<Route> item, EventArgs e)
        {
            if (item != null)
                item.Clear();

            TappedEventArgs? x = e as TappedEventArgs;
            if (x == null)
                return null;

            UIMenuText? rn = x.Parameter as UIMenuText;
            if (rn == null)
                return null;

            return rn;
        }

        public async Task FirstView_Item_Tapped(EventArgs e)
        {
            UIMenuText? rn = IsTappedEventUIMenuTextOK(ThridViewItems, e);
            if (rn == null)
                return;

            // A null reply ends the handler with the list already cleared and the previous title
            // kept.
            JsonResult? jr = await LrtReader.Get(rn.Menu);
            if (jr == null)
                return;

            // Concatenating before Trim turns a null SysTime into a string, so the bound title is
            // set to a string rather than null.
            TitleThridView = (_.DefaultValue + jr.SysTime).Trim();

            if (!CollectionHelper.IsNullOrEmpty<RouteData>(jr.PlatformList))
            {
                foreach (RouteData v in jr.PlatformList)
                {
                    // Platforms whose service has ended, and platforms without routes, add
                    // nothing.
                    if (v.IsEndServiceStatus)
                        continue;

                    if (CollectionHelper.IsNullOrEmpty<Route>(v.Routes))
                        continue;

                    foreach (var r in v.Routes)
                    {
                        // Each route is copied and given ArrivalDeparture text localized through
                        // Res. Unlike the two handlers below, this one does not set
                        // IsTitleVisable.
                        Route newR = new Route(r) { ArrivalDeparture = r.ArrivalDepartureCulture(Res) };

                        ThridViewItems.Add(newR);
                    }
                }
            }
        }

        /// <summary>
        /// Runs for a TextItem selection. Only a Tag holding a ResMenuLRTs triggers a fetch; any
        /// other Tag, or a null item, leaves the list empty.
        /// </summary>
        public async Task FirstView_Item_Tapped(TextItem e)
        {
            ThridViewItems.Clear();

            TextItem? selectedItem = e;
            if (selectedItem == null)
                return;

            JsonResult? jr = null;
            if (selectedItem.Tag is ResMenuLRTs s)
            {
                jr = await LrtReader.Get(s);
            }

            if (jr == null)
                return;

            TitleThridView = (_.DefaultValue + jr.SysTime).Trim();

            if (!CollectionHelper.IsNullOrEmpty<RouteData>(jr.PlatformList))
            {
                foreach (RouteData v in jr.PlatformList)
                {
                    if (v.IsEndServiceStatus)
                        continue;

                    if (CollectionHelper.IsNullOrEmpty<Route>(v.Routes))
                        continue;

                    // i counts routes within one platform and restarts at 0 for each platform, so
                    // only the first route of every platform shows its title. A platform with
                    // three routes gives true, false, false, and the next platform starts with
                    // true again.
                    int i = 0;
                    foreach (var r in v.Routes)
                    {
                        Route newR = new Route(r) { ArrivalDeparture = r.ArrivalDepartureCulture(Res) };

                        if (i == 0)
                        {
                            newR.IsTitleVisable = true;
                        }
                        else if (i > 0)
                        {
                            newR.IsTitleVisable = false;
                        }

                        ThridViewItems.Add(newR);
                        ++i;
                    }
                }
            }
            
        }

        /// <summary>
        /// Fetches by station value directly and fills the list the same way as the TextItem
        /// overload, including one visible title per platform.
        /// </summary>
        public async Task StationView_Item_Tapped(ResMenuLRTs e)
        {
            ThridViewItems.Clear();

            JsonResult? jr = null;
            jr = await LrtReader.Get(e);

            if (jr == null)
                return;

            TitleThridView = (_.DefaultValue + jr.SysTime).Trim();

            if (!CollectionHelper.IsNullOrEmpty<RouteData>(jr.PlatformList))
            {
                foreach (RouteData v in jr.PlatformList)
                {
                    if (v.IsEndServiceStatus)
                        continue;

                    if (CollectionHelper.IsNullOrEmpty<Route>(v.Routes))
                        continue;

                    int i = 0;
                    foreach (var r in v.Routes)
                    {
                        Route newR = new Route(r) { ArrivalDeparture = r.ArrivalDepartureCulture(Res) };

                        if(i == 0)
                        {
                            newR.IsTitleVisable = true;
                        }
                        else if(i > 0)
                        {
                            newR.IsTitleVisable = false;
                        }

                        ThridViewItems.Add(newR);
                        ++i;
                    }
                }
            }
        }
    }
}
