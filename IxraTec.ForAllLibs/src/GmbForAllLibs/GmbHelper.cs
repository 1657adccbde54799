/*
 * Turns two embedded text resources, one of routes and one of route stops, into a flat list of
 * Station objects for searching. Each line is split on '>' and parsed into a GmbSearchRoute or a
 * GmbSearchRouteStop. That object becomes the Station's Tag, with the route id as its Description.
 * Subclasses of the abstract GmbHelper supply the two resource names. Search reads both files
 * before parsing either, then a second task numbers the stations in list order.
 */
using System.Globalization;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils;
using IxraTec.ForAllLibs.GmbForAllLibs;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.GmbLibs;

namespace IxraTec.ForAllLibs.GmbForAllLibs
{
    /// <summary>
    /// One parsed route line, with its ten fields declared in the same order as the route file's
    /// columns.
    /// </summary>
    public class GmbSearchRoute : EvroLio.Utils.Classes.UICultureBase
    {
        public int RouteId { get; set; }
        public int RouteSeq { get; set; }
        public string StopNumber { get; set; }
        public GmbRoutesRegionalType Region { get; set; }
        public string Orig_tc { get; set; }
        public string Orig_sc { get; set; }
        public string Orig_en { get; set; }
        public string Dest_tc { get; set; }
        public string Dest_sc { get; set; }
        public string Dest_en { get; set; }


        /// <summary>
        /// Chooses among the _en, _tc and _sc values through the base class's GetCulture, passing
        /// them in that order. Dest works the same way.
        /// </summary>
        public string Orig
        {
            get { return GetCulture(Orig_en, Orig_tc, Orig_sc); }
        }


        public string Dest
        {
            get { return GetCulture(Dest_en, Dest_tc, Dest_sc); }
        }

        public override string ToString()
        {
            // Joins the fields with '>' in the column order the route parser in Search reads.
            // Region is written as its enum name, so ToGmbRegion maps it back.
            string p = ">";
            return string.Empty + RouteId.ToString() + p + RouteSeq.ToString() + p + StopNumber + p
                + Region.ToString() + p + Orig_tc + p + Orig_sc + p + Orig_en + p + Dest_tc + p + Dest_sc + p + Dest_en;
        }
    }

    /// <summary>
    /// One parsed line from the fourteen-column stop file; Name uses GetCulture in the same way as
    /// GmbSearchRoute.
    /// </summary>
    public class GmbSearchRouteStop : EvroLio.Utils.Classes.UICultureBase
    {
        public int RouteId { get; set; }
        public GmbRoutesRegionalType Region { get; set; }
        public string StopNumber { get; set; }
        public string Index { get; set; }
        public int RouteSeq { get; set; }
        public int StopSeq { get; set; }
        public int StopId { get; set; }
        public string Name_tc { get; set; }
        public string Name_sc { get; set; }
        public string Name_en { get; set; }

        public string Name
        {
            get { return GetCulture(Name_en, Name_tc, Name_sc); }
        }

        /// <summary>
        /// Coordinates default to NaN, so an unset value is not mistaken for 0,0. Search only
        /// creates stops after all four coordinates parse.
        /// </summary>
        public double Wgs84Latitude { get; set; } = double.NaN;
        public double Wgs84Longitude { get; set; } = double.NaN;
        public double HK80Latitude { get; set; } = double.NaN;
        public double HK80Longitude { get; set; } = double.NaN;

        public override string ToString()
        {
            string p = ">";
            return string.Empty + RouteId.ToString() + p
                + Region.ToString() + p
                + Index + p
                + RouteSeq.ToString() + p
                + StopSeq.ToString() + p + StopId.ToString() + p + Name_tc + p + Name_sc + p + Name_en + p
                + Wgs84Latitude.ToString() + p + Wgs84Longitude.ToString() + p
                + HK80Latitude.ToString() + p + HK80Longitude.ToString();
        }
    }
        
    public abstract class GmbHelper
    {
        /// <summary>
        /// Matches src exactly and case-sensitively against the enum names HKI, KLN and NT.
        /// Anything else, including "hki", null or blank text, yields None rather than failing.
        /// </summary>
        public static GmbRoutesRegionalType ToGmbRegion(string src)
        {
            GmbRoutesRegionalType rt = GmbRoutesRegionalType.None;
            if (src == GmbRoutesRegionalType.HKI.ToString())
                rt = GmbRoutesRegionalType.HKI;
            else if (src == GmbRoutesRegionalType.KLN.ToString())
                rt = GmbRoutesRegionalType.KLN;
            else if (src == GmbRoutesRegionalType.NT.ToString())
                rt = GmbRoutesRegionalType.NT;

            return rt;
        }

        /// <summary>
        /// Looks up the district label for a region in res. None or any other value returns an
        /// empty string without calling res.
        /// </summary>
        public static string ToResourceDistrictTypeString(GmbRoutesRegionalType src, RTRes res)
        {
            switch (src)
            {
                case GmbRoutesRegionalType.HKI:
                    return res.Get(DistrictType.HongKongIsland);
                case GmbRoutesRegionalType.KLN:
                    return res.Get(DistrictType.Kowloon);
                case GmbRoutesRegionalType.NT:
                    return res.Get(DistrictType.NewTerritories);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Builds the station list in two background tasks run one after the other, so the list is
        /// never touched by both at once. skip is a value parameter that is never reassigned here.
        /// When it is true, both loops stop before their first line and the list is cleared, so the
        /// result is empty. isNearbyStation only decides whether stop coordinates are copied onto
        /// each Station.
        /// </summary>
        public async Task<List<Station>> Search(bool skip, IRtThisRunner rtThisRunner, bool isNearbyStation, bool configAwait)
        {
            List<Station> StationList = new();

            Task task_load_record = Task.Run(async () =>
            {
                // Both files are read and checked before any parsing. An empty stop file therefore
                // returns with no stations at all, even when the route file is fine.
                string s_route = await STraffic.STrafficLibs.RTRunner.ReadEmbeddedFileText(GMB_Route_FullFilename, rtThisRunner);
                if (string.IsNullOrWhiteSpace(s_route)) return;

                List<string> routeList = s_route.ToListRemoveNoTextLine(true);
                if (routeList.IsNullOrEmpty()) return;

                string s_stop = await STraffic.STrafficLibs.RTRunner.ReadEmbeddedFileText(GMB_RouteStop_FullFilename, rtThisRunner);
                if (string.IsNullOrWhiteSpace(s_stop)) return;

                List<string> stopList = s_stop.ToListRemoveNoTextLine(true);
                if (stopList.IsNullOrEmpty()) return;

                foreach (string routeItem in routeList)
                {
                    if (skip) break;

                    string[] sa = routeItem.Split('>');
                    // Rows with fewer than ten fields are skipped; any fields past the tenth are
                    // ignored.
                    if (sa.IsNullOrEmpty() || sa.Length < 10) continue;
                    string route_id = string.Empty + sa[0].Trim();
                    string route_Seq = string.Empty + sa[1].Trim();
                    string route_StopNumber = string.Empty + sa[2].Trim();
                    string route_Region = string.Empty + sa[3].Trim();
                    string route_Orig_tc = string.Empty + sa[4].Trim();
                    string route_Orig_sc = string.Empty + sa[5].Trim();
                    string route_Orig_en = string.Empty + sa[6].Trim();
                    string route_Dest_tc = string.Empty + sa[7].Trim();
                    string route_Dest_sc = string.Empty + sa[8].Trim();
                    string route_Dest_en = string.Empty + sa[9].Trim();

                    // A route is kept only if all ten fields are non-blank and the id and sequence
                    // parse as int; a bad row is dropped silently. An unrecognised region does not
                    // reject the row, it becomes None.
                    if (!string.IsNullOrWhiteSpace(route_id) &&
                        !string.IsNullOrWhiteSpace(route_Seq) &&
                        !string.IsNullOrWhiteSpace(route_StopNumber) &&
                        !string.IsNullOrWhiteSpace(route_Region) &&
                        !string.IsNullOrWhiteSpace(route_Orig_tc) &&
                        !string.IsNullOrWhiteSpace(route_Orig_sc) &&
                        !string.IsNullOrWhiteSpace(route_Orig_en) &&
                        !string.IsNullOrWhiteSpace(route_Dest_tc) &&
                        !string.IsNullOrWhiteSpace(route_Dest_sc) &&
                        !string.IsNullOrWhiteSpace(route_Dest_en) &&
                        int.TryParse(route_id, out int route_id2) &&
                        int.TryParse(route_Seq, out int route_Seq2)
                        )
                    {
                        var rs = new GmbSearchRoute()
                        {
                            RouteId = route_id2,
                            RouteSeq = route_Seq2,
                            StopNumber = route_StopNumber,
                            Region = ToGmbRegion(route_Region),
                            Orig_tc = route_Orig_tc,
                            Orig_sc = route_Orig_sc,
                            Orig_en = route_Orig_en,
                            Dest_tc = route_Dest_tc,
                            Dest_sc = route_Dest_sc,
                            Dest_en = route_Dest_en
                        };
                        // Route stations carry no coordinates, so only stop stations can have a
                        // position.
                        StationList.Add(new () { Description = rs.RouteId.ToString(), Tag = rs });
                    }
                }

                foreach (string stopItem in stopList)
                {
                    if (skip) break;

                    string[] sa = stopItem.Split('>');
                    // Stop rows need fourteen fields; shorter ones are skipped and extra ones
                    // ignored.
                    if (sa.IsNullOrEmpty() || sa.Length < 14) continue;
                    string stop_RouteId = string.Empty + sa[0].Trim();
                    string stop_Region = string.Empty + sa[1].Trim();
                    string stop_StopNumber = string.Empty + sa[2].Trim();
                    string stop_Index = string.Empty + sa[3].Trim();
                    string stop_RouteSeq = string.Empty + sa[4].Trim();
                    string stop_StopSeq = string.Empty + sa[5].Trim();
                    string stop_StopId = string.Empty + sa[6].Trim();
                    string stop_Name_tc = string.Empty + sa[7].Trim();
                    string stop_Name_sc = string.Empty + sa[8].Trim();
                    string stop_Name_en = string.Empty + sa[9].Trim();
                    string stop_Wgs84Latitude = string.Empty + sa[10].Trim();
                    string stop_Wgs84Longitude = string.Empty + sa[11].Trim();
                    string stop_HK80Latitude = string.Empty + sa[12].Trim();
                    string stop_HK80Longitude = string.Empty + sa[13].Trim();

                    // All fourteen fields must be non-blank, and the route id, stop sequence,
                    // route sequence and stop id must parse as int. The four coordinates must
                    // parse as invariant-culture floats: "22.3" is accepted, while "22,3" fails
                    // and drops the row, whatever the device culture.
                    if (!string.IsNullOrWhiteSpace(stop_RouteId) &&
                        !string.IsNullOrWhiteSpace(stop_Region) &&
                        !string.IsNullOrWhiteSpace(stop_StopNumber) &&
                        !string.IsNullOrWhiteSpace(stop_Index) &&
                        !string.IsNullOrWhiteSpace(stop_RouteSeq) &&
                        !string.IsNullOrWhiteSpace(stop_StopSeq) &&
                        !string.IsNullOrWhiteSpace(stop_StopId) &&
                        !string.IsNullOrWhiteSpace(stop_Name_tc) &&
                        !string.IsNullOrWhiteSpace(stop_Name_sc) &&
                        !string.IsNullOrWhiteSpace(stop_Name_en) &&
                        !string.IsNullOrWhiteSpace(stop_Wgs84Latitude) &&
                        !string.IsNullOrWhiteSpace(stop_Wgs84Longitude) &&
                        !string.IsNullOrWhiteSpace(stop_HK80Latitude) &&
                        !string.IsNullOrWhiteSpace(stop_HK80Longitude) &&
                        int.TryParse(stop_RouteId, out int stop_RouteId2) &&
                        int.TryParse(stop_StopSeq, out int stop_StopSeq2) &&
                        int.TryParse(stop_RouteSeq, out int stop_RouteSeq2) &&
                        int.TryParse(stop_StopId, out int stop_StopId2) &&
                        double.TryParse(stop_Wgs84Latitude, NumberStyles.Float, CultureInfo.InvariantCulture, out double stop_Wgs84Latitude2) &&
                        double.TryParse(stop_Wgs84Longitude, NumberStyles.Float, CultureInfo.InvariantCulture, out double stop_Wgs84Longitude2) &&
                        double.TryParse(stop_HK80Latitude, NumberStyles.Float, CultureInfo.InvariantCulture, out double stop_HK80Latitude2) &&
                        double.TryParse(stop_HK80Longitude, NumberStyles.Float, CultureInfo.InvariantCulture, out double stop_HK80Longitude2)
                        )
                    {
                        var rs = new GmbSearchRouteStop()
                        {
                            RouteId = stop_RouteId2,
                            Region = ToGmbRegion(stop_Region),
                            StopNumber = stop_StopNumber,
                            Index = stop_Index,
                            RouteSeq = stop_RouteSeq2,
                            StopSeq = stop_StopSeq2,
                            StopId = stop_StopId2,
                            Name_tc = stop_Name_tc,
                            Name_sc = stop_Name_sc,
                            Name_en = stop_Name_en,
                            Wgs84Latitude = stop_Wgs84Latitude2,
                            Wgs84Longitude = stop_Wgs84Longitude2,
                            HK80Latitude = stop_HK80Latitude2,
                            HK80Longitude = stop_HK80Longitude2
                        };
                        var st = new Station() { Description = rs.RouteId.ToString(), Tag = rs };
                        // Coordinates go onto the Station only for nearby searches; otherwise they
                        // stay reachable only through Tag.
                        if (isNearbyStation)
                        {
                            st.Latitude = rs.Wgs84Latitude;
                            st.Longitude = rs.Wgs84Longitude;
                        }
                        StationList.Add(st);
                    }
                }

                return;
            });
            // Awaiting a one-task WhenAny completes when loading ends but does not rethrow the
            // task's exception, so a failure mid-parse leaves the stations added so far.
            // configAwait decides whether the rest of the method resumes on the captured context.
            await Task.WhenAny(new[] { task_load_record }).ConfigureAwait(configAwait);

            Task task_sort = Task.Run(() =>
            {
                if (!skip)
                {
                    // Numbers stations by list position, routes first and then stops. With 3
                    // routes and 2 stops, the routes get "0" to "2" and the stops "3" and "4".
                    // Index and Id are set to the same value.
                    int i = 0;
                    foreach (var station in StationList)
                    {
                        if (skip) break;

                        station.Index = i.ToString();
                        station.Id = i.ToString();
                        i++;
                    }
                }

                if (skip) StationList?.Clear();

                return;
            });
            await Task.WhenAny(new[] { task_sort }).ConfigureAwait(configAwait);

            return StationList;
        }

        /// <summary>
        /// Embedded resource names of the route and stop files, supplied by each subclass and
        /// passed to ReadEmbeddedFileText.
        /// </summary>
        protected abstract string GMB_Route_FullFilename { get; }
        protected abstract string GMB_RouteStop_FullFilename { get; }

    }
}
