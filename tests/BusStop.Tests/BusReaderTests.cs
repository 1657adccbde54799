/*
 * Pins the addresses BusReader builds for each company, the names DataFilenameMarker gives bundled
 * data files, and how RouteLabel splits a "number:origin-destination" label.
 */
using TrafficDataLibs.BusLibs;
using TrafficLibs.BusLibs;

namespace BusStop.Tests;

/// <summary> The addresses and file names the bus readers use, and the route label rule. </summary>
public class BusReaderTests
{
    [Theory]
    [InlineData(company_id.KMB, "https://data.etabus.gov.hk/v1/transport/kmb/stop-eta/S1")]
    [InlineData(company_id.CTB, "https://rt.data.gov.hk/v2/transport/citybus/eta/CTB/S1/11")]
    public void ArrivalTimesAreAskedOfEachCompanysHost(company_id cid, string url)
    {
        // The third argument shows up only in the CTB address; the KMB address has no place for
        // it.
        Assert.Equal(url, new BusReader().Url_StopETA(cid, "S1", "11"));
    }

    [Fact]
    public void RouteStopsOfKmbNameTheDirectionInThePath()
    {
        var reader = new BusReader();
        // The KMB route-stop address carries the direction word and the last argument in its path;
        // the CTB one keeps the direction but leaves that argument out.
        Assert.Equal("https://data.etabus.gov.hk/v1/transport/kmb/route-stop/1A/outbound/1", reader.Url_RouteStop(company_id.KMB, "1A", direction.outbound, "1"));
        Assert.Equal("https://rt.data.gov.hk/v2/transport/citybus/route-stop/CTB/11/inbound", reader.Url_RouteStop(company_id.CTB, "11", direction.inbound, "1"));
        Assert.Equal("https://rt.data.gov.hk/v2/transport/nlb/stop.php?action=estimatedArrivals&routeId=7&stopId=30&language=en", reader.Url_EtaNLB("7", "30", "en"));
    }

    [Theory]
    [InlineData(company_id.KMB, direction.inbound, DataFileType.Routes, "KMB_inbound_Routes.json")]
    [InlineData(company_id.CTB, direction.inbound, DataFileType.Routes, "CTB_outbound_Routes.json")]
    [InlineData(company_id.CTB, direction.inbound, DataFileType.StopsAdvance, "CTB_inbound_StopsAdvance.json")]
    [InlineData(company_id.NLB, direction.inbound, DataFileType.Routes, "")]
    public void BundledFileNamesFollowCompanyDirectionAndType(company_id cid, direction dir, DataFileType type, string name)
    {
        // The CTB Routes file carries outbound even when inbound is asked for, while StopsAdvance
        // keeps the asked direction; NLB gives an empty name.
        Assert.Equal(name, new DataFilenameMarker().Make(cid, dir, type));
    }

    [Fact]
    public void RouteLabelsSplitOriginFromDestinationAtTheFirstHyphen()
    {
        Assert.Equal("Central (Macau Ferry)", RouteLabel.GetRight("11:Tai Hang-Central (Macau Ferry)"));
        // Only the first hyphen after the colon splits the label, so GetRight keeps any later
        // hyphens.
        Assert.Equal("Sha Tin-Ma On Shan", RouteLabel.GetRight("89:Kwun Tong-Sha Tin-Ma On Shan"));
        Assert.Equal("Kwun Tong", RouteLabel.GetLeft("89:Kwun Tong-Sha Tin-Ma On Shan"));
        // GetBusNumber is the text before the colon.
        Assert.Equal("89", RouteLabel.GetBusNumber("89:Kwun Tong-Sha Tin-Ma On Shan"));
    }
}
