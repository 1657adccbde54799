// Stand-in for the Hong Kong open-data services the program calls: KMB/LWB and Citybus bus
// routes, stops and arrival times, NLB, green minibus (GMB), MTR trains, Light Rail and MTR bus.
// It is not the real service. It serves the same paths under the original host names
// (https://HOST/PATH?QUERY is served at /HOST/PATH?QUERY; the program goes there when the
// environment variable OPENDATA_URL names this server), answers from the program's own bundled
// data files (DataSet.cs) and computes every arrival time from the clock, each route's headway
// and each stop's place on the route. Unknown routes and stops get an empty answer.
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json.Nodes;
using OpenData;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrWhiteSpace(builder.Configuration["urls"])) builder.WebHost.UseUrls("http://127.0.0.1:5080");
builder.Services.ConfigureHttpJsonOptions(o =>
{
    o.SerializerOptions.PropertyNamingPolicy = null;
    o.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
});
var app = builder.Build();
var data = DataSet.Load(DataSet.FindRoot(app.Configuration["RepoRoot"], app.Environment.ContentRootPath, AppContext.BaseDirectory), app.Logger);

// ---------- KMB and LWB: https://data.etabus.gov.hk/v1/transport/kmb/ ----------
const string K = "/data.etabus.gov.hk/v1/transport/kmb";
var kmb = data.Buses.Where(l => l.Co is "KMB" or "LWB").ToList();
app.MapGet(K + "/route", () => Kmb("RouteList", kmb.Select(KmbRoute)));
// Only service type "1" is answered, because each route direction here has a single stop list; the
// real KMB data can also list further service types of a route.
app.MapGet(K + "/route/{route}/{bound}/{st}", (string route, string bound, string st) =>
    Kmb("Route", kmb.Where(l => l.Route == route && l.Dir == Bound(bound) && st == "1").Select(KmbRoute).FirstOrDefault() ?? new()));
app.MapGet(K + "/stop", () => Kmb("StopList", kmb.SelectMany(l => l.Stops).DistinctBy(s => s.Id).Select(BusStop)));
app.MapGet(K + "/stop/{id}", (string id) =>
    Kmb("Stop", kmb.SelectMany(l => l.Stops).Where(s => s.Id == id).Select(BusStop).FirstOrDefault() ?? new()));
app.MapGet(K + "/route-stop", () => Kmb("RouteStopList", kmb.SelectMany(KmbRouteStops)));
app.MapGet(K + "/route-stop/{route}/{bound}/{st}", (string route, string bound, string st) =>
    Kmb("RouteStopList", kmb.Where(l => l.Route == route && l.Dir == Bound(bound) && st == "1").SelectMany(KmbRouteStops)));
app.MapGet(K + "/stop-eta/{stop}", (string stop) => Kmb("StopETA", BusEtas(kmb, stop, null)));

// ---------- Citybus: https://rt.data.gov.hk/v2/transport/citybus/ ----------
const string C = "/rt.data.gov.hk/v2/transport/citybus";
var ctb = data.Buses.Where(l => l.Co == "CTB").ToList();
app.MapGet(C + "/route/{co}", (string co) => Ctb("RouteList", ctb.Where(l => co == "CTB" && l.Dir == "O").Select(CtbRoute)));
app.MapGet(C + "/route/{co}/{route}", (string co, string route) =>
    Ctb("Route", ctb.Where(l => co == "CTB" && l.Route == route && l.Dir == "O").Select(CtbRoute).FirstOrDefault() ?? new()));
app.MapGet(C + "/stop/{id}", (string id) => Ctb("Stop", ctb.SelectMany(l => l.Stops).Where(s => s.Id == id).Select(BusStop).FirstOrDefault() ?? new()));
app.MapGet(C + "/route-stop/{co}/{route}/{direction}", (string co, string route, string direction) =>
    Ctb("RouteStop", ctb.Where(l => co == "CTB" && l.Route == route && l.Dir == Bound(direction)).SelectMany(l => l.Stops.Select((s, i) => new Dictionary<string, object?>
    {
        ["co"] = "CTB", ["route"] = l.Route, ["dir"] = l.Dir, ["seq"] = i + 1, ["stop"] = s.Id, ["data_timestamp"] = Iso(Now()),
    }))));
app.MapGet(C + "/eta/{co}/{stop}/{route}", (string co, string stop, string route) => Ctb("ETA", co == "CTB" ? BusEtas(ctb, stop, route) : []));

// ---------- NLB: https://rt.data.gov.hk/v2/transport/nlb/ ----------
const string N = "/rt.data.gov.hk/v2/transport/nlb";
app.MapGet(N + "/route.php", (string? action) =>
    action == "list" ? Results.Json(new { routes = data.NlbRoutes }) : Results.Json(new { message = "Invalid action" }, statusCode: 400));
app.MapGet(N + "/stop.php", (string? action, string? routeId, string? stopId, string? language) =>
{
    var line = data.Nlb.FirstOrDefault(l => l.Dir == routeId);
    if (action == "list")
        return Results.Json(new { stops = (line?.Stops ?? []).Select(s => new Dictionary<string, object?>
        {
            ["stopId"] = s.Id, ["stopName_c"] = s.Tc, ["stopName_s"] = s.Sc, ["stopName_e"] = s.En,
            ["stopLocation_c"] = s.Extra[0], ["stopLocation_s"] = s.Extra[1], ["stopLocation_e"] = s.Extra[2],
            ["latitude"] = s.Extra[3], ["longitude"] = s.Extra[4], ["fare"] = s.Extra[5], ["fareHoliday"] = s.Extra[6],
            ["someDepartureObserveOnly"] = int.TryParse(s.Extra[7], out var o) ? o : 0,
        }) });
    if (action != "estimatedArrivals") return Results.Json(new { message = "Invalid action" }, statusCode: 400);
    var now = Now();
    int i = line?.Stops.FindIndex(s => s.Id == stopId) ?? -1;
    int lang = language switch { "zh" => 1, "cn" => 2, _ => 0 };
    if (line == null || i < 0)
        return Results.Json(new { estimatedArrivals = Array.Empty<object>(), message = new[] { "No estimated arrival time is available for this stop.", "此車站暫時沒有預計到站時間。", "此车站暂时没有预计到站时间。" }[lang] });
    return Results.Json(new { estimatedArrivals = Clock.Next(line, i, now).Select(a => new Dictionary<string, object?>
    {
        ["estimatedArrivalTime"] = Plain(a.At), ["routeVariantName"] = $"{line.Orig[lang]} > {line.Dest[lang]}",
        ["departed"] = a.Left <= now ? 1 : 0, ["noGPS"] = a.Left <= now ? 0 : 1, ["wheelChair"] = 1, ["generateTime"] = Plain(now),
    }) });
});

// ---------- Green minibus: https://data.etagmb.gov.hk/ ----------
const string G = "/data.etagmb.gov.hk";
app.MapGet(G + "/route/{x}", (string x) => data.GmbRegions.TryGetValue(x, out var codes)
    ? Gmb("RouteList", new Dictionary<string, object?> { ["routes"] = codes, ["data_timestamp"] = Iso(Now()) })
    : Gmb("Route", data.Gmb.Where(l => l.Id == x).GroupBy(l => l.Id).Select(GmbRoute)));
app.MapGet(G + "/route/{region}/{code}", (string region, string code) =>
    Gmb("Route", data.Gmb.Where(l => l.Route == code && data.GmbRegion(l) == region).GroupBy(l => l.Id).Select(GmbRoute)));
app.MapGet(G + "/route-stop/{id}/{seq}", (string id, string seq) => Gmb("RouteStop", new Dictionary<string, object?>
{
    ["data_timestamp"] = Iso(Now()),
    ["route_stops"] = data.Gmb.Where(l => l.Id == id && l.Dir == seq).SelectMany(l => l.Stops).Select(s => new Dictionary<string, object?>
    {
        ["stop_seq"] = int.Parse(s.Extra[2], CultureInfo.InvariantCulture), ["stop_id"] = long.Parse(s.Id, CultureInfo.InvariantCulture),
        ["name_tc"] = s.Tc, ["name_sc"] = s.Sc, ["name_en"] = s.En,
    }),
}));
app.MapGet(G + "/stop/{id}", (string id) => data.Gmb.SelectMany(l => l.Stops).FirstOrDefault(s => s.Id == id) is { } s
    ? Results.Json(Gmb("Stop", new Dictionary<string, object?>
    {
        ["coordinates"] = new Dictionary<string, object?>
        {
            ["wgs84"] = new { latitude = s.Lat, longitude = s.Lon },
            ["hk80"] = new { latitude = double.Parse(s.Extra[0], CultureInfo.InvariantCulture), longitude = double.Parse(s.Extra[1], CultureInfo.InvariantCulture) },
        },
        ["enabled"] = true, ["remarks_tc"] = null, ["remarks_sc"] = null, ["remarks_en"] = null, ["data_timestamp"] = Iso(Now()),
    }))
    : Results.Json(new { code = 422, message = "Invalid stop id" }, statusCode: 422));
app.MapGet(G + "/eta/route-stop/{id}/{seq}/{stopSeq}", (string id, string seq, string stopSeq) =>
{
    var now = Now();
    var line = data.Gmb.FirstOrDefault(l => l.Id == id && l.Dir == seq);
    int i = line?.Stops.FindIndex(s => s.Extra[2] == stopSeq) ?? -1;
    if (line == null || i < 0) return Gmb("ETA", new Dictionary<string, object?> { ["enabled"] = false, ["eta"] = Array.Empty<object>() });
    return Gmb("ETA", new Dictionary<string, object?>
    {
        ["enabled"] = true, ["stop_id"] = long.Parse(line.Stops[i].Id, CultureInfo.InvariantCulture),
        ["eta"] = Clock.Next(line, i, now).Select((a, k) => new Dictionary<string, object?>
        {
            ["eta_seq"] = k + 1, ["diff"] = (int)Math.Floor((a.At - now).TotalMinutes), ["timestamp"] = Iso(a.At, true),
            ["remarks_tc"] = a.Left > now ? "預定班次" : null, ["remarks_sc"] = a.Left > now ? "预定班次" : null, ["remarks_en"] = a.Left > now ? "Scheduled" : null,
        }),
    });
});

// ---------- MTR trains: https://rt.data.gov.hk/v1/transport/mtr/getSchedule.php?line=&sta=&lang= ----------
app.MapGet("/rt.data.gov.hk/v1/transport/mtr/getSchedule.php", (string? line, string? sta, string? lang) =>
{
    var now = Now();
    var url = $"https://rt.data.gov.hk/v1/transport/mtr/getSchedule.php?line={line}&sta={sta}&lang={lang}";
    if (line == null || !data.Mtr.TryGetValue(line, out var dirs) || !dirs[0].Stops.Any(s => s.Id == sta))
        return new Dictionary<string, object?> { ["status"] = 0, ["message"] = "The station or line you requested is not available.", ["url"] = url, ["curr_time"] = "-", ["sys_time"] = "-", ["isdelay"] = "N", ["data"] = new { } };
    object Trains(Line l, string plat)
    {
        int i = l.Stops.FindIndex(s => s.Id == sta);
        if (i == l.Stops.Count - 1) return Array.Empty<object>(); // the terminus of this direction
        return Clock.Next(l, i, now, 4).Select((a, k) => new Dictionary<string, object?>
        {
            ["seq"] = (k + 1).ToString(), ["dest"] = l.Stops[^1].Id, ["plat"] = plat, ["time"] = Plain(a.At),
            ["ttnt"] = ((int)Math.Floor((a.At - now).TotalMinutes)).ToString(), ["valid"] = "Y", ["source"] = "-",
        });
    }
    return new Dictionary<string, object?>
    {
        ["status"] = 1, ["message"] = "successful", ["url"] = url, ["curr_time"] = Plain(now), ["sys_time"] = Plain(now), ["isdelay"] = "N",
        ["data"] = new Dictionary<string, object?>
        {
            [$"{line}-{sta}"] = new Dictionary<string, object?> { ["curr_time"] = Plain(now), ["sys_time"] = Plain(now), ["UP"] = Trains(dirs[0], "1"), ["DOWN"] = Trains(dirs[1], "2") },
        },
    };
});

// ---------- Light Rail: https://rt.data.gov.hk/v1/transport/mtr/lrt/getSchedule?station_id= ----------
app.MapGet("/rt.data.gov.hk/v1/transport/mtr/lrt/getSchedule", (string? station_id) =>
{
    var now = Now();
    if (station_id == null || !data.LrtStations.TryGetValue(station_id, out var station))
        return new Dictionary<string, object?> { ["status"] = 0, ["message"] = "No information for this station.", ["system_time"] = Plain(now), ["platform_list"] = Array.Empty<object>() };
    var platforms = new[] { "F", "R" }.Select((dir, p) => new Dictionary<string, object?>
    {
        ["platform_id"] = p + 1,
        ["route_list"] = data.Lrt.Where(l => l.Dir == dir && l.Stops.IndexOf(station) is var i && i >= 0 && i < l.Stops.Count - 1)
            .SelectMany(l => Clock.Next(l, l.Stops.IndexOf(station), now, 2).Select(a => (l, a, first: l.Stops[0] == station)))
            .OrderBy(x => x.a.At)
            .Select(x =>
            {
                int m = (int)Math.Floor((x.a.At - now).TotalMinutes);
                return new Dictionary<string, object?>
                {
                    ["train_length"] = x.a.N % 3 == 0 ? 2 : 1, ["arrival_departure"] = x.first ? "D" : "A",
                    ["dest_en"] = x.l.Dest[0], ["dest_ch"] = x.l.Dest[1],
                    ["time_en"] = m >= 1 ? $"{m} min" : x.first ? "Departing" : "Arriving",
                    ["time_ch"] = m >= 1 ? $"{m} 分鐘" : x.first ? "正在離開" : "即將抵達",
                    ["route_no"] = x.l.Route, ["stop"] = 0,
                };
            }).ToList(),
    }).Where(p => ((System.Collections.ICollection)p["route_list"]!).Count > 0);
    return new Dictionary<string, object?> { ["status"] = 1, ["system_time"] = Plain(now), ["platform_list"] = platforms };
});

// ---------- MTR bus: POST https://rt.data.gov.hk/v1/transport/mtr/bus/getSchedule {"language","routeName"} ----------
app.MapPost("/rt.data.gov.hk/v1/transport/mtr/bus/getSchedule", async (HttpRequest request) =>
{
    var body = JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync());
    string route = body?["routeName"]?.ToString().Trim() ?? "", language = body?["language"]?.ToString() ?? "en";
    bool zh = language == "zh";
    var now = Now();
    var lines = data.MtrBus.Where(l => l.Route == route).ToList();
    // Route colour, status fields and caseNumber are fixed values here. The real MTR bus service
    // fills them from its own route status.
    var result = new Dictionary<string, object?>
    {
        ["routeName"] = route, ["status"] = lines.Count > 0 ? "1" : "0", ["appRefreshTimeInSecond"] = "10",
        ["routeStatusTime"] = now.ToString("yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture),
        ["footerRemarks"] = lines.Count == 0 ? (zh ? "沒有此路線。" : "No such route.")
            : zh ? "到站時間為預計時間，或會因交通情況而改變。" : "Arrival times are estimates and may change with traffic conditions.",
        ["caseNumber"] = 0, ["caseNumberDetail"] = "", ["routeColour"] = "B91F2E", ["routeStatus"] = "", ["routeStatusColour"] = "",
        ["routeStatusRemarkContent"] = "", ["routeStatusRemarkFooterRemark"] = "", ["routeStatusRemarkTitle"] = "",
    };
    string Text(DateTimeOffset t) => t.ToString((t - now).TotalMinutes < 30 ? "HH:mm:ss" : "HH:mm", CultureInfo.InvariantCulture);
    result["busStop"] = lines.SelectMany(l => l.Stops.Select((s, i) => new Dictionary<string, object?>
    {
        ["busStopId"] = s.Id, ["isSuspended"] = "0",
        ["bus"] = Clock.Next(l, i, now).Select(a =>
        {
            // The bus location is interpolated along a straight line between the two stops the
            // vehicle is timed between, not taken from a GPS fix.
            var (lat, lon) = Clock.Position(l, a.Left, now);
            var leaves = a.At.AddSeconds(i == l.Stops.Count - 1 ? 0 : 20);
            return new Dictionary<string, object?>
            {
                ["busId"] = $"{l.Route}{a.N % 20 + 1:00}", ["lineRef"] = $"{l.Route}_{l.Dir}",
                ["arrivalTimeInSecond"] = ((long)(a.At - now).TotalSeconds).ToString(), ["arrivalTimeText"] = Text(a.At),
                ["departureTimeInSecond"] = ((long)(leaves - now).TotalSeconds).ToString(), ["departureTimeText"] = Text(leaves),
                ["isScheduled"] = a.Left > now ? "1" : "0", ["isDelayed"] = "0", ["busRemark"] = null,
                ["busLocation"] = new { latitude = Math.Round(lat, 6), longitude = Math.Round(lon, 6) },
            };
        }),
    }));
    return result;
});

app.Run();

// ---------- shapes ----------
static DateTimeOffset Now() => Clock.Now;
static string Iso(DateTimeOffset t, bool ms = false) => t.ToString(ms ? "yyyy-MM-dd'T'HH:mm:ss.fffzzz" : "yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture);
static string Plain(DateTimeOffset t) => t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
static string Bound(string s) => s switch { "outbound" or "O" => "O", "inbound" or "I" => "I", _ => "" };
static Dictionary<string, object?> Envelope(string type, string version, object data) =>
    new() { ["type"] = type, ["version"] = version, ["generated_timestamp"] = Iso(Now()), ["data"] = data };
static Dictionary<string, object?> Kmb(string type, object data) => Envelope(type, "1.0", data);
static Dictionary<string, object?> Ctb(string type, object data) => Envelope(type, "2.0", data);
static Dictionary<string, object?> Gmb(string type, object data) => Envelope(type, "1.0", data);

static Dictionary<string, object?> KmbRoute(Line l) => new()
{
    ["co"] = l.Co, ["route"] = l.Route, ["bound"] = l.Dir, ["service_type"] = "1",
    ["orig_en"] = l.Orig[0], ["orig_tc"] = l.Orig[1], ["orig_sc"] = l.Orig[2], ["dest_en"] = l.Dest[0], ["dest_tc"] = l.Dest[1], ["dest_sc"] = l.Dest[2],
    ["data_timestamp"] = Iso(Now()),
};
static Dictionary<string, object?> CtbRoute(Line l) => new()
{
    ["co"] = l.Co, ["route"] = l.Route,
    ["orig_tc"] = l.Orig[1], ["orig_en"] = l.Orig[0], ["orig_sc"] = l.Orig[2], ["dest_tc"] = l.Dest[1], ["dest_en"] = l.Dest[0], ["dest_sc"] = l.Dest[2],
    ["data_timestamp"] = Iso(Now()),
};
static Dictionary<string, object?> BusStop(Place s) => new()
{
    ["stop"] = s.Id, ["name_en"] = s.En, ["name_tc"] = s.Tc, ["name_sc"] = s.Sc,
    ["lat"] = s.Lat.ToString("0.00000", CultureInfo.InvariantCulture), ["long"] = s.Lon.ToString("0.00000", CultureInfo.InvariantCulture),
    ["data_timestamp"] = Iso(Now()),
};
static IEnumerable<Dictionary<string, object?>> KmbRouteStops(Line l) => l.Stops.Select((s, i) => new Dictionary<string, object?>
{
    ["co"] = l.Co, ["route"] = l.Route, ["bound"] = l.Dir, ["service_type"] = "1", ["seq"] = (i + 1).ToString(), ["stop"] = s.Id, ["data_timestamp"] = Iso(Now()),
});

// Arrivals at one stop of the given routes (all routes when route is null), three per route
// direction, soonest first: the row shape of KMB stop-eta and Citybus eta.
static IEnumerable<Dictionary<string, object?>> BusEtas(IEnumerable<Line> lines, string stop, string? route)
{
    var now = Now();
    return lines.Where(l => route == null || l.Route == route)
        .SelectMany(l => l.Stops.Select((s, i) => (l, s, i)).Where(x => x.s.Id == stop))
        .SelectMany(x => Clock.Next(x.l, x.i, now).Select((a, k) =>
        {
            var row = new Dictionary<string, object?> { ["co"] = x.l.Co, ["route"] = x.l.Route, ["dir"] = x.l.Dir };
            if (x.l.Co != "CTB") row["service_type"] = 1;
            row["seq"] = x.i + 1;
            row["stop"] = stop;
            row["dest_tc"] = x.l.Dest[1]; row["dest_sc"] = x.l.Dest[2]; row["dest_en"] = x.l.Dest[0];
            row["eta_seq"] = k + 1;
            row["eta"] = Iso(a.At);
            row["rmk_tc"] = a.Left > now ? "原定班次" : ""; row["rmk_sc"] = a.Left > now ? "原定班次" : ""; row["rmk_en"] = a.Left > now ? "Scheduled Bus" : "";
            row["data_timestamp"] = Iso(now);
            return row;
        }));
}

static Dictionary<string, object?> GmbRoute(IGrouping<string, Line> route) => new()
{
    ["route_id"] = long.Parse(route.Key, CultureInfo.InvariantCulture),
    ["description_tc"] = "正常班次", ["description_sc"] = "正常班次", ["description_en"] = "Normal Departures",
    ["directions"] = route.OrderBy(l => l.Dir).Select(l => new Dictionary<string, object?>
    {
        ["route_seq"] = int.Parse(l.Dir, CultureInfo.InvariantCulture),
        ["orig_tc"] = l.Orig[1], ["orig_sc"] = l.Orig[2], ["orig_en"] = l.Orig[0], ["dest_tc"] = l.Dest[1], ["dest_sc"] = l.Dest[2], ["dest_en"] = l.Dest[0],
        ["remarks_tc"] = null, ["remarks_sc"] = null, ["remarks_en"] = null,
        ["headways"] = new[] { new Dictionary<string, object?>
        {
            // One headway period covers the whole day, every weekday and holidays, at the line's
            // fixed Headway. The real GMB data can list several periods with different
            // frequencies.
            ["weekdays"] = Enumerable.Repeat(true, 7), ["public_holiday"] = true, ["headway_seq"] = 1,
            ["start_time"] = "00:00:00", ["end_time"] = "23:59:59", ["frequency"] = l.Headway, ["frequency_upper"] = null,
        } },
        ["data_timestamp"] = Iso(Now()),
    }),
    ["data_timestamp"] = Iso(Now()),
};

namespace OpenData
{
    /// <summary>
    /// Departures of a line leave its first stop every Headway minutes, all day, at
    /// n * headway + phase seconds since 1970, the phase taken from the line's key so that routes
    /// do not run in step. A departure reaches stop i Offsets[i] seconds after leaving.
    /// </summary>
    public static class Clock
    {
        public static DateTimeOffset Now => DateTimeOffset.UtcNow.ToOffset(TimeSpan.FromHours(8));

        /// <summary>The next count arrivals at stop i after now: arrival time, time the vehicle left the first stop, departure number.</summary>
        public static List<(DateTimeOffset At, DateTimeOffset Left, long N)> Next(Line line, int i, DateTimeOffset now, int count = 3)
        {
            long h = line.Headway * 60L, phase = Hash(line.Key) % h, t = now.ToUnixTimeSeconds();
            double off = line.Offsets[i];
            long n = (long)Math.Floor((t - off - phase) / h) + 1;
            var result = new List<(DateTimeOffset, DateTimeOffset, long)>();
            for (int k = 0; k < count; k++, n++)
            {
                long left = n * h + phase;
                result.Add((At(left + (long)off), At(left), n));
            }
            return result;
        }

        /// <summary>Where a vehicle that left the first stop at left is at now, between the stops it runs between.</summary>
        public static (double Lat, double Lon) Position(Line line, DateTimeOffset left, DateTimeOffset now)
        {
            double e = (now - left).TotalSeconds;
            var s = line.Stops;
            if (e <= 0) return (s[0].Lat, s[0].Lon);
            for (int i = 1; i < s.Count; i++)
                if (e < line.Offsets[i])
                {
                    double f = (e - line.Offsets[i - 1]) / (line.Offsets[i] - line.Offsets[i - 1]);
                    return (s[i - 1].Lat + f * (s[i].Lat - s[i - 1].Lat), s[i - 1].Lon + f * (s[i].Lon - s[i - 1].Lon));
                }
            return (s[^1].Lat, s[^1].Lon);
        }

        static DateTimeOffset At(long unixSeconds) => DateTimeOffset.FromUnixTimeSeconds(unixSeconds).ToOffset(TimeSpan.FromHours(8));

        static long Hash(string s)
        {
            uint h = 2166136261;
            foreach (char c in s) { h ^= c; h *= 16777619; }
            return h;
        }
    }
}
