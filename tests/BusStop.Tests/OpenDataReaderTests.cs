using TrafficDataLibs.BusLibs;
using TrafficLibs.BusLibs;

namespace BusStop.Tests;

/// <summary> The bus readers against the open-data stand-in, for stops the bundled files list. </summary>
[Collection("OpenData")]
public class OpenDataReaderTests
{
    public OpenDataReaderTests() => OpenDataServers.UseStandIn();

    private static async Task<List<ETAData>> Etas(company_id cid, string stop, string route)
    {
        var param = new BusResult(BusDataTypes.ETAS, cid, direction.outbound) { BusStop = stop, BusNumber = route };
        var result = await new BusSelectorV2().DoWork(param, null, "1", false, null);
        // Only ETAData items are kept; other result entries are dropped.
        return result.ListResult.OfType<ETAData>().ToList();
    }

    [Theory]
    [InlineData(company_id.KMB, "6C115429CB00F8A5", "6")]
    [InlineData(company_id.CTB, "002403", "5B")]
    public async Task AStopOfABundledRouteGetsArrivalTimes(company_id cid, string stop, string route)
    {
        var etas = await Etas(cid, stop, route);
        Assert.NotEmpty(etas);
        Assert.Contains(etas, e => e.route == route);
        // Fails if any arrival time is null or more than two minutes before now.
        Assert.All(etas, e => Assert.True(DateTimeOffset.Parse(e.eta!) > DateTimeOffset.Now.AddMinutes(-2)));
    }

    [Fact]
    public async Task AnUnknownStopGetsNoArrivalTimes()
    {
        Assert.Empty(await Etas(company_id.KMB, "0000000000000000", "6"));
    }
}
