/*
 * Loads ferry timetable CSV text, either from an embedded resource or from a web address. The
 * first parsed line becomes a title and the later lines become routes, as Text5Item objects. Each
 * line needs four non-blank comma-separated fields. The first three fields are also converted to
 * enum codes and stored in the tags. The static helpers map those codes to localized labels
 * through RTRes, and ParseType builds a list of distinct, labelled choices of one code kind for a
 * picker.
 */
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using System.Runtime.CompilerServices;
using ClassLibs.ClassLib;
using EvroLio.Utils;
using EvroLio.Utils.Webs;

namespace STraffic.STrafficLibs.ChuenKeeFerryLibs;

public class Reader
{
    string Url { get; } = "http://fortuneferry.com.hk/csv";
    /// <summary>
    /// Prefix for embedded resource names; the file name is appended to it with no separator.
    /// </summary>
    string CsvFile_NameSpace { get; set; }
    /// <summary>
    /// Every usable line must split into exactly this field count, checked through
    /// CollectionHelper.
    /// </summary>
    int SplitDataCount { get; } = 4;
    char SplitChar { get; } = ',';

    public Reader(
       string csvFile_NameSpace)
    {
        CsvFile_NameSpace = csvFile_NameSpace;
    }

    /// <summary>
    /// Concatenates the prefix and the file name, so a prefix ending in a dot with a file name
    /// "a.csv" gives "prefix.a.csv".
    /// </summary>
    private async Task<string> ReadEmbeddedFile(IRtThisRunner rtThisRunner, string fileName)
    {
        var pathName = CsvFile_NameSpace + fileName;
        return await rtThisRunner.GetEmbeddedFileText(pathName);
    }

    /// <summary>
    /// Both read methods append to the lists passed in and never clear them.
    /// </summary>
    public async Task ReadOffline(
        IList<Text5Item> routes,
        IList<Text5Item> titles,
        IRtThisRunner rtThisRunner
        , string fileName)
    {
        var csvText = await ReadEmbeddedFile(rtThisRunner, fileName);
        Add(csvText, routes, titles);
    }

    public async Task ReadOnline(
        IList<Text5Item> routes,
        IList<Text5Item> titles)
    {
        var str = Url;
        var webUtils = new WebUtils();
        // A null or blank download adds nothing, because Add returns early.
        var val = await webUtils.ReadStringAsync(str);
        Add(val, routes, titles);
    }

    /// <summary>
    /// Needs at least two lines, a title plus one route; otherwise nothing is added.
    /// </summary>
    private void Add(
        string? t
        , IList<Text5Item> routes
        , IList<Text5Item> titles)
    {
        if (string.IsNullOrWhiteSpace(t)) return;
        var list = StrUtils.ToListRemoveNoTextLine(t, true);
        if (list.IsNullOrEmpty()) return;
        if (list.Count <= 1) return;
        var index = 0;
        // index is advanced only after a line parses, since continue skips the increment. The
        // first line that parses therefore goes to titles, and every later parsed line goes to
        // routes.
        foreach (var text in list)
        {
            if (index == 0)
            {
                var item5 = ParseOne(text);
                if (item5==null)
                {
                    continue;
                }
                titles.Add(item5);
            }
            if (index>=1)
            {
                var item5 = ParseOne(text);
                if (item5 == null)
                {
                    continue;
                }
                routes.Add(item5);
            }

            index++;
        }
    }

    /// <summary>
    /// Splits one CSV line into four trimmed fields and returns null if any field is blank. Column
    /// 1 gives the route type, column 2 the date type and column 3 the start type, while column 4
    /// is kept only as text.
    /// </summary>
    private Text5Item? ParseOne(string v)
    {
        var sp = CollectionHelper.Split(v, SplitChar);
        if (CollectionHelper.IsNullOrLengthError(sp, SplitDataCount)) return null;
        var item1 = StrUtils.Trim(sp[0]);
        var item2 = StrUtils.Trim(sp[1]);
        var item3 = StrUtils.Trim(sp[2]);
        var item4 = StrUtils.Trim(sp[3]);
        if (string.IsNullOrWhiteSpace(item1)) return null;
        if (string.IsNullOrWhiteSpace(item2)) return null;
        if (string.IsNullOrWhiteSpace(item3)) return null;
        if (string.IsNullOrWhiteSpace(item4)) return null;
        return new Text5Item()
        {
            Text = item1
            ,Text2 = item2
            ,Text3 = item3
            ,Text4 = item4
            ,Tag = ToRouteType(item1)
            ,Tag2 = ToDateType(item2)
            ,Tag3 = ToRouteStartType(item3)
        };
    }

    /// <summary>
    /// Trims and uppercases before comparing with enum names, so " ww " becomes "WW" and maps to
    /// DateType.WW. Blank or unknown text gives None.
    /// </summary>
    public static DateType ToDateType(string src)
    {
        var ss = StrUtils.Trim(src).ToUpper();
        if (string.IsNullOrWhiteSpace(ss)) return DateType.None;
        if (ss == DateType.W.ToString()) return DateType.W;
        if (ss == DateType.WW.ToString()) return DateType.WW;
        if (ss == DateType.S.ToString()) return DateType.S;
        return DateType.None;
    }
    /// <summary>
    /// Accepts only "L" or "K" after trimming and uppercasing; anything else gives None.
    /// </summary>
    public static RouteType ToRouteType(string src)
    {
        var ss = StrUtils.Trim(src).ToUpper();
        if (string.IsNullOrWhiteSpace(ss)) return RouteType.None;
        if (ss == RouteType.K.ToString()) return RouteType.K;
        if (ss == RouteType.L.ToString()) return RouteType.L;
        return RouteType.None;
    }
    /// <summary>
    /// Accepts only "A" or "S" after trimming and uppercasing; anything else gives None.
    /// </summary>
    public static RouteStartType ToRouteStartType(string src)
    {
        var ss = StrUtils.Trim(src).ToUpper();
        if (string.IsNullOrWhiteSpace(ss)) return RouteStartType.None;
        if (ss == RouteStartType.A.ToString()) return RouteStartType.A;
        if (ss == RouteStartType.S.ToString()) return RouteStartType.S;
        return RouteStartType.None;
    }

    /// <summary>
    /// Looks up the localized label for a date code; None and unknown values give an empty string.
    /// </summary>
    public static string To(DateType src, RTRes res)
    {

        switch (src)
        {
            case DateType.None:
                break;
            case DateType.W:
                return res.Get(ResKey.松鶴樓天星朝朝尾朝船時);
            case DateType.WW:
                return res.Get(ResKey.DateType_WW);
            case DateType.S:
                return res.Get(ResKey.DateType_S);
            default:
                break;
        }
        return string.Empty;
    }
    /// <summary>
    /// Maps route codes L and K to their resource texts; any other value gives an empty string.
    /// </summary>
    public static string To(RouteType src, RTRes res)
    {

        switch (src)
        {
            case RouteType.L:
                return res.Get(ResKey.乘客航線七條);
            case RouteType.K:
                return res.Get(ResKey.乘客航線八條);
            default:
                break;
        }
        return string.Empty;
    }
    /// <summary>
    /// Maps start codes A and S to their resource texts; any other value gives an empty string.
    /// </summary>
    public static string To(RouteStartType src, RTRes res)
    {
        switch (src)
        {
            case RouteStartType.A:
                return res.Get(ResKey.香港仔開出時間);
            case RouteStartType.S:
                return res.Get(ResKey.小西灣開出時間);
            default:
                break;
        }
        return string.Empty;
    }

    /// <summary>
    /// Builds picker items from the Text2 column of every row. It removes duplicate strings,
    /// converts each remaining value with the converter for dataType, drops values that convert to
    /// None, and labels the rest through To. For DateType, values W, W and S give two items, tagged
    /// W and S.
    /// </summary>
    public static IList<TextItem> ParseType(
        ChuenKeeFerryDataType dataType,
        IList<Text5Item> src,
        RTRes res
        )
    {
        var r = new List<TextItem>();
        if (src.IsNullOrEmpty<Text5Item>()) return r;
        var list=new List<string>();
        foreach (var item in src)
        {
            list.Add(item.Text2);
        }
        // Distinct compares the raw strings, so duplicates are removed before conversion.
        list = list.Distinct().ToList();
        if (list.IsNullOrEmpty()) return r;
        switch (dataType)
        {
            case ChuenKeeFerryDataType.RouteType:
                foreach (var item in list)
                {
                    var sItem = ToRouteType(item);
                    if (sItem == ChuenKeeFerryLibs.RouteType.None) continue;
                    var desc = To(sItem, res);
                    r.Add(new TextItem()
                    {
                        Text = desc,
                        Tag = sItem
                    });
                }
                break;
            case ChuenKeeFerryDataType.DateType:
                foreach (var item in list)
                {
                    var sItem = ToDateType(item);
                    if (sItem == ChuenKeeFerryLibs.DateType.None) continue;
                    var desc = To(sItem, res);
                    r.Add(new TextItem()
                    {
                        Text = desc,
                        Tag = sItem
                    });
                }
                break;
            // The default branch handles RouteStartType and any other dataType value.
            default:
                foreach (var item in list)
                {
                    var sItem = ToRouteStartType(item);
                    if (sItem == ChuenKeeFerryLibs.RouteStartType.None) continue;
                    var desc = To(sItem, res);
                    r.Add(new TextItem()
                    {
                        Text = desc,
                        Tag = sItem
                    });
                }
                break;
        }
        return r;
    }
    /// <summary>
    /// Same mapping as the overload above, but it reads each item's Text instead of Text2.
    /// </summary>
    public  static IList<TextItem> ParseType(
        ChuenKeeFerryDataType dataType,
        IList<TextItem> src
        , RTRes res
    )
    {
        var r = new List<TextItem>();
        if (src.IsNullOrEmpty()) return r;
        var list=new List<string>();
        foreach (var item in src)
        {
            list.Add(item.Text);
        }
        list = list.Distinct().ToList();
        if (list.IsNullOrEmpty()) return r;
        switch (dataType)
        {
            case ChuenKeeFerryDataType.RouteType:
                foreach (var item in list)
                {
                    var sItem = ToRouteType(item);
                    if (sItem == ChuenKeeFerryLibs.RouteType.None) continue;
                    var desc = To(sItem, res);
                    r.Add(new TextItem()
                    {
                        Text = desc,
                        Tag = sItem
                    });
                }
                break;
            case ChuenKeeFerryDataType.DateType:
                foreach (var item in list)
                {
                    var sItem = ToDateType(item);
                    if (sItem == ChuenKeeFerryLibs.DateType.None) continue;
                    var desc = To(sItem, res);
                    r.Add(new TextItem()
                    {
                        Text = desc,
                        Tag = sItem
                    });
                }
                break;
            default:
                foreach (var item in list)
                {
                    var sItem = ToRouteStartType(item);
                    if (sItem == ChuenKeeFerryLibs.RouteStartType.None) continue;
                    var desc = To(sItem, res);
                    r.Add(new TextItem()
                    {
                        Text = desc,
                        Tag = sItem
                    });
                }
                break;
        }
        return r;
    }

}
