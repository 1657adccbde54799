/*
 * Declares the contracts that split shared traffic logic from each platform's UI: a data view with
 * items and a label, search preferences, and per-company bus route and stop records keyed by
 * company_id and direction. It also declares a runner for UI-thread dispatch, list sorting and
 * de-duplication, ETA text, and embedded file reading, plus holders for bus and NLB selection
 * state. Only signatures are declared here, so all behaviour and any shared state come from the
 * implementing classes.
 */
using Microsoft.Maui.Controls.PlatformConfiguration;
using SRuntime.Runtimes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using ClassLibs.ClassLib;
using static System.Runtime.InteropServices.Marshal;

namespace HKTrafficFaceLibs.FaceLibs.Faces;

/// <summary>
/// RootGrid To Call
/// </summary>
public interface IDataView
{
    /// <summary>
    /// Untyped IEnumerable, so an implementer can bind any collection, and readers must cast items
    /// themselves.
    /// </summary>
    IEnumerable ItemsSource { get; set; }
    string LabelText { get; set; }
}

/// <summary>
/// 關於搜尋功能的參數
/// </summary>
public interface IPrefers
{
    bool IsAdvanceSearch { get; }
    double DistanceRangeKM { get; }
    bool IsRotateMap { get; }
}

/// <summary>
/// 關於巴士資料的設定
/// Watch後提供的API沒辦法同步提供給WPF/WinUI相同功能，而Watch的大小也不合乎於主流
/// Interface目的是為了指定yml檔的規格，而非公顯的Class項目
/// </summary>
public interface IPrefersBus
{
    /// <summary>
    /// 用於設定是否自動填寫之前搜尋到的路線或車站
    /// 這項目會啟動填寫BusNumber和BusStop
    /// </summary>
    bool IsAutoSelectTheRecordedRoute { get; set; }
    /// <summary>
    /// Stop-side counterpart of IsAutoSelectTheRecordedRoute.
    /// </summary>
    bool IsAutoSelectTheRecordedStop { get; set; }
    /// <summary>
    /// One stored route number per company (CTB, KMB, LWB, NLB), so switching company does not
    /// overwrite another company's record.
    /// </summary>
    string BusNumberCTB { get; set; }
    string BusNumberKMB { get; set; }
    string BusNumberLWB { get; set; }
    string BusNumberNLB { get; set; }
    /// <summary>
    /// Stored stop name per company, paired with the BusNumber properties above.
    /// </summary>
    string BusStopCTB { get; set; }
    string BusStopKMB { get; set; }
    string BusStopLWB { get; set; }
    string BusStopNLB { get; set; }

    /// <summary>
    /// 控制顯示與否右邊的文字資料小方塊（SeekPageWPF → RootGridRouteData）WPF or WinUI
    /// 以前的Ver.4.97是強制顯示，現在讓消費者自己設定
    /// WatchOS和TvOS有自動顯示的功能
    /// </summary>
    bool IsShowOrHideRouteDataLabel { get; set; }
    /// <summary>
    /// Per-company toggle, alongside the global IsShowOrHideRouteDataLabel.
    /// </summary>
    void SetShowOrHideBusLabel(TrafficDataLibs.BusLibs.company_id cid, bool show);
    /// <summary>
    /// Route and stop records are keyed by both company and direction, while the number and
    /// stop-name records take only the company.
    /// </summary>
    string GetFullRouteRecord(TrafficDataLibs.BusLibs.company_id cid, TrafficDataLibs.BusLibs.direction dir);
    string GetFullStopRecord(TrafficDataLibs.BusLibs.company_id cid, TrafficDataLibs.BusLibs.direction dir);
    string GetStopNameRecord(TrafficDataLibs.BusLibs.company_id cid);
    /// <summary>
    /// 把「路線方位」和「站名」記錄下來
    /// </summary>
    void SetFullRouteRecord(TrafficDataLibs.BusLibs.company_id cid, TrafficDataLibs.BusLibs.direction dir, string fullRoute);
    void SetFullStopRecord(TrafficDataLibs.BusLibs.company_id cid, TrafficDataLibs.BusLibs.direction dir, string fullStop);
    void SetBusNumberRecord(TrafficDataLibs.BusLibs.company_id cid, string sNum);
    void SetBusStopRecord(TrafficDataLibs.BusLibs.company_id cid, string stopName);
    /// <summary>
    /// The direction is stored as an int; ConvertDirectionRecord turns that stored value back into
    /// a direction.
    /// </summary>
    int GetDirectionRecord(TrafficDataLibs.BusLibs.company_id cid);
    /// <summary>
    /// 轉換用於記錄公司的方位
    /// </summary>
    /// <param name="record"></param>
    /// <returns></returns>
    TrafficDataLibs.BusLibs.direction ConvertDirectionRecord(int record);
}

/// <summary>求其搵路</summary>
public interface IRtThisRunner
{
    // Common
    RTRes Res { get; }
    /// <summary>
    /// The currently active menu, which is settable, unlike Res.
    /// </summary>
    ResMenuTraffices TrafficeMenu { get; set; }
    /// <summary>
    /// The synchronous main-thread call and the awaitable UIAsync overloads differ in whether a
    /// caller can await completion, take a cancellation source, or pass a control to dispatch
    /// through.
    /// </summary>
    void UIMainThread(Action action);
	System.Threading.Tasks.Task UIAsync(Action action);
	System.Threading.Tasks.Task UIAsync(Action action, CancellationTokenSource token);
	System.Threading.Tasks.Task UIAsync(Microsoft.Maui.Controls.VisualElement ctrl, Action action);
	System.Threading.Tasks.Task UIAsync(Microsoft.Maui.Controls.Element ctrl, Action action);
	void UIThread(Microsoft.Maui.Controls.VisualElement ctrl, Action action);
    TextTag GetSelectedItem(Microsoft.Maui.Controls.Picker sp);
    bool IsNetConnected();
    string IsNetConnectedString();
    /// <summary>
    /// Overloads sort the given list in place by signature; they return nothing.
    /// </summary>
    void Sort(List<Station> list);
    void Sort(List<TrafficDataLibs.BusLibs.RouteStopData> list);
    void Sort(List<TrafficDataLibs.BusLibs.StopData> list);
    void Sort(List<TrafficDataLibs.BusLibs.StopDataAdvance> list);
    /// <summary>
    /// Dup and DupNlb return a list instead of changing the input.
    /// </summary>
    List<TrafficDataLibs.BusLibs.RouteData> Dup(List<TrafficDataLibs.BusLibs.RouteData> list);
    List<Station> DupNlb(List<Station> list);
    string SplitTime(string time);
    /// <summary>
    /// The time-zone conversion is on unless the caller passes false.
    /// </summary>
    TimeSpanner EtaToMinuteString(string time, bool convertTimeZoneInfo = true);
    Task<string> GetEmbeddedFileText(string fileFullPath);
    Task<string> GetEmbeddedFileText(string nameSpace, string filename);
    /// <summary>
    /// Combines a TimeSpanner from EtaToMinuteString with a source string into display text.
    /// </summary>
    string ConcatMinutesString(TimeSpanner time, string src);
}

/// <summary>
/// 需要實作UI的娛樂別（總覽程式）
/// </summary>
public interface IRtsControl
{
    /// <summary>
    /// Shared punctuation and message pieces so every UI builds text the same way.
    /// </summary>
    string Colon { get; }
    string Space { get; }
    string ColonSpace { get; }
    string CantReadTheData { get; }
    /// <summary>
    /// Returns text, unlike the bool IsNetConnected on IRtThisRunner.
    /// </summary>
    string IsNetConnected();
}

/// <summary>
/// 當按下搜尋時所展現的東西。
/// 提供給WPF/WinUI和Avalonia兩隊伍，與RouteData一模一樣
/// Watch和Tv是用他們原生的物件型別
/// </summary>
public interface ISearchAllDataItem
{
    /// <summary>
    /// All members are read-only, so a search result cannot be edited through this interface.
    /// </summary>
    bool IsSelected { get; }
    SearchDataTypeFlags SearchDataType { get; }
    string TypeResult { get; }
    string RouteType { get; }
    string Company { get; }
    string Direction { get; }
    string Route { get; }
    string Orig { get; }
    string Dest { get; }
    string StopName { get; }
    string StopId { get; }
    string Service_type { get; }
    /// <summary>
    /// Untyped payload carried with the result for the caller to cast.
    /// </summary>
    object Tag { get; }
}

/// <summary>
/// Adds the bus-specific SelectParam to the shared index and ETA state.
/// </summary>
public interface ISelectBusTypeParam:ISelectBusTypeParamBase
{
    BusLibs.SelectBusTypeParam SelectParam { get; set; }
}

/// <summary>
/// 選取
/// </summary>
public interface ISelectBusTypeParamBase
{
	/// <summary>
	/// 選擇第幾個項目，Any run this count++
	/// Initialize is 0
	/// 為什麼要用Class形式，因為Exception跑後會強制還原成0。用Class上層結構就不會還原。
	/// </summary>
	int SearchIndex { get; set; }
	/// <summary>輸出訊息給WPF版本的MessageBox讀取用</summary>
	string EtaMessage { get; set; }
	/// <summary>這東西是原本用作可以切換不同的到站時間的同一條路線</summary>
	BusLibs.EtaParamOld EtaParamThis { get; set; }
	/// <summary>
	/// Held separately from EtaMessage.
	/// </summary>
	string EtaMsg { get; set; }
}

/// <summary>
/// NLB counterpart of ISelectBusTypeParam, with its own SelectParam type.
/// </summary>
public interface ISelectNLBTypeParam:ISelectBusTypeParamBase
{
	BusLibs.SelectNLBTypeParam SelectParam { get; set; }
}

/// <summary>
/// Lets shared code show, hide, or clear a bus label without knowing its platform control.
/// </summary>
public interface IViewBusLabel
{
    bool IsVisible { get; set; }
    void ShowRoot(bool show);
    void ClearText();
}
