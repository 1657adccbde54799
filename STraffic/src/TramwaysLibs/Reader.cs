/*
 * Fetches the tram main-route and tram-stop CSV files in the current UI language and fills
 * observable collections from them. Each Read builds a URL from a folder, a file prefix and the
 * lowercased language from GetLang, downloads the text, strips a leading UTF-8 BOM and passes it
 * to the matching Add. Add treats the first accepted line as the header, stored in the titles
 * collection, and every later line as a record. Each line loses its quote characters, is split on
 * commas and must yield three non-blank trimmed fields, or it is dropped. GetLatLons separately
 * returns a fixed table of stop names with coordinates.
 */
using System.Collections.ObjectModel;
using EvroLio.Utils;
using EvroLio.Utils.Webs;

namespace STraffic.STrafficLibs.TramwaysLibs;

/// <summary>
/// 電車
/// https://data.gov.hk/tc-data/dataset/hk-emsd-tramways-main_routes
/// </summary>
public class Reader : CsvFileReaderBase
{
    /// <summary>
    /// Maps RTRunner.Ins.UICulture to SC, TC or EN, lowercased, for the file name. Any culture
    /// other than zh_CN and zh_TW falls through to EN.
    /// </summary>
    private string GetLang()
    {
        return RTRunner.Ins.UICulture switch
        {
            UICultureFlags.zh_CN => SC.ToLower(),
            UICultureFlags.zh_TW => TC.ToLower(),
            _ => EN.ToLower(),
        };
    }

    /// <summary>
    /// Downloads the main-route CSV and appends its header to titles and its records to routes.
    /// Neither collection is cleared, so calling this twice adds the same rows again.
    /// </summary>
    public async Task Read(
        ObservableCollection<TramMainRoute> routes,
        ObservableCollection<TitleMainRoute> titles
    )
    {
        // Runs before GetLang reads RTRunner.Ins.UICulture, so the file language is chosen after
        // this call.
        RTRunner.Ins.GetUICulture();

        // The pieces are joined in this order: route folder, file prefix, language, Dot, Csv. For
        // example, with UICulture zh_TW the language piece is TC lowercased.
        string url = Url_MainRouteBase + FileName_MainRoute_Base + GetLang() + Dot + Csv;
        // A new WebUtils is made for each download. Nothing here catches exceptions, so any
        // exception from ReadStringAsync reaches the caller of Read.
        string str = await new WebUtils().ReadStringAsync(url);
        // 去掉BOM
        if (
            !string.IsNullOrWhiteSpace(str)
            && str.StartsWith(RTRunner.Ins.Utf8Bom, StringComparison.Ordinal)
        )
            str = str.Remove(0, RTRunner.Ins.Utf8Bom.Length);
        // The ordinal StartsWith check above compares the exact BOM characters; without the
        // removal they would stay at the front of the first header field. Blank text still reaches
        // Add, which returns at once.
        Add(str, routes, titles);
    }

    /// <summary>
    /// Blank text, an empty line list or a single line adds nothing. The counter id selects the
    /// parser: 0 means the header parser, and 1 or more means the record parser.
    /// </summary>
    private void Add(
        string t,
        ObservableCollection<TramMainRoute> routes,
        ObservableCollection<TitleMainRoute> titles
    )
    {
        if (string.IsNullOrWhiteSpace(t))
            return;
        var items = t.ToListRemoveNoTextLine(true);
        if (items.IsNullOrEmpty())
            return;
        // A file with a header and no data rows returns here, so titles is left unchanged as well
        // as routes.
        if (items.Count <= 1)
            return;
        // id advances only after the header parses. A header line that fails to parse hits
        // continue before id++, so the following line is tried as the header instead. For records
        // the skip changes nothing because id is already 1 or more.
        int id = 0;
        foreach (var item in items)
        {
            // Every double quote in the whole line is removed before splitting, so quoted and
            // unquoted fields are read the same way.
            string newStr = item.Replace(ReplaceStr, string.Empty);
            // "巴士號碼","起點站","終點站"
            if (id == 0)
            {
                var title = ParseOneTitleMainRoute(newStr);
                if (title == null)
                    continue;
                titles.Add(title);
            }

            // This check follows the header branch without else, but id does not change inside
            // that branch, so one line never reaches both parsers.
            if (id >= 1)
            {
                var obj = ParseOneMainRoute(newStr);
                if (obj == null)
                    continue;
                routes.Add(obj);
            }

            id++;
        }
    }

    /// <summary>
    /// 解析的資訊是: "巴士號碼","起點站","終點站"
    /// </summary>
    private TramMainRoute? ParseOneMainRoute(string v)
    {
        if (string.IsNullOrWhiteSpace(v))
            return null;
        string[] data = v.Split(SplitChar);
        if (data.IsNullOrEmpty())
            return null;
        if (data.Length < SplitDataCount_MainRoute)
            return null;

        // Fields are trimmed before the blank checks below. A row such as 7, ,X therefore has an
        // empty StartPoint and returns null, and Add skips it.
        string n = string.Empty + data[0];
        n = n.Trim();
        string sPoint = string.Empty + data[1];
        sPoint = sPoint.Trim();
        string ePoint = string.Empty + data[2];
        ePoint = ePoint.Trim();
        // 去頭尾空格後是否為空
        if (string.IsNullOrWhiteSpace(n))
            return null;
        if (string.IsNullOrWhiteSpace(sPoint))
            return null;
        if (string.IsNullOrWhiteSpace(ePoint))
            return null;

        return new TramMainRoute { TramNumber = n, StartPoint = sPoint, EndPoint = ePoint };
    }

    /// <summary>
    /// Applies the same field rules as ParseOneMainRoute to the header line, so the column names
    /// become TramNumber, StartPoint and EndPoint. A header with a blank column name returns null,
    /// and Add then tries the next line as the header.
    /// </summary>
    private TitleMainRoute? ParseOneTitleMainRoute(string v)
    {
        if (string.IsNullOrWhiteSpace(v))
            return null;
        string[] data = v.Split(SplitChar);
        if (data.IsNullOrEmpty())
            return null;
        if (data.Length < SplitDataCount_MainRoute)
            return null;

        string n = string.Empty + data[0];
        n = n.Trim();
        string sPoint = string.Empty + data[1];
        sPoint = sPoint.Trim();
        string ePoint = string.Empty + data[2];
        ePoint = ePoint.Trim();
        // 去頭尾空格後是否為空
        if (string.IsNullOrWhiteSpace(n))
            return null;
        if (string.IsNullOrWhiteSpace(sPoint))
            return null;
        if (string.IsNullOrWhiteSpace(ePoint))
            return null;

        return new TitleMainRoute { TramNumber = n, StartPoint = sPoint, EndPoint = ePoint };
    }

    /// <summary>
    /// https://data.gov.hk/tc-data/dataset/hk-emsd-tramways-summary_tram_stops
    /// </summary>
    public async Task Read(
        ObservableCollection<TramStop> stops,
        ObservableCollection<TitleStop> titles,
        Type resourcesClass,
        Type typeOfMainPage
    )
    {
        // Follows the same download steps as the main-route Read, using the stop folder and file
        // prefix. resourcesClass and typeOfMainPage play no part in the request; they only reach
        // each TramStop built by ParseOneStop.
        RTRunner.Ins.GetUICulture();

        string url = Url_StopBase + FileName_Stop_Base + GetLang() + Dot + Csv;
        string str = await new WebUtils().ReadStringAsync(url);
        // 去掉BOM
        if (
            !string.IsNullOrWhiteSpace(str)
            && str.StartsWith(RTRunner.Ins.Utf8Bom, StringComparison.Ordinal)
        )
            str = str.Remove(0, RTRunner.Ins.Utf8Bom.Length);
        // Headers go to titles and records to stops, and neither collection is cleared first.
        Add(str, stops, titles, resourcesClass, typeOfMainPage);
    }

    /// <summary>
    /// Uses the same line loop as the main-route Add, with the stop parsers. The two type arguments
    /// are passed unchanged to every record.
    /// </summary>
    private void Add(
        string t,
        ObservableCollection<TramStop> stops,
        ObservableCollection<TitleStop> titles,
        Type resourcesClass,
        Type typeOfMainPage
    )
    {
        if (string.IsNullOrWhiteSpace(t))
            return;
        var items = t.ToListRemoveNoTextLine(true);
        if (items.IsNullOrEmpty())
            return;
        if (items.Count <= 1)
            return;
        int id = 0;
        foreach (var item in items)
        {
            string newStr = item.Replace(ReplaceStr, string.Empty);
            // "方向","站ID","站名"
            if (id == 0)
            {
                var title = ParseOneTitleStop(newStr);
                if (title == null)
                    continue;
                titles.Add(title);
            }

            if (id >= 1)
            {
                // Each record gets its own TramStop holding the two types, which DirectionToEswn
                // later uses to look up direction texts.
                var obj = ParseOneStop(newStr, resourcesClass, typeOfMainPage);
                if (obj == null)
                    continue;
                stops.Add(obj);
            }

            id++;
        }
    }

    /// <summary>
    /// 解析的資訊是: "方向","站ID","站名"
    /// </summary>
    private TramStop? ParseOneStop(string v, Type resourcesClass, Type typeOfMainPage)
    {
        // The stop file is also read as three columns (direction, stop ID and stop name), with the
        // same minimum count as the route file.
        if (string.IsNullOrWhiteSpace(v))
            return null;
        string[] data = v.Split(SplitChar);
        if (data.IsNullOrEmpty())
            return null;
        if (data.Length < SplitDataCount_MainRoute)
            return null;

        string dir = string.Empty + data[0];
        dir = dir.Trim();
        string sNumber1 = string.Empty + data[1];
        sNumber1 = sNumber1.Trim();
        string sName = string.Empty + data[2];
        sName = sName.Trim();
        // 去頭尾空格後是否為空
        if (string.IsNullOrWhiteSpace(dir))
            return null;
        if (string.IsNullOrWhiteSpace(sNumber1))
            return null;
        if (string.IsNullOrWhiteSpace(sName))
            return null;

        // Direction keeps the raw file text. It is only mapped to a compass value when
        // DirectionToEswn is read.
        return new TramStop(resourcesClass, typeOfMainPage)
        {
            Direction = dir,
            StopNumber = sNumber1,
            StopName = sName,
        };
    }

    /// <summary>
    /// Header counterpart of ParseOneStop: it runs the same three-field checks but builds a
    /// TitleStop, which needs no resource types.
    /// </summary>
    private TitleStop? ParseOneTitleStop(string v)
    {
        if (string.IsNullOrWhiteSpace(v))
            return null;
        string[] data = v.Split(SplitChar);
        if (data.IsNullOrEmpty())
            return null;
        if (data.Length < SplitDataCount_MainRoute)
            return null;

        string dir = string.Empty + data[0];
        dir = dir.Trim();
        string sNumber1 = string.Empty + data[1];
        sNumber1 = sNumber1.Trim();
        string sName = string.Empty + data[2];
        sName = sName.Trim();
        // 去頭尾空格後是否為空
        if (string.IsNullOrWhiteSpace(dir))
            return null;
        if (string.IsNullOrWhiteSpace(sNumber1))
            return null;
        if (string.IsNullOrWhiteSpace(sName))
            return null;

        return new TitleStop
        {
            Direction = dir,
            StopNumber = sNumber1,
            StopName = sName,
        };
    }

    /// <summary>
    /// Builds a new list from fixed data on every call. Each entry gives an English name, a
    /// Traditional Chinese name and a Simplified Chinese name, then latitude and longitude.
    /// </summary>
    public static List<TextLatLon> GetLatLons()
    {
        // Two runs of entries are separated by a blank line. Names such as Chai Wan Road appear in
        // both runs with slightly different coordinates, so matching by name can return more than
        // one entry.
        return new List<TextLatLon>
        {
            new("Shau Kei Wan Terminus", "筲箕灣總站", "筲箕湾总站", 22.277881672517708, 114.23004758911877),
            new("Chai Wan Road", "柴灣道", "柴湾道", 22.277240585813367, 114.22896035330587),
            new("Sun Sing Street", "新成街", "新成街", 22.280018532167034, 114.22544127372421),
            new("Hoi Foo Street", "海富街", "海富街", 22.280515579928718, 114.22444739613125),
            new("Holy Cross Path", "聖十字徑", "圣十字径", 22.281204385261496, 114.22260920962484),
            new("Tai Hong Street", "太康街", "太康街", 22.283082689211074, 114.22115291223011),
            new("Tai Koo Shing Road", "太古城道", "太古城道", 22.2840765217489, 114.22041300106734),
            new("Kornhill", "康山", "康山", 22.284594143678362, 114.21603192604442),
            new("Shipyard Lane", "船塢里", "船坞里", 22.28463232061076, 114.21388494340844),
            new("Mount Parker Road", "柏架山道", "柏架山道", 22.28482228223722, 114.21211016798169),
            new("Finnie Street", "芬尼街", "芬尼街", 22.288588259236672, 114.20988301556939),
            new("Java Road", "渣華道", "渣华道", 22.290717835566916, 114.20911290592437),
            new("Healthy Street East", "健康東街", "健康东街", 22.291715381107128, 114.20750826290343),
            new("Healthy Street West", "健康西街", "健康西街", 22.292104131288973, 114.20522826729619),
            new("Tin Chiu Street", "電照街", "电照街", 22.29196874861421, 114.20355767790853),
            new("Shu Kuk Street", "書局街", "书局街", 22.291290008597446, 114.20073883946284),
            new("North Point Terminus", "北角總站", "北角总站", 22.291070766432135, 114.19892926729607),
            new("North Point Road", "北角道", "北角道", 22.29061409169591, 114.19715900909966),
            new("Fortress Hill", "炮台山", "炮台山", 22.289162139644958, 114.19433282496705),
            new("Jupiter Street", "木星街", "木星街", 22.28670339868873, 114.19288991020198),
            new("Lau Li Street", "琉璃街", "琉璃街", 22.28460037789633, 114.19278292496692),
            new("Lau Sin Street", "留仙街", "留仙街", 22.282749857612593, 114.19221723846036),
            new("Victoria Park", "維多利亞公園", "维多利亚公园", 22.28039878423706, 114.18927461186628),
            new("Shelter Street", "信德街", "信德街", 22.27984079079406, 114.18751573353576),
            new("Causeway Bay Terminus", "銅鑼灣總站", "铜锣湾总站", 22.27928898526247, 114.18697080962474),
            new("Pennington Street", "邊寧頓街", "边宁顿街", 22.279500457383616, 114.18654849613131),
            new("Paterson Street", "百德新街", "百德新街", 22.280037943663267, 114.18549806176641),
            new("Foo Ming Street", "富明街", "富明街", 22.2793733852625, 114.18292593846024),
            new("Leighton Road", "禮頓道", "礼顿道", 22.27703851389331, 114.18241778200344),
            new("Broadwood Road", "樂活道", "乐活道", 22.27416048935858, 114.18369544571773),
            new("Wong Nai Chung Road", "黃泥涌道", "黄泥涌道", 22.271896358914674, 114.18468249319982),
            new("Happy Valley Terminus", "跑馬地總站", "跑马地总站", 22.269791270999875, 114.18414280962452),
            new("Colonial Cemetery", "天主教墳場", "天主教坟场", 22.271729985266433, 114.18024499613107),
            new("Queen's Road East", "皇后大道東", "皇后大道东", 22.2748065875912, 114.17935949184641),
            new("Morrison Hill Road", "摩利臣山道", "摩利臣山道", 22.27750961269591, 114.18273488814788),
            new("Tin Lok Lane", "天樂里", "天乐里", 22.278547885262874, 114.17963170962472),
            new("Canal Road West", "堅拿道西", "坚拿道西", 22.2793735410402, 114.18121998078924),
            new("Tonnochy Road", "杜老誌道", "杜老志道", 22.278163190812442, 114.17759606724807),
            new("Burrows Street", "巴路士街", "巴路士街", 22.27722225722311, 114.17591589613127),
            new("O'Brien Road", "柯布連道", "柯布连道", 22.27655725717623, 114.17299906729572),
            new("Swatow Street", "汕頭街", "汕头街", 22.276383883083096, 114.1719862176626),
            new("Gresson Street", "機利臣街", "机利臣街", 22.277134936320813, 114.17007936080502),
            new("Arsenal Street", "軍器廠街", "军器厂街", 22.27774612925734, 114.1684669961312),
            new("Admiralty MTR Station", "金鐘港鐵站", "金钟港铁站", 22.278275057297208, 114.16451453846022),
            new("Cotton Tree Drive", "紅棉道", "红棉道", 22.279126794526736, 114.16303343313243),
            new("Bank Street", "銀行街", "银行街", 22.280751155174016, 114.15985706558983),
            new("Pedder Street", "畢打街", "毕打街", 22.282207056707175, 114.15747781601743),
            new("Pottinger Street", "砵甸乍街", "砵甸乍街", 22.283453871667145, 114.15653723108187),
            new("Gilman Street", "機利文街", "机利文街", 22.28549092006584, 114.15451610301685),
            new("Man Wah Lane", "文華里", "文华里", 22.28630718471545, 114.15293634986472),
            new("Western Market Terminus", "上環 (西港城) 總站", "上环 (西港城) 总站", 22.286869928832076, 114.15071687023836),
            new("Macau Ferry Terminal", "港澳碼頭", "港澳码头", 22.287781018077755, 114.14989088156334),
            new("Connaught Road West", "干諾道西", "干诺道西", 22.287906634551554, 114.14875679307015),
            new("Sutherland Street", "修打蘭街", "修打兰街", 22.287705030666334, 114.1460670384604),
            new("Eastern Street", "東邊街", "东边街", 22.28790354711701, 114.14342774458761),
            new("Western Street", "西邊街", "西边街", 22.287866889696318, 114.14108013887567),
            new("Water Street", "水街", "水街", 22.2874802215332, 114.13910366290192),
            new("Whitty Street", "屈地街", "屈地街", 22.28678971759129, 114.13641559840936),
            new("Hill Road", "山道", "山道", 22.28714976530231, 114.13422039991418),
            new("Whitty Street Depot (Shing Sai Road) passenger alight only", "屈地街電車廠(城西道)只落客",
                "屈地街电车厂(城西道)只落客", 22.28816029088641, 114.13786984714866),
            new("Whitty Street Depot", "屈地街電車廠", "屈地街电车厂", 22.288160887571927, 114.13789667978622),
            new("Queen's Road West", "皇后大道西", "皇后大道西", 22.286427670285267, 114.13213789439772),
            new("Kennedy Town Praya", "堅尼地城海傍", "坚尼地城海傍", 22.284359681676186, 114.13032471284284),
            new("Sands Street", "山市街", "山市街", 22.28349595419978, 114.12939130381618),
            new("Smithfield", "士美菲路", "士美菲路", 22.28346614207187, 114.1287675102712),
            new("Davis Street", "爹核士街", "爹核士街", 22.283049065004377, 114.12696506455842),

            new("Chai Wan Road", "柴灣道", "柴湾道", 22.27755375283865, 114.22920702080499),
            new("Nam Hong Street", "南康街", "南康街", 22.279118101546967, 114.22612293846028),
            new("Sai Wan Ho Depot", "西灣河電車廠", "西湾河电车厂", 22.280527827803446, 114.2259298190839),
            new("Hoi Foo Street", "海富街", "海富街", 22.28043615744954, 114.22443666729576),
            new("Tai On Street", "太安街", "太安街", 22.282241123130625, 114.22186799770323),
            new("Tai Hong Street", "太康街", "太康街", 22.28303820237973, 114.22115399613133),
            new("Tai Koo Shing Road", "太古城道", "太古城道", 22.284066257705394, 114.22038703846042),
            new("Kornhill", "康山", "康山", 22.28461360774396, 114.21602100084702),
            new("Shipyard Lane", "船塢里", "船坞里", 22.284634757745454, 114.213873067296),
            new("Mount Parker Road", "柏架山道", "柏架山道", 22.284823351059043, 114.21209208026399),
            new("Finnie Street", "芬尼街", "芬尼街", 22.288556930786847, 114.20989199613147),
            new("Java Road", "渣華道", "渣华道", 22.290601675984657, 114.20910873417073),
            new("Healthy Street East", "健康東街", "健康东街", 22.291730246555097, 114.20746893661199),
            new("Healthy Street West", "健康西街", "健康西街", 22.292114058272762, 114.20522826729619),
            new("Tin Chiu Street", "電照街", "电照街", 22.291948894625282, 114.20362205092161),
            new("Shu Kuk Street", "書局街", "书局街", 22.291273680793665, 114.20068327777068),
            new("North Point Road", "北角道", "北角道", 22.29048066003048, 114.19706616790836),
            new("Chun Yeung Street", "春秧街", "春秧街", 22.291133770530454, 114.19674077607395),
            new("Fortress Hill", "炮台山", "炮台山", 22.289122430866936, 114.19431136729604),
            new("Jupiter Street", "木星街", "木星街", 22.28670920596285, 114.19292617499512),
            new("Wing Hing Street", "永興街", "永兴街", 22.284991902794953, 114.19280996729593),
            new("Hing Fat Street", "興發街", "兴发街", 22.281717980235832, 114.19110714286178),
            new("Victoria Park", "維多利亞公園", "维多利亚公园", 22.28047221134863, 114.18924676452569),
            new("Shelter Street", "信德街", "信德街", 22.279647148274027, 114.18799511978081),
            new("Paterson Street", "百德新街", "百德新街", 22.279842430006248, 114.18557462884343),
            new("Percival Street", "波斯富街", "波斯富街", 22.280059557422963, 114.18296706729579),
            new("Canal Road West", "堅拿道西", "坚拿道西", 22.279333829481928, 114.18124143846025),
            new("Tonnochy Road", "杜老誌道", "杜老志道", 22.27823179991031, 114.17767946473346),
            new("Fleming Road", "菲林明道", "菲林明道", 22.277075485423417, 114.1753200614485),
            new("O'Brien Road", "柯布連道", "柯布连道", 22.27653740099867, 114.17299906729572),
            new("Luard Road", "盧押道", "卢押道", 22.276441804466728, 114.17190812977947),
            new("Fenwick Street", "分域街", "分域街", 22.27735423477025, 114.1699725790943),
            new("Arsenal Street", "軍器廠街", "军器厂街", 22.27774612925734, 114.16844553846018),
            new("Admiralty MTR Station", "金鐘港鐵站", "金钟港铁站", 22.278275057297208, 114.16453599613126),
            new("Murray Road", "美利道", "美利道", 22.27978205740347, 114.16171299613127),
            new("Bank Street", "銀行街", "银行街", 22.28055734156408, 114.16007289103538),
            new("Ice House Street", "雪廠街", "雪厂街", 22.28113989563565, 114.15856502373177),
            new("Pedder Street", "畢打街", "毕打街", 22.28188241205662, 114.15784576215745),
            new("Jubilee Street", "租庇利街", "租庇利街", 22.28478065417732, 114.15563548990553),
            new("Gilman Street", "機利文街", "机利文街", 22.285484265944707, 114.15452266316987),
            new("Hillier Street", "禧利街", "禧利街", 22.286669475958888, 114.15180536460738),
            new("Western Market Terminus", "上環 (西港城) 總站", "上环 (西港城) 总站", 22.2868825446842, 114.15069224243433),
            new("Macau Ferry Terminal", "港澳碼頭", "港澳码头", 22.28785505952977, 114.14979067580084),
            new("Queen Street", "皇后街", "皇后街", 22.287677745161943, 114.1468686716618),
            new("Eastern Street", "東邊街", "东边街", 22.287843844906536, 114.1434864283436),
            new("Western Street", "西邊街", "西边街", 22.2879441259361, 114.14108486061366),
            new("Water Street", "水街", "水街", 22.28747881052466, 114.13912512057296),
            new("Whitty Street", "屈地街", "屈地街", 22.286802309303155, 114.13646414652689),
            new("Shek Tong Tsui Terminus", "石塘咀總站", "石塘咀总站", 22.287135230585708, 114.13505449613152),
            new("Hill Road", "山道", "山道", 22.28715505591901, 114.13424983313276),
            new("Queen's Road West", "皇后大道西", "皇后大道西", 22.286511515757372, 114.13217156545991),
            new("Holland Street", "荷蘭街", "荷兰街", 22.284505658363145, 114.13046848525909),
            new("North Street", "北街", "北街", 22.28340874759746, 114.12873305081327),
            new("Kennedy Town Terminus", "堅尼地城總站", "坚尼地城总站", 22.28299883068278, 114.12620292633824),
        };
    }

    /// <summary>
    /// Folder part of the main-route URL; Read appends the file prefix, language and extension.
    /// </summary>
    private string Url_MainRouteBase { get; } = "https://static.data.gov.hk/tramways/datasets/main_routes/";

    /// <summary>
    /// Folder part of the stop URL, completed the same way in the stop Read.
    /// </summary>
    private string Url_StopBase { get; } = "https://static.data.gov.hk/tramways/datasets/tram_stops/";

    private string FileName_MainRoute_Base { get; } = "tramways_main_routes_";

    private string FileName_Stop_Base { get; } = "summary_tram_stops_";

    /// <summary>
    /// Minimum number of fields a line must split into. All four parsers use it, route and stop
    /// alike.
    /// </summary>
    private int SplitDataCount_MainRoute { get; } = 3;

    /// <summary>
    /// Every comma in a line starts a new field, because quotes are removed before splitting.
    /// </summary>
    private char SplitChar { get; } = ',';

    /// <summary>
    /// Removed from each whole line in Add before it is split.
    /// </summary>
    private string ReplaceStr { get; } = "\"";
}
