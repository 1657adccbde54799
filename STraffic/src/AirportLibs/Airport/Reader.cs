/*
 * Downloads past flight listings for one date and turns each top-level JSON entry into a
 * DataDefine with its ListDefine rows and Flight entries. MakeUrl builds the query from the date,
 * the current UI culture and the cargo and arrival flags. Read fetches that URL, parses the text
 * as a JSON array and appends one record per entry to the list the caller passes in.
 */
using Newtonsoft.Json.Linq;

using EvroLio.Utils;
using EvroLio.Utils.Webs;

namespace STraffic.STrafficLibs.AirportLibs.Airport;

public class Reader
{
    string PN { get; } = nameof(Reader);
    string Url_Base { get; } = @"https://www.hongkongairport.com/flightinfo-rest/rest/flights/past?";
    public bool IsLogJsonText { get; set; }

    /// <summary>
    /// Builds the request URL. Both flags are lowered from bool text, so cargo false and arrival
    /// true add "&amp;cargo=false&amp;arrival=true".
    /// </summary>
    string MakeUrl(DateTime dateTime, bool cargo, bool arrival)
    {
        // Picks the language code from the runner's UI culture: ZhHK gives "zh_HK", ZhCN gives
        // "zh_CN", and any other culture falls back to "en".
        var l = RTRunner.Ins.UICulture switch
        {
            UICultureFlags.ZhHK => "zh_HK",
            UICultureFlags.ZhCN => "zh_CN",
            _ => "en"
        };

        return Url_Base
            + "date=" + DateTimeHelper.YMDString(dateTime, '-')
            + "&lang=" + l
            + "&cargo=" + ("" + cargo).ToLower()
            + "&arrival=" + ("" + arrival).ToLower()
            ;
    }

    /// <summary>
    /// Appends to result without clearing it, so repeated calls build up records in the caller's
    /// list. It returns with nothing added when no download task is produced or the body is blank.
    /// </summary>
    public async Task Read(DateTime dateTime, bool isCargo, bool isArrival, List<DataDefine> result)
    {
        _ = PN + ".Read ";
        var url = MakeUrl(dateTime, isCargo, isArrival);

        var webUtils = new WebUtils();
        var task = webUtils.ReadStringAsync(url);
        if (task == null) return;
        // WhenAny waits for the download to finish without throwing. If the download faulted, the
        // exception surfaces when Result is read on the next line.
        await Task.WhenAny(task);
        if (string.IsNullOrWhiteSpace(task.Result)) return;

        // JArray.Parse throws unless the body's top level is a JSON array.
        var json = JArray.Parse(task.Result);

        foreach (var item in json)
        {
            var jDate = item["date"];
            var jArrival = item["arrival"];
            var jCargo = item["cargo"];
            var jList = item["list"];
            var r = new DataDefine()
            {
                date = RTRunner.Trim(jDate),
            };
            {
                // The flags are set only when ToBool yields a bool; otherwise they stay false.
                if (RTRunner.ToBool(jArrival) is bool b1)
                    r.arrival = b1;
                if (RTRunner.ToBool(jCargo) is bool b2)
                    r.cargo = b2;
            }

            // Entries without a "list" array still produce a record, with no rows.
            if (jList is JArray jList1)
            {
                foreach (var item1 in jList1)
                {
                    var jTime = item1["time"];
                    var jStatusCode = item1["statusCode"];
                    var jStatus = item1["status"];
                    var jTerminal = item1["terminal"];
                    var jAisle = item1["aisle"];
                    var jGate = item1["gate"];
                    var jBaggage = item1["baggage"];
                    var jHall = item1["hall"];
                    var jStand = item1["stand"];
                    var jFlight = item1["flight"];
                    var jDestination = item1["destination"];
                    var jOrigin = item1["origin"];

                    var t1 = new ListDefine()
                    {
                        time = RTRunner.Trim(jTime),
                        statusCode = RTRunner.Trim(jStatusCode),
                        status = RTRunner.Trim(jStatus),
                        terminal = RTRunner.Trim(jTerminal),
                        aisle = RTRunner.Trim(jAisle),
                        gate = RTRunner.Trim(jGate),
                        baggage = RTRunner.Trim(jBaggage),
                        hall = RTRunner.Trim(jHall),
                        stand = RTRunner.Trim(jStand),
                    };

                    // Destinations, origins and flights are filled only when their keys hold
                    // arrays. Each element is trimmed through RTRunner.Trim and added in feed
                    // order.
                    if (jDestination is JArray jDestination1)
                    {
                        foreach (var item3 in jDestination1)
                        {
                            var t3 = RTRunner.Trim(item3);
                            t1.destinations.Add(t3);
                        }
                    }

                    if (jOrigin is JArray jOrigin1)
                    {
                        foreach (var item3 in jOrigin1)
                        {
                            var t3 = RTRunner.Trim(item3);
                            t1.origins.Add(t3);
                        }
                    }
                    if (jFlight is JArray jFlight1)
                    {
                        foreach (var item2 in jFlight1)
                        {
                            var jFlight_No = item2["no"];
                            var jFlight_Airline = item2["airline"];
                            var f1 = new Flight()
                            {
                                no = RTRunner.Trim(jFlight_No),
                                airline = RTRunner.Trim(jFlight_Airline),
                            };
                            t1.Flights.Add(f1);
                        }
                    }


                    r.Lists.Add(t1);

                }
            }
            // Each top-level entry is added once its rows are complete.
            result.Add(r);

        }
    }
}
