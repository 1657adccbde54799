/*
 * Gathers UI helpers shared by pages. A few instance members use an IRtThisRunner for localized
 * strings, a network check and opening a settings page. Most members are static helpers.
 * CreateDataTemplate attaches a tap recognizer whose parameter is bound to the view's own binding
 * context, and GetTapped, GetTappedTextItem and related methods unpack that parameter or the
 * sender in tap handlers. GetViewsItemToStationList matches tagged list items against coordinates
 * read from an embedded file and builds a numbered station list. The Create* factories size new
 * labels from idiom-specific font resources.
 */
using ClassLibs.ClassLib;
using GuiView.Libs.Views;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using HKTrafficFaceLibs.FaceLibs.MtrLibs.MTR;
using Microsoft.Maui.Controls;
using EvroLio.Utils;
using EvroLio.Utils.Classes;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.MtrLibs.MTR;

namespace IxraTec.ForAllLibs;

public class RtsControl : IRtsControl
{
    private IRtThisRunner RtThisRunner { get; set; }


    public string Colon
    {
        get
        {
            return ':'.ToString();
        }
    }

    public string Space
    {
        get
        {
            return ' '.ToString();
        }
    }

    public string ColonSpace
    {
        get
        {
            // Yields ": " (a colon followed by a space).
            return this.Colon + Space;
        }
    }

    public string CantReadTheData
    {
        get
        {
            return RtThisRunner.Res.Get("CantReadTheData");
        }
    }

    public string FailNetConnectedString
    {
        get
        {
            return RtThisRunner.Res.Get(BusLang.NoNetConnected);
        }
    }

    public RtsControl(IRtThisRunner rtThisRunner)
    {
        RtThisRunner = rtThisRunner;
    }

    /// <summary>
    /// Also updates the label: it shows the localized no-network message, or is cleared when
    /// connected.
    /// </summary>
    public bool IsNetConnected(Label lbNetErrorMsg)
    {
        if (!RtThisRunner.IsNetConnected())
        {
            lbNetErrorMsg.Text = this.FailNetConnectedString;
            return false;
        }
        lbNetErrorMsg.Text = string.Empty;
        return true;
    }

    /// <summary>
    /// An empty string means connected. Otherwise the localized no-network message is returned.
    /// </summary>
    public string IsNetConnected()
    {
        if (!RtThisRunner.IsNetConnected())
        {
            return FailNetConnectedString;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns without navigating when Locked reports the locker as held. Otherwise the push is
    /// queued on the UI thread, and the locker is released right after queuing, before the push
    /// itself runs. PushPage also dispatches to the main thread itself.
    /// </summary>
    public void GotoSettingaPage(ObjectLocker ClickLocker, ContentPage PageSettings)
    {
        if (ObjectLocker.Locked(ClickLocker))
        {
            return;
        }
        RtThisRunner
            .UIMainThread(() => { PushPageHelper.Ins.PushPage(PageSettings, false); });
        ObjectLocker.UnLocked(ClickLocker);
    }

    public void GotoSettingaPage(ContentPage PageSettings)
    {
        RtThisRunner
            .UIMainThread(() => { PushPageHelper.Ins.PushPage(PageSettings, false); });
    }

    /// <summary>
    /// Example: 5 items at 40 gives 200, or 240 when appendOneItemHeight adds room for one more
    /// row. The product is computed in int before it becomes double.
    /// </summary>
    public static double CalcListViewHeight(int itemCount, int definedHeight, bool appendOneItemHeight)
    {
        int iHeight = definedHeight;
        double i = 0.0;
        if (appendOneItemHeight)
        {
            i = ((itemCount + 1) * iHeight);
        }
        else
        {
            i = (itemCount * iHeight);
        }
        return i;
    }

    /// <summary>
    /// Stops the activity indicator and releases the locker so the next action can take it.
    /// </summary>
    public static void OnCatchAiTimerLocker(
                      string fn,
                      ActivityIndicator ai, ObjectLocker locker)
    {
        ai.IsRunning = false;
        ObjectLocker.UnLocked(locker);
    }

    public static void OnCatchAiTimer(string fn, ActivityIndicator ai)
    {
        ai.IsRunning = false;
    }

    public static void StopAiTimerLocker(ActivityIndicator ai, ObjectLocker locker)
    {
        ai.IsRunning = false;
        ObjectLocker.UnLocked(locker);
    }

    public static void StopAiTimerLocker(string fn, ActivityIndicator ai, ObjectLocker locker)
    {
        ai.IsRunning = false;
        ObjectLocker.UnLocked(locker);
        WriteLineFinlishFunc(fn);
    }

    public static void StopAiTimer(ActivityIndicator ai)
    {
        ai.IsRunning = false;
    }

    public static void StopAiTimer(string fn, ActivityIndicator ai)
    {
        ai.IsRunning = false;
        WriteLineFinlishFunc(fn);
    }

    public static bool IsLocked(string fn, ObjectLocker locker)
    {
        if (ObjectLocker.Locked(locker))
        {
            return true;
        }
        return false;
    }

    public static void UnLocked(ObjectLocker locker)
    {
        ObjectLocker.UnLocked(locker);
    }

    public static void WriteLineFinlishFunc(string fn)
    {
    }

    public static string ErrorNoItems(RTRes Res)
    {
        return Res.Get(BusLang.ErrorNoItems);
    }

    public static string NoNetConnected(RTRes Res)
    {
        return Res.Get(BusLang.NoNetConnected);
    }

    public static string Stop(RTRes Res)
    {
        return Res.Get(BusLang.Stop);
    }

    /// <summary>
    /// Joins the localized Stop text and the no-items text with a single space.
    /// </summary>
    public static string StopErrorNoItems(RTRes Res)
    {
        return Res.Get(BusLang.Stop) + ' '.ToString() + ErrorNoItems(Res);
    }

    /// <summary>
    /// A null src, or one that is not a T, gives default(T), which is null for reference types and
    /// zero-like for value types.
    /// </summary>
    public static T? SourceIsObject<T>(object src)
    {
        if (src != null)
        {
            if (src is T v)
            {
                return v;
            }
        }
        return default(T);
    }

    /// <summary>
    /// Binding CommandParameter to "." passes the view's BindingContext, the data item, as
    /// TappedEventArgs.Parameter. That is the value GetTappedTextItem and GetTapped&lt;T&gt; read
    /// back.
    /// </summary>
    public static ContentView CreateDataTemplate(ContentView view,
               EventHandler<TappedEventArgs> handler)
    {
        var v = new TapGestureRecognizer
        {
            NumberOfTapsRequired = 1
        };
        v.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".", BindingMode.TwoWay);
        v.Tapped += handler;
        view.GestureRecognizers.Add(v);
        return view;
    }

    /// <summary>
    /// Same as the ContentView version, but the recognizer goes on the cell's inner View, so that
    /// View must already be set.
    /// </summary>
    public static ViewCell CreateDataTemplate(ViewCell view,
               EventHandler<TappedEventArgs> handler)
    {
        var v = new TapGestureRecognizer
        {
            NumberOfTapsRequired = 1
        };
        v.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".", BindingMode.TwoWay);
        v.Tapped += handler;
        view.View.GestureRecognizers.Add(v);
        return view;
    }

    /// <summary>
    /// Returns null unless the event is a TappedEventArgs whose Parameter is a TextItem, as set up
    /// by CreateDataTemplate.
    /// </summary>
    public static TextItem? GetTappedTextItem(EventArgs e)
    {
        if (e is TappedEventArgs e1)
        {
            if (e1.Parameter is TextItem item)
            {
                return item;
            }
        }
        return null;
    }

    public static TextItemLabelTapped? GetTappedTextItemLabel(Object? sender)
    {
        TextItemLabelTapped? src =
            sender as TextItemLabelTapped;
        if (src != null)
        {
            return src;
        }
        return null;
    }

    /// <summary>
    /// Reads the item from the sender label's Tag, not from the event arguments.
    /// </summary>
    public static TextItem? GetTappedSenderTextItem(Object? sender)
    {
        TextItemLabelTapped? src =
            sender as TextItemLabelTapped;
        if (src != null)
        {
            if (src.Tag is TextItem item)
            {
                return item;
            }
        }
        return null;
    }

    public static T? GetTapped<T>(EventArgs e)
    {
        if (e is TappedEventArgs e1)
        {
            if (e1.Parameter is T item)
            {
                return item;
            }
        }
        return default(T);
    }

    public static T? GetTappedSender<T>(Object? sender)
    {
        if (sender is T src)
        {
            return src;
        }
        return default(T);
    }

    /// <summary>
    /// For list taps the data item comes from the cell's BindingContext.
    /// </summary>
    public static T? GetListViewTapped<T>(object? sender)
    {
        if (sender is ViewCell src)
        {
            if (src.BindingContext is T item)
            {
                return item;
            }
        }
        return default(T);
    }

    /// <summary>
    /// Returns null in three cases: iList is empty, the embedded file gives no coordinates, or no
    /// item matched a coordinate row. Otherwise Stations is numbered in iList order and Station
    /// holds the match for Views2Text, if any.
    /// </summary>
    public static async Task<Views2StationListStation?>
                         GetViewsItemToStationList(
                         IRtThisRunner rtThisRunner,
                         IList<TextItem> iList,
                         MtrReader Reader,
                         string fullMTR_FileName,
                         string Views2Text)
    {
        Views2StationListStation stationListStation =
            new Views2StationListStation();

        if (CollectionHelper.IsNullOrEmpty(iList))
        {
            return null;
        }

        string description = string.Empty;
        // The last item's Text becomes the Description of every station built below.
        description = iList[iList.Count - 1].Text;

        IList<TextLatLon>? textLatLons = await
              Reader.ReadEmbeddedFileTo(fullMTR_FileName, rtThisRunner);

        if (CollectionHelper.IsNullOrEmpty(textLatLons))
        {
            return null;
        }

        stationListStation.Stations = new List<Station>();

        // Only items whose Tag is one of the six station types are considered. Each takes the
        // first coordinate row whose EN equals the tag's ToString. Items with other tags, or with
        // no matching row, are skipped.
        foreach (var i in iList)
        {
            if (i.Tag is AirportExpressSta airportExpressSta)
            {
                foreach (var t in textLatLons)
                {
                    if (t.EN == airportExpressSta.ToString())
                    {
                        stationListStation.Stations.Add(Create(i, t, description));
                        break;
                    }
                }
            }

            if (i.Tag is TungChungSta tungChungSta)
            {
                foreach (var t in textLatLons)
                {
                    if (t.EN == tungChungSta.ToString())
                    {
                        stationListStation.Stations.Add(Create(i, t, description));
                        break;
                    }
                }
            }

            if (i.Tag is WestRailSta westRailSta)
            {
                foreach (var t in textLatLons)
                {
                    if (t.EN == westRailSta.ToString())
                    {
                        stationListStation.Stations.Add(Create(i, t, description));
                        break;
                    }
                }
            }

            if (i.Tag is TseungKwanOSta tseungKwanOSta)
            {
                foreach (var t in textLatLons)
                {
                    if (t.EN == tseungKwanOSta.ToString())
                    {
                        stationListStation.Stations.Add(Create(i, t, description));
                        break;
                    }
                }
            }

            if (i.Tag is TuenMaLineSta tuenMaLineSta)
            {
                foreach (var t in textLatLons)
                {
                    if (t.EN == tuenMaLineSta.ToString())
                    {
                        stationListStation.Stations.Add(Create(i, t, description));
                        break;
                    }
                }
            }

            if (i.Tag is EastRailSta eastRailSta)
            {
                foreach (var t in textLatLons)
                {
                    if (t.EN == eastRailSta.ToString())
                    {
                        stationListStation.Stations.Add(Create(i, t, description));
                        break;
                    }
                }
            }
        }

        if (CollectionHelper.IsNullOrEmpty(stationListStation.Stations))
        {
            return null;
        }

        // Indexes are 1-based strings. Example: 4 items with 2 matches gives "1" and "2".
        int NO = 1;
        foreach (var s in stationListStation.Stations)
        {
            s.Index = NO.ToString();
            NO++;
        }

        // Station stays null when Views2Text is blank or no station Address, which is the item
        // text, equals the trimmed text. On duplicates, the first match wins.
        string findStation = StrUtils.Trim(Views2Text);

        if (!string.IsNullOrWhiteSpace(findStation))
        {
            foreach (var s in stationListStation.Stations)
            {
                if (s.Address == findStation)
                {
                    stationListStation.Station = s;
                    break;
                }
            }
        }

        return stationListStation;
    }

    /// <summary>
    /// Address comes from the list item's text, and the position comes from the matched coordinate
    /// row.
    /// </summary>
    private static Station Create(TextItem ti, TextLatLon tll, string description)
    {
        Station item = new Station()
        {
            Description = description,
            Address = ti.Text
        };
        // Coord
        item.Latitude = tll.Latitude;
        item.Longitude = tll.Longitude;
        return item;
    }

    /// <summary>
    /// Example: the defaults give 400, or 500 when the UI culture is EN.
    /// </summary>
    public static double GetCultureMinWidth(double min = 400.0, bool addEngMinWidth = true)
    {
        double v = min;

        if (addEngMinWidth &&
            RTRunner.Ins.GetUICulture() == EvroLio.Utils.UICultureFlags.EN)
        {
            v += 100.0;
        }

        return v;
    }

    /// <summary>
    /// The font size comes from the idiom-specific resource for resFontSize. When that is not
    /// positive, neither the font size nor the minimum width is applied, even if
    /// labelMinimumWidthRequest is positive.
    /// </summary>
    public static TextItemLabelTapped CreateTextItemLabelTapped(
             string resFontSize, double labelMinimumWidthRequest = 0.0)
    {
        var v = new TextItemLabelTapped();
        double sizeFont = ResourcesReseterBase.
            GetResourceDictionaryOnIdiomDouble(resFontSize);
        if (sizeFont > 0.0)
        {
            v.LabelFontSize = sizeFont;
            if (labelMinimumWidthRequest > 0.0)
            {
                v.LabelMinimumWidthRequest = labelMinimumWidthRequest;
            }
        }
        return v;
    }

    /// <summary>
    /// Same sizing rules as CreateTextItemLabelTapped, for the WinUI label type.
    /// </summary>
    public static TextItemLabelTappedWinUI CreateTextItemLabelTappedWinUI(
             string resFontSize, double labelMinimumWidthRequest = 0.0)
    {
        var v = new TextItemLabelTappedWinUI();
        double sizeFont = ResourcesReseterBase.
            GetResourceDictionaryOnIdiomDouble(resFontSize);
        if (sizeFont > 0.0)
        {
            v.LabelFontSize = sizeFont;
            if (labelMinimumWidthRequest > 0.0)
            {
                v.LabelMinimumWidthRequest = labelMinimumWidthRequest;
            }
        }
        return v;
    }

    /// <summary>
    /// Same sizing rules as CreateTextItemLabelTapped, applied to a DistrictView.
    /// </summary>
    public static DistrictView CreateDistrictView(
             string resFontSize, double labelMinimumWidthRequest = 0.0)
    {
        var v = new DistrictView();
        double sizeFont = ResourcesReseterBase.
            GetResourceDictionaryOnIdiomDouble(resFontSize);
        if (sizeFont > 0.0)
        {
            v.LabelFontSize = sizeFont;
            if (labelMinimumWidthRequest > 0.0)
            {
                v.LabelMinimumWidthRequest = labelMinimumWidthRequest;
            }
        }
        return v;
    }
}
