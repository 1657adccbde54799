/*
 * Drives the whole app through the shared AppFixture, one user job per test. Each test sends host
 * commands with Run, such as tap, pick, select, search, check, slide, pin, callout and back. It
 * then reads pickers, labels, list rows or map pins on the UI loop and compares them with what the
 * served data should give. The fixture is shared by the "App" collection, and the assembly turns
 * off parallel runs, so tests run one after another. Anything a test changes, such as a saved
 * setting or a direction record, stays in place for the tests after it.
 */
using HeadlessHost;

namespace BusStop.Tests;

/// <summary> The jobs, as a user does them from the main menu, on the open-data stand-in. </summary>
[Collection("App")]
public class AppTests
{
    /// <summary>
    /// The one fixture of the "App" collection, shared by every test here, so the UI loop, the open
    /// pages and the app's saved state carry over from test to test.
    /// </summary>
    private readonly AppFixture app;

    public AppTests(AppFixture app)
    {
        this.app = app;
        // Home starts PopToRootAsync without awaiting it, so the Settle on the next line is what
        // lets the pop finish; each test then starts on the main menu wherever the last one
        // stopped.
        app.Home();
        app.Ui.Settle();
    }

    /// <summary>
    /// Find casts the found element to Label, so a name that belongs to another kind of element
    /// throws InvalidCastException instead of giving text.
    /// </summary>
    private string Text(string name) => app.Ui.Invoke(() => Screen.LabelText(app.Find<Label>(name)));

    [Fact]
    public void TheStartShowsTheMainMenu()
    {
        Assert.IsType<MainPage>(app.Page);
        // Only visible buttons count, taken in the order Screen.Elements yields them, so the next
        // assert checks both which menu entries show and their order.
        var buttons = app.Ui.Invoke(() => Screen.Elements(app.Page).Select(e => e.Element).OfType<Button>().Where(b => b.IsVisible).Select(b => b.Text).ToList());
        Assert.Equal(new[] { "CTB", "KMB", "LWB", "NLB", "GMB", "MTR", "LRT", "MTR Bus", "Search", "Settings" }, buttons);
    }

    [Fact]
    public void ABusStopShowsTheArrivalsOfTheChosenRouteOnly()
    {
        // Star Ferry is a stop of routes 2 and 6 outbound: its answer holds both routes' buses.
        app.Run("tap KMB", "pick cbDirection 1", "pick cbRoute 1", "pick cbStop 0");
        // The direction items read Inbound then Outbound, so "pick cbDirection 1" above chose
        // Outbound.
        Assert.Equal(new[] { "Inbound", "Outbound" }, app.Find<Picker>("cbDirection").Items);
        var rows = app.Rows("ViewTime");
        Assert.Equal(3, rows.Count);
        // Each row must show destination, bar, bracketed minutes and a clock time, for example
        // "LAI CHI KOK | (5Minutes) 10:05".
        Assert.All(rows, r => Assert.Matches(@"^LAI CHI KOK \| \(\d+Minutes\) \d\d:\d\d", r));

        // An answer with another route's bus only: none of the chosen route's, the "no data" row.
        using (OpenDataServers.Answer("""{"type":"StopETA","data":[{"co":"KMB","route":"2","dir":"O","service_type":1,"seq":1,"dest_en":"SO UK","eta_seq":1,"eta":"2030-01-01T10:00:00+08:00","rmk_en":""}]}"""))
        {
            // The tap goes straight through Commands.Run on the UI loop and is then settled, so
            // the arrivals are read again while the answer given in the using block holds.
            app.Ui.Invoke(() => Commands.Run("tap", "UpdateTime"));
            app.Ui.Settle();
            // The answer's one entry belongs to route 2, so once the rows are narrowed to the
            // chosen route nothing is left, and the list shows a single placeholder row instead of
            // staying empty.
            Assert.Equal("No Data For ETA", Assert.Single(app.Rows("ViewTime")));
        }
    }

    [Fact]
    public void NlbStopsShowTheirDepartures()
    {
        app.Run("tap NLB", "pick cbRoute 2", "pick cbStop 1");
        Assert.NotEmpty(app.Rows("ViewTime"));
        // Each departure row starts with the route's origin and destination joined by " > " and
        // then a bar, so a row from another route would fail here.
        Assert.All(app.Rows("ViewTime"), r => Assert.StartsWith("Tung Chung Town Centre > Ngong Ping |", r));
    }

    [Fact]
    public void NlbSearchChoosesTheFoundStop()
    {
        // Picking the first search result sets both pickers at once; Picked then reads each
        // picker's shown text at its selected index.
        app.Run("tap NLB", "tap tbiSearch", "search SearchBarMain Tong Fuk", "pick cbSearchResult 0");
        Assert.Equal("1:Mui Wo>Tai O", Picked("cbRoute"));
        Assert.Equal("4:Tong Fuk", Picked("cbStop"));
    }

    [Fact]
    public void NlbKeepsItsDirectionRecordAsItsPickerIndex()
    {
        // The NLB page lists outbound first: its saved index 0 is outbound.
        app.Ui.Invoke(() => HKTrafficLibs.PrefersBus.Ins.SetDirectionRecord(TrafficDataLibs.BusLibs.company_id.NLB, 0));
        // CompareRoutes is asked about inbound, yet with record 0 saved for NLB it answers
        // outbound: the saved value is read as a picker index, not as a direction.
        var compare = IxraTec.ForAllLibs.RunTimes.BusRecorder.CompareRoutes(TrafficDataLibs.BusLibs.company_id.NLB,
            TrafficDataLibs.BusLibs.company_id.NLB, TrafficDataLibs.BusLibs.direction.inbound, HKTrafficLibs.PrefersBus.Ins);
        Assert.Equal(TrafficDataLibs.BusLibs.direction.outbound, compare.Direction);
    }

    [Fact]
    public void MinibusStopsShowMinutes()
    {
        // The minibus page chooses through lists, not pickers: region, then route, then stop, each
        // by row index.
        app.Run("tap GMB", "select Views1 1", "select Views2 0", "select Views4 0");
        Assert.Equal("1A", Text("LbMsg2"));
        Assert.NotEmpty(app.Rows("ViewStop"));
        // Views6 holds the chosen stop's arrivals; each row must carry bracketed minutes and an
        // hh:mm time.
        Assert.All(app.Rows("Views6"), r => Assert.Matches(@"\(\d+Minutes\) \d\d:\d\d", r));

        // The direction list's arrow folds the list, and then points down.
        app.Run("tap arrow_up.png");
        // Every ImageButton's source name on the page is gathered, so the check passes wherever
        // the folded arrow sits.
        Assert.Contains("arrow_down.png", app.Ui.Invoke(() => Screen.Elements(Screen.CurrentPage()).Select(e => e.Element).OfType<ImageButton>().Select(b => Screen.Source(b.Source)).ToList()));
    }

    [Fact]
    public void MtrStationsShowTrainsBothWays()
    {
        // Taps here name the shown text of a button or row, first the line, then the station.
        app.Run("tap MTR", "tap East Rail Line", "tap Sha Tin");
        Assert.NotEmpty(app.Rows("Views3"));
        Assert.NotEmpty(app.Rows("Views4"));
        // The last label under OrigDestUp names the up direction's end station.
        Assert.Equal("Lok Ma Chau", app.Ui.Invoke(() => ((IVisualTreeElement)app.Find<View>("OrigDestUp")).GetVisualTreeDescendants().OfType<Label>().Last().Text));
    }

    [Fact]
    public void LightRailStopsShowRoutes()
    {
        app.Run("tap LRT", "tap Zone 1", "tap Tuen Mun Ferry Pier");
        Assert.NotEmpty(app.Rows("Views3"));
        // Each row starts with "Route", a bar and the route number with at most one trailing
        // letter, for example "Route | 751 |".
        Assert.All(app.Rows("Views3"), r => Assert.Matches(@"^Route \| \d+\w? \|", r));
    }

    [Fact]
    public void MtrBusStopsShowBuses()
    {
        app.Run("tap MTR Bus", "tap Outbound", "tap K12: Tai Po Market Station To Eightland Gardens", "tap Tai Po Centre");
        Assert.NotEmpty(app.Rows("ViewTime"));
    }

    [Fact]
    public void SearchFindsRoutesAndStopsOfTheBundledData()
    {
        // Only the checked companies are searched; "5B" gives two results across them.
        app.Run("tap Search", "check chkKMB", "check chkCTB", "search SearchBarMain 5B");
        Assert.Equal("2", Text("lbCount"));
        app.Run("search SearchBarMain Prince Edward");
        // Any count but zero passes, since a place name matches many stops.
        Assert.NotEqual("0", Text("lbCount"));
        app.Run("search SearchBarMain Nowhere Street");
        Assert.Equal("0", Text("lbCount"));
        // BtnCTB narrows the results to that company, "Route (2)" is the tab whose title carries
        // its result count, and selecting row 0 opens the company page on that route.
        app.Run("search SearchBarMain 5B", "tap BtnCTB", "tap Route (2)", "select ViewSearchResult 0");
        Assert.Equal("CTB", Text("TitleViewLabel"));
        // The inbound result runs from Causeway Bay, as the inbound picker does, and opens on it.
        Assert.Equal("5B:Causeway Bay (Paterson Street)-Kennedy Town", Picked("cbRoute"));
    }

    /// <summary>
    /// Picked gives null when the picker has no selection (SelectedIndex -1), so a test then fails
    /// on Equal instead of throwing on the index.
    /// </summary>
    private string Picked(string name) => app.Ui.Invoke(() => app.Find<Picker>(name) is var p && p.SelectedIndex >= 0 ? p.Items[p.SelectedIndex] : null);

    [Fact]
    public void ASearchedBusStopOpensOnItsRouteAndStop()
    {
        // Row 1 of the two KMB stop results opens the bus page with route and stop already picked.
        app.Run("tap Search", "check chkKMB", "search SearchBarMain Jordan", "tap BtnKMB", "tap Stop (2)", "select ViewSearchResult 1");
        Assert.Equal("6:LAI CHI KOK-STAR FERRY", Picked("cbRoute"));
        Assert.Equal("4:JORDAN", Picked("cbStop"));
        Assert.NotEmpty(app.Rows("ViewTime"));
    }

    [Fact]
    public void ASearchedNlbRouteOpensOnIt()
    {
        app.Run("tap Search", "check chkNLB", "search SearchBarMain Tung Chung", "tap BtnNLB", "tap Route (2)", "select ViewSearchResult 1");
        // Opened from search, the company picker lists NLB alone.
        Assert.Equal(new[] { "NLB" }, app.Find<Picker>("cbCompany").Items);
        Assert.Equal("23:Ngong Ping>Tung Chung Town Centre", Picked("cbRoute"));
        Assert.All(app.Rows("ViewTime"), r => Assert.StartsWith("Ngong Ping > Tung Chung Town Centre |", r));
    }

    [Fact]
    public void ASearchedNlbStopOpensOnItsRouteAndStop()
    {
        // Row 3 is the last of the four stop results on the tab.
        app.Run("tap Search", "check chkNLB", "search SearchBarMain Tung Chung", "tap BtnNLB", "tap Stop (4)", "select ViewSearchResult 3");
        Assert.Equal("23:Ngong Ping>Tung Chung Town Centre", Picked("cbRoute"));
        Assert.Equal("4:Tung Chung Town Centre", Picked("cbStop"));
        Assert.NotEmpty(app.Rows("ViewTime"));
    }

    [Fact]
    public void ASearchedLwbRouteOpensOnIt()
    {
        app.Run("tap Search", "check chkLWB", "search SearchBarMain Tung Chung", "tap BtnLWB", "tap Route (4)", "select ViewSearchResult 3");
        Assert.Equal("LWB", Text("TitleViewLabel"));
        Assert.Equal("S1:TUNG CHUNG STATION-AIRPORT (GROUND TRANSPORTATION CENTRE)", Picked("cbRoute"));
        Assert.NotEmpty(app.Rows("ViewTime"));
    }

    [Fact]
    public void ASearchedMinibusStopOpensWithItsTimes()
    {
        app.Run("tap Search", "check chkGmb", "search SearchBarMain Hung Hom", "tap BtnGMB", "tap Stop (2)", "select ViewSearchResult 0");
        // Title2 shows the route with a "Route: " prefix on the minibus stop page opened from
        // search.
        Assert.Equal("Route: 1A", Text("Title2"));
        Assert.NotEmpty(app.Rows("Views6"));
    }

    [Fact]
    public void ASearchedMtrStationOpensWithItsTrains()
    {
        app.Run("tap Search", "check chkMTR", "search SearchBarMain Sha Tin", "tap BtnMTR", "tap Stop (2)", "select ViewSearchResult 1");
        // Some label under Layout2 must read Fo Tan once the station page opens from search.
        Assert.Contains("Fo Tan", app.Ui.Invoke(() => ((IVisualTreeElement)app.Find<View>("Layout2")).GetVisualTreeDescendants().OfType<Label>().Select(l => l.Text).ToList()));
        Assert.NotEmpty(app.Rows("Views3"));
        Assert.NotEmpty(app.Rows("Views4"));
    }

    [Fact]
    public void ASearchedLightRailStationOpensWithItsRoutes()
    {
        app.Run("tap Search", "check chkLRT", "search SearchBarMain Siu Hong", "tap BtnLRT", "tap Stop (1)", "select ViewSearchResult 0");
        // Only visible labels are gathered, so hidden entries under Views2 do not count.
        Assert.Contains("Tsing Shan Tsuen", app.Ui.Invoke(() => ((IVisualTreeElement)app.Find<View>("Views2")).GetVisualTreeDescendants().OfType<Label>().Where(l => l.IsVisible).Select(l => l.Text).ToList()));
        Assert.All(app.Rows("Views3"), r => Assert.Matches(@"^Route \| \d+\w? \|", r));
        Assert.NotEmpty(app.Rows("Views3"));
    }

    [Fact]
    public void NlbReloadKeepsTheRouteAndListsItsStops()
    {
        // Reload reads the route's data again; the route pick must survive it and the stop picker
        // must be filled again.
        app.Run("tap NLB", "pick cbRoute 2", "pick cbStop 1", "tap Reload");
        Assert.Equal("23:Tung Chung Town Centre>Ngong Ping", Picked("cbRoute"));
        Assert.NotEmpty(app.Find<Picker>("cbStop").Items);
        Assert.NotEmpty(app.Rows("ViewTime"));
    }

    [Fact]
    public void SettingsAreKept()
    {
        // "back" leaves the settings page and the second tap opens it anew, so the slider's value
        // has to come from the kept setting.
        app.Run("tap Settings", "slide SliderNearbyStationDistanceRange 1.5", "back", "tap Settings");
        Assert.Equal(1.5, app.Find<Slider>("SliderNearbyStationDistanceRange").Value);
        // Sets the slider to 0.5 again, because the kept value would otherwise stay in place for
        // the tests that follow.
        app.Run("slide SliderNearbyStationDistanceRange 0.5");
    }

    [Fact]
    public void TheMapShowsTheRoutesStops()
    {
        app.Run("tap CTB", "pick cbDirection 1", "pick cbRoute 1", "pick cbStop 2", "tap Map");
        // A second Settle after Run gives the map page more time before its pins are counted.
        app.Ui.Settle();
        var pins = app.Ui.Invoke(() => HeadlessHost.Map.Pins(app.Find<View>("mapView")).Count);
        Assert.Equal(5, pins);
    }

    [Fact]
    public void NearbyStopsOpenTheirPage()
    {
        app.Run("tap KMB", "pick cbDirection 0", "pick cbRoute 1", "pick cbStop 2", "tap NearbyStop");
        app.Ui.Settle();
        var pins = app.Ui.Invoke(() => HeadlessHost.Map.Pins(app.Find<View>("mapView")).Select(p => p.Text).ToList());
        Assert.Contains(pins, p => p.Contains("PRINCE EDWARD"));
        // Tapping pin 1 and then its callout opens that stop's bus page, which the title then
        // names.
        app.Run("pin mapView 1", "callout mapView 0");
        Assert.Equal("KMB", Text("TitleViewLabel"));
    }
}
