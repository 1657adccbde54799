/*
 * Drives a three-step ferry timetable picker. Routes come from the FortuneFerryKey values, and
 * each route loads a tab-separated timetable from an embedded file chosen by route and UI culture.
 * The rows are filtered first by their direction column and then by their service-day column to
 * give departure times. Calls must run in order (OnLoad, ReadDirections, ReadServiceDays,
 * ReadTimes, then RemarkStrings), because each step reads the private state left by the one before
 * and clears what comes after. Results are published through Routes, Directions, ServiceDays and
 * Times as TextItem lists whose Tag fields carry the choices made so far.
 */
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using STraffic.STrafficLibs;

namespace IxraTec.ForAllLibs.ViewModels;

/// <summary>
/// Holds one timetable row's four fields as strings, named after the column order in
/// FortuneFerryDataTypes.
/// </summary>
public class FortuneFerryData
{
    public string Direction { set; get; }
    public string ServiceDay { set; get; }
    public string Time { set; get; }
    public string Remark { set; get; }
}

/// <summary>
/// 渡輪
/// </summary>
public class FFViewModel : RunTimeViewModelBase
{
    /// <summary>
    /// 必須有值
    /// </summary>
    private string File_NameSpace { set; get; }

    /// <summary>
    /// These prefixes, a language code and the extension are joined into the embedded file name.
    /// </summary>
    private const string FileName_NoExt_CentralHH = "CentralHHTimetable_";
    private const string FileName_NoExt_NTKT = "NPKTTimetable_";
    private const string FileName_NoExt_TMTO = "TMTOTimetable_";
    private const string CHS = "chs";
    private const string CHT = "cht";
    private const string ENG = "eng";
    private const string FileExt = ".csv";

    /// <summary>
    /// Builds the name by choosing a language suffix from the UI culture and a prefix from the key.
    /// For example, NTKT under CHS gives "NPKTTimetable_chs.csv", and any culture other than CHT or
    /// CHS falls back to "eng.csv". Every key other than CentralHH and NTKT, Unknown included, gets
    /// the TMTO prefix.
    /// </summary>
    private static string GetTimetableFilename(FortuneFerryKey key)
    {
        var lang = RTRunner.Ins.GetUICulture();
        var fileLangExt = lang == EvroLio.Utils.UICultureFlags.CHT ? CHT + FileExt : lang == EvroLio.Utils.UICultureFlags.CHS ? CHS + FileExt : ENG + FileExt;
        if (key == FortuneFerryKey.CentralHH) return FileName_NoExt_CentralHH + fileLangExt;
        if (key == FortuneFerryKey.NTKT) return FileName_NoExt_NTKT + fileLangExt;
        return FileName_NoExt_TMTO + fileLangExt;
    }

    /// <summary>
    ///取得中文字
    /// 以 UTF8 轉換
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static string Encode(string text)
    {
        // The text is taken as UTF-8 bytes, so Chinese and other non-ASCII characters come back
        // as they went in.
        var b1 = System.Text.Encoding.UTF8.GetBytes(text);
        if (b1 is null) return string.Empty;
        var b2 = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.UTF8, b1);
        if (b2 is null) return string.Empty;
        return System.Text.Encoding.UTF8.GetString(b2);
    }

    private List<TextItem> routes;
    private List<TextItem> directions;
    private List<TextItem> serviceDays;
    private List<TextItem> times;

    /// <summary>
    /// Holds the non-remark data lines of the current timetable, filled by ReadDirections.
    /// ReadServiceDays and ReadTimes scan these lines, and both return early while the list is null
    /// or empty.
    /// </summary>
    private IList<string> FileDatas;
    private string Direction { set; get; }
    private string ServiceDay { set; get; }
    /// <summary>
    /// Remark1 and Remark2 hold the first two "#" lines after the header. The HasRemark flags are
    /// raised only when the selected times refer to them.
    /// </summary>
    private string Remark1 { set; get; }
    private string Remark2 { set; get; }
    private bool HasRemark1 { set; get; }
    private bool HasRemark2 { set; get; }

    /// <summary>
    /// Columns are split on tabs, even though the files carry a .csv extension.
    /// </summary>
    private char SplitChar => '\t';

    /// <summary>
    /// Each member's ordinal is the column index GetString reads: Direction 0, ServiceDay 1, Time
    /// 2, Remark 3.
    /// </summary>
    private enum FortuneFerryDataTypes
    {
        Direction,
        ServiceDay,
        Time,
        Remark
    }

    /// <summary>
    /// The namespace given here is passed with each file name to GetEmbeddedFileText to locate the
    /// timetable.
    /// </summary>
    public FFViewModel(IRtThisRunner rtThisRunner, string csvFile_NameSpace) : base(rtThisRunner)
    {
        File_NameSpace = csvFile_NameSpace;
    }

    /// <summary>
    /// 在 OnAppearing 設定 
    /// </summary>
    public void OnLoad()
    {
        // If GetEnums reports an error, Routes ends up as an empty list rather than staying null.
        Routes = null;
        List<TextItem> list = new();
        // 讀列舉數值
        var ffks = EvroLio.Utils.EnumHelper.GetEnums(typeof(FortuneFerryKey));
        if (!RTRunner.IsError(ffks))
        {
            foreach (var item in ffks)
            {
                if (item is FortuneFerryKey key)
                {
                    // Unknown is skipped, and any key for which To returns blank text is also left
                    // out, so only labelled routes appear.
                    if (key != FortuneFerryKey.Unknown)
                    {
                        // 轉換為文字
                        var text = To(key);
                        if (!string.IsNullOrWhiteSpace(text))
                        {
                            // The key is kept in Tag so that a selected route can be handed back
                            // to ReadDirections.
                            list.Add(new TextItem
                            {
                                Text = text,
                                Tag = key
                            });
                        }
                    }
                }

            }
        }
        // 線路
        Routes = list;
    }

    public List<TextItem> Routes
    {
        set => SetProperty(ref routes, value);
        get => routes;
    }

    public List<TextItem> Directions
    {
        set => SetProperty(ref directions, value);
        get => directions;
    }

    public List<TextItem> ServiceDays
    {
        set => SetProperty(ref serviceDays, value);
        get => serviceDays;
    }

    public List<TextItem> Times
    {
        set => SetProperty(ref times, value);
        get => times;
    }

    private string titleDir = string.Empty;
    public string TitleDir
    {
        set => SetProperty(ref titleDir, value);
        get => titleDir;
    }

    /// <summary>
    /// 讀取服務方向
    /// </summary>
    /// <param name="key"></param>
    /// <param name="rtThisRunner"></param>
    /// <returns></returns>
    public async Task ReadDirections(FortuneFerryKey key, IRtThisRunner rtThisRunner, Action uiAction)
    {
        // 重設
        Remark1 = string.Empty;
        // Everything from the previous route is cleared first. A failed or empty load therefore
        // leaves no stale directions, days or times behind.
        Remark2 = string.Empty;
        HasRemark1 = false;
        HasRemark2 = false;
        Direction = string.Empty;
        ServiceDay = string.Empty;
        FileDatas = null;
        Directions = null;
        ServiceDays = null;
        Times = null;

        var cultureText = RTRunner.Ins.GetUICulture();
        // 取得檔名
        var fname = GetTimetableFilename(key);
        var task = rtThisRunner.GetEmbeddedFileText(File_NameSpace, fname);
        if (task == null) return;
        // Waiting through WhenAny lets the task finish without rethrowing a fault. Success is then
        // checked explicitly by TaskHelper.IsOK before Result is read.
        await Task.WhenAny(new Task[] { task });
        // 檢查回傳
        if (!EvroLio.Utils.TaskHelper.IsOK(task)) return;
        if (string.IsNullOrWhiteSpace(task.Result)) return;
        // 記錄
        await Task.WhenAny(new Task[]
        {
                SRuntime.Runtimes.SRunBase.UIAsync(()=>
                {
                    // Parsing and the Directions update happen inside the delegate handed to
                    // SRunBase.UIAsync.
                    var arr = EvroLio.Utils.StrUtils.ToListRemoveNoTextLine(task.Result, true);
                    if (EvroLio.Utils.CollectionHelper.IsNullOrEmpty(arr)) return;
                    // The counter i advances only on non-blank lines, so blank lines never count
                    // toward the two header lines being skipped.
                    var i = 0;
                    var sds = new List<string>();
                    FileDatas = new List<string>();
                    foreach (var item in arr)
                    {
                        var data = string.Empty + item;
                        data = data.Trim();

                        if (!string.IsNullOrWhiteSpace(item))
                        {
                            // 前2行標題，忽略
                            if (i >= 2)
                            {
                                // Lines starting with "#" are remarks: the first fills Remark1,
                                // the second fills Remark2, and any later ones are dropped. None
                                // of them enter FileDatas.
                                if (data.StartsWith("#"))
                                {
                                    if (string.IsNullOrWhiteSpace(Remark1))
                                    {
                                        Remark1 = data;
                                    }
                                    else
                                    {
                                        if (string.IsNullOrWhiteSpace(Remark2))
                                        {
                                            Remark2 = data;
                                        }
                                    }
                                }
                                else
                                {
                                    // 檔案資料
                                    FileDatas.Add(data);

                                    // Only the first column is collected here. For example, rows
                                    // "A\tMon-Fri\t07:00", "A\tSat\t08:00" and "B\tMon-Fri\t07:30"
                                    // give directions A, A, B, which Distinct reduces to A, B in
                                    // first-seen order.
                                    var str = GetString(data.Split(SplitChar), FortuneFerryDataTypes.Direction);
                                    if (!string.IsNullOrWhiteSpace(str))
                                    {
                                        sds.Add(str);
                                    }
                                }

                            }
                            i++;
                        }
                    }
                    // 去除重複
                    sds = sds.Distinct().ToList();
                    // If no direction is found, uiAction is not invoked and Directions stays null.
                    if (EvroLio.Utils.CollectionHelper.IsNullOrEmpty(sds)) return;
                    // 保存
                    var list = new List<TextItem>();
                    foreach (var item in sds)
                    {
                        // Tag keeps the route key, and Tag2 marks the item as a direction.
                        var its = new TextItem() { Text = item, Tag = key, Tag2 = FortuneFerryDataTypes.Direction };
                        list.Add(its);
                    }
                    Directions = list;
                    uiAction?.Invoke();
                })
        });
    }

    /// <summary>
    /// 讀取服務天數
    /// </summary>
    public void ReadServiceDays(string direction)
    {
        // A null direction becomes an empty string before trimming, which the blank check then
        // rejects.
        Direction = string.Empty + direction;
        Direction = Direction.Trim();
        ServiceDay = string.Empty;
        HasRemark1 = false;
        HasRemark2 = false;
        ServiceDays = null;
        // Days and times depend on the direction, so both are cleared before the early returns.
        Times = null;
        if (string.IsNullOrWhiteSpace(Direction)) return;
        if (EvroLio.Utils.CollectionHelper.IsNullOrEmpty(FileDatas)) return;
        // 找出符合方向的服務日期
        var arr = new List<string>();
        foreach (var item in FileDatas)
        {
            var data = string.Empty + item;
            data = data.Trim();
            if (string.IsNullOrWhiteSpace(item)) continue;
            var arrs = data.Split(SplitChar);
            var dd = GetString(arrs, FortuneFerryDataTypes.Direction);
            if (string.IsNullOrWhiteSpace(dd)) continue;
            // Matching uses exact, case-sensitive string equality on the trimmed first column.
            // With the example rows, direction "A" yields the service days Mon-Fri and Sat.
            if (dd != Direction) continue;
            // 服務日期
            var sd = GetString(arrs, FortuneFerryDataTypes.ServiceDay);
            if (string.IsNullOrWhiteSpace(sd)) continue;
            arr.Add(sd);
        }
        if (EvroLio.Utils.CollectionHelper.IsNullOrEmpty(arr)) return;
        // 去除重複
        arr = arr.Distinct().ToList();
        if (EvroLio.Utils.CollectionHelper.IsNullOrEmpty(arr)) return;
        // 保存
        var list = new List<TextItem>();
        foreach (var item in arr)
        {
            var its = new TextItem() { Text = item, Tag = Direction };
            list.Add(its);
        }
        ServiceDays = list;
    }

    /// <summary>
    /// Returns true at the first non-blank entry that contains the remark marker as a substring,
    /// and returns false for a null or empty list.
    /// </summary>
    private bool HasRemark(List<string> src, string remark)
    {
        if (EvroLio.Utils.CollectionHelper.IsNullOrEmpty(src)) return false;
        foreach (var item in src)
        {
            if (string.IsNullOrWhiteSpace(item)) continue;
            if (item.Contains(remark))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 讀取時間
    /// </summary>
    /// <param name="serviceDay"></param>
    public void ReadTimes(string serviceDay)
    {
        ServiceDay = string.Empty + serviceDay;
        ServiceDay = ServiceDay.Trim();
        HasRemark1 = false;
        HasRemark2 = false;
        Times = null;
        // Both FileDatas and Direction must already be set by the earlier steps, or no times are
        // produced.
        if (EvroLio.Utils.CollectionHelper.IsNullOrEmpty(FileDatas)) return;
        if (string.IsNullOrWhiteSpace(Direction)) return;
        if (string.IsNullOrWhiteSpace(ServiceDay)) return;
        // 找出符合方向與服務日期的時間
        var arr = new List<string>();
        foreach (var item in FileDatas)
        {
            var data = string.Empty + item;
            data = data.Trim();
            if (string.IsNullOrWhiteSpace(item)) continue;
            var arrs = data.Split(SplitChar);
            var dir = GetString(arrs, FortuneFerryDataTypes.Direction);
            var sd = GetString(arrs, FortuneFerryDataTypes.ServiceDay);
            if (string.IsNullOrWhiteSpace(dir)) continue;
            if (string.IsNullOrWhiteSpace(sd)) continue;
            if (dir == Direction && sd == ServiceDay)
            {
                var tt = GetString(arrs, FortuneFerryDataTypes.Time);
                var rm = GetString(arrs, FortuneFerryDataTypes.Remark);

                if (!string.IsNullOrWhiteSpace(tt))
                {
                    // Trailing dots are cut from the time, and the remark column is appended after
                    // a space. For example, "07:00." with remark "#1" becomes "07:00 #1". A row
                    // without a remark column gives "07:00 ", because GetString returns empty.
                    arr.Add(tt.TrimEnd('.') + " " + rm);
                }            
            }
        }
        // A flag is raised only when some time carries the marker and the matching remark text was
        // loaded. Without that text, a stray "#1" shows nothing.
        if (HasRemark(arr, "#1"))
        {
            if (!string.IsNullOrWhiteSpace(Remark1))
            {
                HasRemark1 = true;
            }
        }
        if (HasRemark(arr, "#2"))
        {
            if (!string.IsNullOrWhiteSpace(Remark2))
            {
                HasRemark2 = true;
            }
        }
        // 去除重複
        arr = arr.Distinct().ToList();
        if (EvroLio.Utils.CollectionHelper.IsNullOrEmpty(arr)) return;
        // 保存
        var list = new List<TextItem>();
        foreach (var item in arr)
        {
            // Each time keeps both the direction and the service day, so the item records the full
            // selection path.
            var its = new TextItem() { Text = item, Tag = Direction, Tag2 = ServiceDay };
            list.Add(its);
        }
        Times = list;
    }

    /// <summary>
    /// 取得提示
    /// </summary>
    /// <returns></returns>
    public string RemarkStrings()
    {
        var str = string.Empty;
        if (HasRemark1)
        {
            if (!string.IsNullOrWhiteSpace(Remark1))
            {
                str = Remark1;
            }
        }
        if (HasRemark2)
        {
            if (!string.IsNullOrWhiteSpace(Remark2))
            {
                if (!string.IsNullOrWhiteSpace(str))
                {
                    str += Environment.NewLine + Remark2;
                }
                else
                {
                    str = Remark2;

                }
            }
        }
        return str;
    }

    /// <summary>
    /// Builds a route label by joining localized resource parts with " - ". CentralHH has two
    /// parts, NTKT three and TMTO four. Any other key returns the empty string, which OnLoad then
    /// skips.
    /// </summary>
    private string To(FortuneFerryKey key)
    {
        var str = string.Empty;
        switch (key)
        {
            case FortuneFerryKey.CentralHH:
                var keys0 = new FortuneFerrySingleKey[] { FortuneFerrySingleKey.CentralHH_0, FortuneFerrySingleKey.CentralHH_1 };
                str = RtThisRunner.Res.Get(keys0[0]) + " - " + RtThisRunner.Res.Get(keys0[1]);
                break;
            case FortuneFerryKey.NTKT:
                var keys1 = new FortuneFerrySingleKey[] { FortuneFerrySingleKey.NTKT_0, FortuneFerrySingleKey.NTKT_1, FortuneFerrySingleKey.NTKT_2 };
                str = RtThisRunner.Res.Get(keys1[0]) + " - " + RtThisRunner.Res.Get(keys1[1]) + " - " + RtThisRunner.Res.Get(keys1[2]);
                break;
            case FortuneFerryKey.TMTO:
                var keys2 = new FortuneFerrySingleKey[] { FortuneFerrySingleKey.TMTO_0, FortuneFerrySingleKey.TMTO_1, FortuneFerrySingleKey.TMTO_2, FortuneFerrySingleKey.TMTO_3 };
                str = RtThisRunner.Res.Get(keys2[0]) + " - " + RtThisRunner.Res.Get(keys2[1]) + " - " + RtThisRunner.Res.Get(keys2[2]) + " - " + RtThisRunner.Res.Get(keys2[3]);
                break;
        }
        return str;
    }

    /// <summary>
    /// 取出指定資料
    /// </summary>
    /// <param name="arrs"></param>
    /// <param name="dataType"></param>
    /// <returns></returns>
    private static string GetString(string[] arrs, FortuneFerryDataTypes dataType)
    {
        var str = string.Empty;
        if (!EvroLio.Utils.CollectionHelper.IsNullOrEmpty(arrs))
        {
            var len0 = arrs.Length;
            if (len0 <= 0) return str;
            var idx = (int)dataType;
            if (idx >= 0 && idx < len0)
            {
                str = RTRunner.Trim(arrs[idx]);
            }
        }
        return str;
    }
}
