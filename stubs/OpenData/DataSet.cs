// Data of the open-data stand-in (see Program.cs). Everything listed here comes from the program
// itself: its bundled files (BusStop/src/HKTrafficLibs/Files) and, for the MTR line-station
// pairing and the Light Rail station ids, its enums in HKTrafficFaceLibs/src. The
// stand-in adds only what the real services know and the program does not ship: headways, the
// Light Rail routes, and the clock.
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace OpenData;

/// <summary>A stop or station. Extra holds the operator's other fields (NLB: locations, fares; GMB: HK80 grid).</summary>
public record Place(string Id, string En, string Tc, string Sc, double Lat, double Lon)
{
    public string[] Extra { get; init; } = [];
}

/// <summary>One direction of one route: its stops in order, served every Headway minutes.</summary>
public class Line
{
    public required string Co { get; init; }      // KMB, LWB, CTB, NLB, GMB, MTR, LRT, MTRBUS
    public required string Route { get; init; }   // route number, or the MTR line code
    public required string Dir { get; init; }     // O/I (buses), route_seq (GMB), routeId (NLB), UP/DOWN (MTR), F/R (LRT)
    public string Id { get; init; } = "";         // GMB route_id
    public required string[] Orig { get; init; }  // en, tc, sc
    public required string[] Dest { get; init; }
    public required List<Place> Stops { get; init; }
    public int Headway { get; set; }              // minutes
    public double[] Offsets { get; set; } = [];   // seconds from leaving the first stop to each stop
    public string Key => $"{Co}/{Route}/{Dir}";
}

public class DataSet
{
    public const string FilesDir = "BusStop/src/HKTrafficLibs/Files";
    const string EnumsDir = "HKTrafficFaceLibs/src";

    /// <summary>Minutes between departures: per route, else per operator.</summary>
    static readonly Dictionary<string, int> Headways = new()
    {
        ["KMB/2"] = 6, ["KMB/6"] = 8, ["LWB/S1"] = 5, ["LWB/E31"] = 15, ["CTB/5B"] = 9, ["CTB/11"] = 12,
        ["NLB/1"] = 30, ["NLB/23"] = 20, ["GMB/24A"] = 6, ["GMB/1A"] = 8, ["GMB/11"] = 5, ["GMB/17M"] = 10,
        ["MTR/AEL"] = 10, ["MTR/TCL"] = 6, ["MTR/TKL"] = 4, ["MTR/TML"] = 3, ["MTR/EAL"] = 4,
        ["LRT/610"] = 10, ["LRT/751"] = 6, ["LRT/761P"] = 8, ["MTRBUS/K12"] = 10, ["MTRBUS/K68"] = 12,
        ["KMB"] = 10, ["LWB"] = 15, ["CTB"] = 10, ["NLB"] = 30, ["GMB"] = 8, ["MTR"] = 5, ["LRT"] = 8, ["MTRBUS"] = 12,
    };

    /// <summary>Average speed (km/h) and stop time (s) used to space the stops of a route.</summary>
    static readonly Dictionary<string, (double Kmh, double Dwell)> Speeds = new()
    {
        ["KMB"] = (18, 20), ["LWB"] = (25, 20), ["CTB"] = (16, 20), ["NLB"] = (30, 20), ["GMB"] = (20, 15),
        ["MTR"] = (45, 30), ["MTR/AEL"] = (90, 40), ["LRT"] = (20, 20), ["MTRBUS"] = (18, 20),
    };

    /// <summary>The lines getSchedule.php answers, and the enums (006 MTRLibs.cs) naming their stations.</summary>
    static readonly (string Code, string Enum)[] MtrLines =
        [("AEL", "AirportExpress"), ("TCL", "TungChung"), ("TKL", "TseungKwanO"), ("TML", "TuenMaLine"), ("EAL", "EastRail")];

    /// <summary>Light Rail routes (the program ships none): stations by their ResMenuLRTs name, in order.</summary>
    static readonly (string No, string[] Stations)[] LrtRoutes =
    [
        ("610", ["TuenMunFerryPier", "TownCentre", "TuenMun", "SiuHong", "HungShuiKiu", "YuenLong"]),
        ("751", ["TownCentre", "TuenMun", "SiuHong", "TinShuiWai", "TinYat"]),
        ("761P", ["TinYat", "TinShuiWai", "HungShuiKiu", "YuenLong"]),
    ];

    public List<Line> Buses { get; } = [];                    // KMB, LWB, CTB
    public JsonArray NlbRoutes { get; private set; } = [];    // NLB_Routes.json as it stands
    public List<Line> Nlb { get; } = [];
    public Dictionary<string, string[]> GmbRegions { get; } = [];  // HKI/KLN/NT -> route codes
    public List<Line> Gmb { get; } = [];
    public Dictionary<string, List<Line>> Mtr { get; } = [];  // line code -> UP, DOWN
    public Dictionary<string, Place> LrtStations { get; } = []; // station_id -> station
    public List<Line> Lrt { get; } = [];
    public List<Line> MtrBus { get; } = [];

    string root = "";
    ILogger log = null!;

    /// <summary>The repository root: the setting if given, else the first folder above one of the starts holding the bundled files.</summary>
    public static string FindRoot(string? setting, params string[] starts)
    {
        if (!string.IsNullOrWhiteSpace(setting)) return Path.GetFullPath(setting);
        foreach (var start in starts)
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, FilesDir))) return d.FullName;
        throw new InvalidOperationException($"{FilesDir} not found above {string.Join(", ", starts)}: pass --RepoRoot <repository folder>.");
    }

    public static DataSet Load(string root, ILogger log)
    {
        var ds = new DataSet { root = root, log = log };
        ds.LoadBuses();
        ds.LoadNlb();
        ds.LoadGmb();
        var enums = ReadEnums(Path.Combine(root, EnumsDir));
        ds.LoadMtr(enums);
        ds.LoadLrt(enums);
        ds.LoadMtrBus();
        foreach (var l in ds.All())
        {
            l.Headway = Headways.GetValueOrDefault($"{l.Co}/{l.Route}", Headways[l.Co]);
            var (kmh, dwell) = Speeds.GetValueOrDefault($"{l.Co}/{l.Route}", Speeds[l.Co]);
            l.Offsets = Offsets(l.Stops, kmh, dwell);
        }
        log.LogInformation("Data from {Root}: {Bus} bus, {Nlb} NLB, {Gmb} GMB, {Mtr} MTR, {Lrt} LRT, {MtrBus} MTR bus route directions",
            root, ds.Buses.Count, ds.Nlb.Count, ds.Gmb.Count, ds.Mtr.Values.Sum(x => x.Count), ds.Lrt.Count, ds.MtrBus.Count);
        return ds;
    }

    public IEnumerable<Line> All() => Buses.Concat(Nlb).Concat(Gmb).Concat(Mtr.Values.SelectMany(x => x)).Concat(Lrt).Concat(MtrBus);

    string Text(string rel)
    {
        var path = Path.Combine(root, FilesDir, rel);
        if (File.Exists(path)) return File.ReadAllText(path);
        log.LogWarning("Missing bundled file {Path}", path);
        return "";
    }

    IEnumerable<string[]> Rows(string rel, char sep) =>
        Text(rel).Split('\n').Select(x => x.Trim()).Where(x => x.Length > 0 && !x.StartsWith('-')).Select(x => x.Split(sep).Select(y => y.Trim()).ToArray());

    JsonArray Data(string rel) => Text(rel) is { Length: > 0 } t ? JsonNode.Parse(t)?["data"] as JsonArray ?? [] : [];

    static string S(JsonNode? n, string name) => n?[name]?.ToString().Trim() ?? "";

    static double D(string s) => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;

    // Bus/{co}_{dir}_Routes.json, _RouteStops.json, _StopsAdvance.json (CTB: one Routes file, named outbound).
    void LoadBuses()
    {
        foreach (var co in new[] { "KMB", "LWB", "CTB" })
            foreach (var (dirName, d) in new[] { ("outbound", "O"), ("inbound", "I") })
            {
                var routes = Data($"Bus/{co}_{(co == "CTB" ? "outbound" : dirName)}_Routes.json");
                var routeStops = Data($"Bus/{co}_{dirName}_RouteStops.json");
                var stops = Data($"Bus/{co}_{dirName}_StopsAdvance.json");
                foreach (var r in routes)
                {
                    var bound = S(r, "bound");
                    if (bound != "" && bound != d) continue;
                    var route = S(r, "route");
                    string[] orig = [S(r, "orig_en"), S(r, "orig_tc"), S(r, "orig_sc")], dest = [S(r, "dest_en"), S(r, "dest_tc"), S(r, "dest_sc")];
                    if (bound == "" && d == "I") (orig, dest) = (dest, orig); // a route listed once, as it runs outbound
                    var list = routeStops.Where(x => S(x, "route") == route).OrderBy(x => D(S(x, "seq")))
                        .Select(x => stops.FirstOrDefault(s => S(s, "route") == route && S(s, "stop") == S(x, "stop")))
                        .Where(s => s != null)
                        .Select(s => new Place(S(s, "stop"), S(s, "name_en"), S(s, "name_tc"), S(s, "name_sc"), D(S(s, "lat")), D(S(s, "long"))))
                        .ToList();
                    if (list.Count > 0) Buses.Add(new Line { Co = co, Route = route, Dir = d, Orig = orig, Dest = dest, Stops = list });
                }
            }
    }

    // Bus/NLB_Routes.json {"routes":[...]}; Bus/RouteIdStopNLB.txt: RouteId@RouteNo@RouteName@StopId@3 names@3 locations@lat@long@fare@fareHoliday[@someDepartureObserveOnly].
    void LoadNlb()
    {
        NlbRoutes = (Text("Bus/NLB_Routes.json") is { Length: > 0 } t ? JsonNode.Parse(t)?["routes"] as JsonArray : null) ?? [];
        var rows = Rows("Bus/RouteIdStopNLB.txt", '@').Where(x => x.Length >= 14).ToList();
        foreach (var r in NlbRoutes)
        {
            var id = S(r, "routeId");
            string[] Ends(int i) => [.. new[] { "routeName_e", "routeName_c", "routeName_s" }.Select(n => S(r, n).Split('>') is var p && p.Length > i ? p[i].Trim() : "")];
            var stops = rows.Where(x => x[0] == id)
                .Select(x => new Place(x[3], x[6], x[4], x[5], D(x[10]), D(x[11])) { Extra = [x[7], x[8], x[9], x[10], x[11], x[12], x[13], x.Length > 14 ? x[14] : "0"] })
                .ToList();
            if (stops.Count > 0) Nlb.Add(new Line { Co = "NLB", Route = S(r, "routeNo"), Dir = id, Orig = Ends(0), Dest = Ends(1), Stops = stops });
        }
    }

    // Gmb/AllRoutesText.txt (HKI, KLN, NT lines of route codes); Gmb/GmbRoute.txt
    // (route_id>route_seq>code>region>orig tc>sc>en>dest tc>sc>en); Gmb/GmbRouteStop.txt
    // (route_id>region>code>index>route_seq>stop_seq>stop_id>name tc>sc>en>lat>lon>hk80 northing>easting).
    void LoadGmb()
    {
        var lines = Text("Gmb/AllRoutesText.txt").Split('\n').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
        string[] regions = ["HKI", "KLN", "NT"];
        for (int i = 0; i < regions.Length; i++)
            GmbRegions[regions[i]] = i < lines.Count ? [.. lines[i].Split(',').Select(x => x.Trim()).Where(x => x.Length > 0)] : [];
        var stops = Rows("Gmb/GmbRouteStop.txt", '>').Where(x => x.Length >= 14).ToList();
        foreach (var r in Rows("Gmb/GmbRoute.txt", '>').Where(x => x.Length >= 10))
        {
            var list = stops.Where(x => x[0] == r[0] && x[4] == r[1]).OrderBy(x => D(x[5]))
                .Select(x => new Place(x[6], x[9], x[7], x[8], D(x[10]), D(x[11])) { Extra = [x[12], x[13], x[5]] })
                .ToList();
            if (list.Count > 0)
                Gmb.Add(new Line { Co = "GMB", Id = r[0], Dir = r[1], Route = r[2], Orig = [r[6], r[4], r[5]], Dest = [r[9], r[7], r[8]], Stops = list, });
        }
        foreach (var (region, codes) in GmbRegions)
            foreach (var code in codes.Where(c => !Gmb.Any(l => l.Route == c)))
                log.LogWarning("GMB route {Region} {Code} is listed but has no stops in GmbRoute.txt/GmbRouteStop.txt", region, code);
    }

    public string GmbRegion(Line l) => GmbRegions.FirstOrDefault(x => x.Value.Contains(l.Route)).Key ?? "";

    // Mtr/MtrMapData.txt: EN,TC,SC,lat,lon with EN the station's full enum name; the stations of a
    // line are the codes of {Enum}StaSimple paired, in order, with the names of {Enum}Sta.
    void LoadMtr(Dictionary<string, List<(string Name, long Value)>> enums)
    {
        var map = Rows("Mtr/MtrMapData.txt", ',').Where(x => x.Length >= 5).GroupBy(x => x[0]).ToDictionary(g => g.Key, g => g.First());
        foreach (var (code, e) in MtrLines)
        {
            if (!enums.TryGetValue(e + "StaSimple", out var codes) || !enums.TryGetValue(e + "Sta", out var names))
            {
                log.LogWarning("Enums {Enum}StaSimple/{Enum}Sta not found: line {Code} not served", e, e, code);
                continue;
            }
            // A member with no place in MtrMapData.txt is the app's not-found value, not a station.
            var stations = codes.Zip(names, (c, n) => map.TryGetValue(n.Name, out var m)
                ? new Place(c.Name, n.Name, m[1], m[2], D(m[3]), D(m[4])) : null).OfType<Place>().ToList();
            Mtr[code] =
            [
                new Line { Co = "MTR", Route = code, Dir = "UP", Orig = [stations[0].Id], Dest = [stations[^1].Id], Stops = stations },
                new Line { Co = "MTR", Route = code, Dir = "DOWN", Orig = [stations[^1].Id], Dest = [stations[0].Id], Stops = [.. Enumerable.Reverse(stations)] },
            ];
        }
    }

    // Mtr/LrtMapData.txt: EN,TC,SC,lat,lon with EN a ResMenuLRTs name; station_id is its value.
    void LoadLrt(Dictionary<string, List<(string Name, long Value)>> enums)
    {
        var ids = enums.GetValueOrDefault("ResMenuLRTs", []).ToDictionary(x => x.Name, x => x.Value);
        var byName = new Dictionary<string, Place>();
        foreach (var x in Rows("Mtr/LrtMapData.txt", ',').Where(x => x.Length >= 5))
        {
            if (!ids.TryGetValue(x[0], out var id)) { log.LogWarning("LRT station {Name} is not a ResMenuLRTs name", x[0]); continue; }
            var p = new Place(id.ToString(CultureInfo.InvariantCulture), Regex.Replace(x[0], "(?<=[a-z])(?=[A-Z])", " "), x[1], x[2], D(x[3]), D(x[4]));
            byName[x[0]] = LrtStations[p.Id] = p;
        }
        foreach (var (no, names) in LrtRoutes)
        {
            var stops = names.Where(byName.ContainsKey).Select(n => byName[n]).ToList();
            if (stops.Count < 2) continue;
            Lrt.Add(new Line { Co = "LRT", Route = no, Dir = "F", Orig = [stops[0].En, stops[0].Tc], Dest = [stops[^1].En, stops[^1].Tc], Stops = stops });
            Lrt.Add(new Line { Co = "LRT", Route = no, Dir = "R", Orig = [stops[^1].En, stops[^1].Tc], Dest = [stops[0].En, stops[0].Tc], Stops = [.. Enumerable.Reverse(stops)] });
        }
        foreach (var s in LrtStations.Values.Where(s => !Lrt.Any(l => l.Stops.Contains(s))))
            log.LogWarning("LRT station {Name} is on no stand-in route", s.En);
    }

    // Mtr/MtrBusRoute.txt: route,engO,engD,chtO,chtD,chsO,chsD,circular; Mtr/MtrBusStop.txt:
    // id>lat>lon>CHT>CHS>Eng>I|O, the id starting with the route ("K12-U010"), in route order.
    void LoadMtrBus()
    {
        var stops = Rows("Mtr/MtrBusStop.txt", '>').Where(x => x.Length >= 7).ToList();
        foreach (var r in Rows("Mtr/MtrBusRoute.txt", ',').Where(x => x.Length >= 8))
            foreach (var d in new[] { "O", "I" })
            {
                var list = stops.Where(x => x[6] == d && x[0].Split('-')[0] == r[0])
                    .Select(x => new Place(x[0], x[5], x[3], x[4], D(x[1]), D(x[2]))).ToList();
                string[] o = [r[1], r[3], r[5]], e = [r[2], r[4], r[6]];
                if (list.Count > 0)
                    MtrBus.Add(new Line { Co = "MTRBUS", Route = r[0], Dir = d, Orig = d == "O" ? o : e, Dest = d == "O" ? e : o, Stops = list });
            }
    }

    /// <summary>Enum members (explicit or counted values; aliases of other members skipped) of every enum in the .cs files under dir.</summary>
    static Dictionary<string, List<(string Name, long Value)>> ReadEnums(string dir)
    {
        var result = new Dictionary<string, List<(string, long)>>();
        if (!Directory.Exists(dir)) return result;
        foreach (var file in Directory.EnumerateFiles(dir, "*.cs", SearchOption.AllDirectories))
        {
            var text = Regex.Replace(File.ReadAllText(file), @"/\*.*?\*/|//[^\n]*", "", RegexOptions.Singleline);
            foreach (Match m in Regex.Matches(text, @"\benum\s+(\w+)\s*(?::\s*\w+\s*)?\{([^}]*)\}"))
            {
                var members = new List<(string, long)>();
                long next = 0;
                foreach (var part in m.Groups[2].Value.Split(','))
                {
                    var item = Regex.Replace(part, @"\[[^\]]*\]", "").Trim();
                    if (item.Length == 0) continue;
                    var eq = item.Split('=', 2);
                    if (eq.Length == 2)
                    {
                        if (!TryInt(eq[1].Trim(), out var value)) continue;
                        next = value;
                    }
                    members.Add((eq[0].Trim(), next));
                    next++;
                }
                result.TryAdd(m.Groups[1].Value, members);
            }
        }
        return result;
    }

    static bool TryInt(string s, out long v) =>
        s.StartsWith("0b", StringComparison.OrdinalIgnoreCase) ? TryBin(s[2..].Replace("_", ""), out v)
        : long.TryParse(s.Replace("_", ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out v);

    static bool TryBin(string s, out long v)
    {
        v = 0;
        foreach (var c in s) { if (c != '0' && c != '1') return false; v = v * 2 + (c - '0'); }
        return s.Length > 0;
    }

    static double[] Offsets(List<Place> stops, double kmh, double dwell)
    {
        var r = new double[stops.Count];
        for (int i = 1; i < stops.Count; i++) r[i] = r[i - 1] + Math.Max(60, Km(stops[i - 1], stops[i]) / kmh * 3600 + dwell);
        return r;
    }

    public static double Km(Place a, Place b)
    {
        if (a.Lat == 0 || b.Lat == 0) return 0;
        double R = 6371, dLat = (b.Lat - a.Lat) * Math.PI / 180, dLon = (b.Lon - a.Lon) * Math.PI / 180;
        double h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(a.Lat * Math.PI / 180) * Math.Cos(b.Lat * Math.PI / 180) * Math.Pow(Math.Sin(dLon / 2), 2);
        return 2 * R * Math.Asin(Math.Sqrt(h));
    }
}
