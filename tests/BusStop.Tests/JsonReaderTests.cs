/*
 * Checks the MTR, LRT and minibus readers against JSON shaped like each service's answer. Each
 * test fixes the served answer with OpenDataServers.Answer in a using block, calls the reader, and
 * checks the fields of the model it builds. The tests join the "OpenData" collection, and parallel
 * runs are off for the assembly, so one test's answer cannot reach another test.
 */
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.MtrLibs.MTR;
using STraffic.STrafficLibs.MtrLibs;
using STraffic.STrafficLibs.MtrLibs.MTR;

namespace BusStop.Tests;

/// <summary> The MTR, LRT and GMB readers turn answers of the services' shape into their models. </summary>
[Collection("OpenData")]
public class JsonReaderTests
{
    [Fact]
    public async Task MtrScheduleGivesTheTrainsOfBothDirections()
    {
        using var _ = OpenDataServers.Answer("""
            {"status":1,"message":"successful","curr_time":"2026-12-14 06:04:02","sys_time":"2026-12-14 06:04:01","isdelay":"N",
             "data":{"TML-TWW":{"curr_time":"2026-12-14 06:04:02","sys_time":"2026-12-14 06:04:01",
               "UP":[{"seq":"1","dest":"TUM","plat":"1","time":"2026-12-14 06:07:07","ttnt":"3","valid":"Y","source":"-"}],
               "DOWN":[{"seq":"1","dest":"WKS","plat":"2","time":"2026-12-14 06:05:35","ttnt":"1","valid":"Y","source":"-"},
                       {"seq":"2","dest":"WKS","plat":"2","time":"2026-12-14 06:09:35","ttnt":"5","valid":"Y","source":"-"}]}}}
            """);
        // The second argument is the key of the station's entry under "data", here "TML-TWW",
        // which the reader takes the UP and DOWN lists from.
        var result = await new MtrReader().Get(MtrReader.MakeUrl("TML", MtrReader.StaToSimpleString(TuenMaLineSta.TsuenWanWest)), "TML-TWW");
        Assert.Equal(1, result.Status);
        Assert.Equal("TWW", MtrReader.StaToSimpleString(TuenMaLineSta.TsuenWanWest));
        Assert.Equal("TUM", Assert.Single(result.Data.UP).Dest);
        // DOWN keeps the order of the answer, and Ttnt stays the answer's string ("1", "5"), not a
        // number.
        Assert.Equal(new[] { "1", "5" }, result.Data.DOWN.Select(d => d.Ttnt));
        // SimpleToSta maps back the other way: the short code TUM gives the full station value.
        Assert.Equal(TuenMaLineSta.TuenMun, MtrReader.SimpleToSta(TuenMaLineStaSimple.TUM));
    }

    [Fact]
    public async Task LightRailScheduleGivesEachPlatformsRoutes()
    {
        using var _ = OpenDataServers.Answer("""
            {"status":1,"system_time":"2026-12-14 06:04:02","platform_list":[
              {"platform_id":1,"route_list":[{"train_length":2,"arrival_departure":"D","dest_en":"Tin Yat","dest_ch":"天逸","time_en":"3 min","time_ch":"3 分鐘","route_no":"751","stop":0}]},
              {"platform_id":2,"route_list":[]}]}
            """);
        // LrtReader.Get is static, takes a station value and may return null, hence the ! on the
        // next line.
        var result = await LrtReader.Get(ResMenuLRTs.TinShuiWai);
        // A platform with an empty route_list still counts, so two platforms come back while only
        // the first has a route.
        Assert.Equal(2, result!.PlatformList.Count);
        var route = Assert.Single(result.PlatformList[0].Routes);
        Assert.Equal("751", route.RouteNo);
        Assert.Equal("3 min", route.TimeEN);
    }

    [Fact]
    public async Task MinibusEtaGivesTheMinutesOfEachBus()
    {
        using var _ = OpenDataServers.Answer("""
            {"type":"ETA-Route-Stop","version":"1.0","generated_timestamp":"2026-12-14T06:04:02.000+08:00",
             "data":{"enabled":true,"stop_id":20001019,"eta":[
               {"eta_seq":1,"diff":2,"timestamp":"2026-12-14T06:06:53.000+08:00","remarks_tc":null,"remarks_sc":null,"remarks_en":null},
               {"eta_seq":2,"diff":7,"timestamp":"2026-12-14T06:11:53.000+08:00","remarks_tc":null,"remarks_sc":null,"remarks_en":null}]}}
            """);
        // ReadEta takes its three identifiers as strings; the answer fixed above is returned
        // whatever they are.
        var eta = await new STraffic.STrafficLibs.GmbLibs.Reader().ReadEta("2002111", "1", "3");
        Assert.True(eta.Data.Enabled);
        // Diff is the answer's whole-minute figure for each bus, kept in eta_seq order: 2 then 7.
        Assert.Equal(new[] { 2, 7 }, eta.Data.EtaList.Select(e => e.Diff));
    }
}
