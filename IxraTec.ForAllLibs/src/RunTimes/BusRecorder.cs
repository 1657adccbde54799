/*
 * Keeps, for each bus company, a static record of the last company and direction seen, plus static
 * route lists, and decides when those lists go stale because the preferences changed. ResetRoutes
 * passes one company's stored company and direction to CompareRoutes. CompareRoutes reads the
 * preferred direction through IPrefersBus and reports the differences in a BusRecorderCompare, and
 * ResetRoutes writes the changed values back and calls ClearRoutes. SetRoutes fills a list for one
 * company and direction, and GetRoutes, GetRoutesNLB and the emptiness checks read them back. NLB
 * routes use the separate RouteNLB type and so have their own getters.
 */
using HKTrafficFaceLibs.FaceLibs.Faces;

using System.Collections.Generic;

using TrafficDataLibs.BusLibs;
using TrafficDataLibs.BusLibs.NLB;

namespace IxraTec.ForAllLibs.RunTimes
{
public class BusRecorder
{
    #region properties

    /// <summary>
    /// Last company recorded for CTB; ResetRoutes compares it with the requested company and
    /// overwrites it when they differ. Each company has the same group of five members.
    /// </summary>
    private static company_id CompanyCTB { get; set; } = 0;
    private static direction DirectionCTB { get; set; } = 0;
    /// <summary>
    /// Created once and only filled through SetRoutes, so GetRoutes hands out these same list
    /// instances rather than copies.
    /// </summary>
    private static List<RouteData> RoutesCTB { get; set; } = new List<RouteData>();
    private static List<RouteData> RoutesCTBOutBound { get; set; } = new List<RouteData>();
    internal static string RouteNameCTB { get; set; } = string.Empty;

    private static company_id CompanyKMB { get; set; } = 0;
    private static direction DirectionKMB { get; set; } = 0;
    private static List<RouteData> RoutesKMB { get; set; } = new List<RouteData>();
    private static List<RouteData> RoutesKMBOutBound { get; set; } = new List<RouteData>();
    internal static string RouteNameKMB { get; set; } = string.Empty;

    private static company_id CompanyLWB { get; set; } = 0;
    private static direction DirectionLWB { get; set; } = 0;
    private static List<RouteData> RoutesLWB { get; set; } = new List<RouteData>();
    private static List<RouteData> RoutesLWBOutBound { get; set; } = new List<RouteData>();
    internal static string RouteNameLWB { get; set; } = string.Empty;

    private static company_id CompanyNLB { get; set; } = 0;
    private static direction DirectionNLB { get; set; } = 0;
    private static List<RouteNLB> RoutesNLB { get; set; } = new List<RouteNLB>();
    private static List<RouteNLB> RoutesNLBOutBound { get; set; } = new List<RouteNLB>();
    internal static string RouteNameNLB { get; set; } = string.Empty;

    #endregion properties

    /// <summary>
    /// cidCmp and dirCmp are the stored company and direction. If the company changed, only Company
    /// and ClearRoutes are set, and the preferred direction is not read in this call. Otherwise the
    /// direction record is fetched and converted, and a value that differs from dirCmp is returned
    /// in Direction with ClearRoutes set.
    /// </summary>
    internal static BusRecorderCompare
    CompareRoutes(company_id cid, company_id cidCmp, direction dirCmp
        , IPrefersBus PrefersBus)
    {
        BusRecorderCompare res;
        res = new BusRecorderCompare();

        if (cidCmp != cid)
        {
            res.Company = cid;
            res.ClearRoutes = true;
        }
        else
        {
            int dr;
            dr = PrefersBus.GetDirectionRecord(cid);
            // NLB keeps its picker index, where 0 is outbound; the others keep 0 for inbound.
            if (cid == company_id.NLB) dr = 1 - dr;

            // For NLB a stored 0 becomes 1 and a 1 becomes 0 before conversion, so
            // ConvertDirectionRecord sees the same numbering for every company.
            direction drv;
            drv = PrefersBus.ConvertDirectionRecord(dr);

            if (drv != dirCmp)
            {
                res.Direction = drv;
                res.ClearRoutes = true;
            }
        }
        return res;
    }

    /// <summary>
    /// Unlike CompareRoutes, this receives the current direction dir instead of reading it. A
    /// company change sets only ClearStops. With the same company, the direction and the route name
    /// are checked independently, and either difference sets ClearStops and records its new value.
    /// </summary>
    internal static BusRecorderCompare CompareStops(company_id cid
        , direction dir, company_id cidCmp, direction dirCmp, string routeNameCmp
        , IPrefersBus PrefersBus)
    {
        BusRecorderCompare res;
        res = new BusRecorderCompare();

        if (cidCmp != cid)
        {
            res.ClearStops = true;
        }
        else
        {
            if (dirCmp != dir)
            {
                res.Direction = dir;
                res.ClearStops = true;
            }

            // Runs even after a direction change, so Direction and RouteName can both be filled.
            // Example: routeNameCmp "1A" against a record of "2" gives RouteName "2" and
            // ClearStops true, while equal names leave RouteName as NoText.
            string rn;
            rn = PrefersBus.GetFullRouteRecord(cid, dir);
            if (routeNameCmp != rn)
            {
                res.RouteName = rn;
                res.ClearStops = true;
            }
        }

        return res;
    }

    /// <summary>
    /// Only the fields that the result marks as changed (not NONE) are written back. They are
    /// written before ClearRoutes, so it receives the updated direction. A cid outside the four
    /// cases does nothing.
    /// </summary>
    public static void ResetRoutes(company_id cid
        , IPrefersBus PrefersBus)
    {
        BusRecorderCompare brc;

        switch (cid)
        {
            case company_id.CTB:
                brc = CompareRoutes(cid, CompanyCTB, DirectionCTB, PrefersBus);
                if (brc.Company != company_id.NONE)
                {
                    CompanyCTB = brc.Company;
                }
                if (brc.Direction != direction.NONE)
                {
                    DirectionCTB = brc.Direction;
                }
                if (brc.ClearRoutes)
                {
                    ClearRoutes(cid, DirectionCTB);
                }
                break;

            case company_id.KMB:
                brc = CompareRoutes(cid, CompanyKMB, DirectionKMB, PrefersBus);
                if (brc.Company != company_id.NONE)
                {
                    CompanyKMB = brc.Company;
                }
                if (brc.Direction != direction.NONE)
                {
                    DirectionKMB = brc.Direction;
                }
                if (brc.ClearRoutes)
                {
                    ClearRoutes(cid, DirectionKMB);
                }
                break;

            case company_id.LWB:
                brc = CompareRoutes(cid, CompanyLWB, DirectionLWB, PrefersBus);
                if (brc.Company != company_id.NONE)
                {
                    CompanyLWB = brc.Company;
                }
                if (brc.Direction != direction.NONE)
                {
                    DirectionLWB = brc.Direction;
                }
                if (brc.ClearRoutes)
                {
                    ClearRoutes(cid, DirectionLWB);
                }
                break;

            case company_id.NLB:
                brc = CompareRoutes(cid, CompanyNLB, DirectionNLB, PrefersBus);
                if (brc.Company != company_id.NONE)
                {
                    CompanyNLB = brc.Company;
                }
                if (brc.Direction != direction.NONE)
                {
                    DirectionNLB = brc.Direction;
                }
                if (brc.ClearRoutes)
                {
                    ClearRoutes(cid, DirectionNLB);
                }
                break;
        }
    }

    internal static void ClearRoutes(company_id cid, direction dir)
    {
        if (cid == company_id.NONE)
        {
        }
    }

    /// <summary>
    /// Returns the live list, not a copy. Inbound is served from the ...OutBound list and outbound
    /// from the plain one, and SetRoutes uses the same pairing, so reads match writes. NLB, NONE or
    /// any other direction falls through to null; NLB lists come from GetRoutesNLB.
    /// </summary>
    public static List<RouteData> GetRoutes(company_id cid, direction dir)
    {
        switch (cid)
        {
            case company_id.CTB:
                switch (dir)
                {
                    case direction.outbound:
                        return RoutesCTB;

                    case direction.inbound:
                        return RoutesCTBOutBound;
                }
                break;

            case company_id.KMB:
                switch (dir)
                {
                    case direction.outbound:
                        return RoutesKMB;

                    case direction.inbound:
                        return RoutesKMBOutBound;
                }
                break;

            case company_id.LWB:
                switch (dir)
                {
                    case direction.outbound:
                        return RoutesLWB;

                    case direction.inbound:
                        return RoutesLWBOutBound;
                }
                break;
        }
        return null;
    }

    /// <summary>
    /// Follows the same switch as GetRoutes but answers true instead of null for any unhandled
    /// company or direction.
    /// </summary>
    public static bool IsNullOrEmptyRoutes(company_id cid, direction dir)
    {
        switch (cid)
        {
            case company_id.CTB:
                switch (dir)
                {
                    case direction.outbound:
                        return IsNullOrEmpty(RoutesCTB);

                    case direction.inbound:
                        return IsNullOrEmpty(RoutesCTBOutBound);
                }
                break;

            case company_id.KMB:
                switch (dir)
                {
                    case direction.outbound:
                        return IsNullOrEmpty(RoutesKMB);

                    case direction.inbound:
                        return IsNullOrEmpty(RoutesKMBOutBound);
                }
                break;

            case company_id.LWB:
                switch (dir)
                {
                    case direction.outbound:
                        return IsNullOrEmpty(RoutesLWB);

                    case direction.inbound:
                        return IsNullOrEmpty(RoutesLWBOutBound);
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// NLB counterpart of IsNullOrEmptyRoutes; any direction other than outbound or inbound counts
    /// as empty.
    /// </summary>
    public static bool IsNullOrEmptyRoutesNLB(direction dir)
    {
        switch (dir)
        {
            case direction.outbound:
                return IsNullOrEmpty(RoutesNLB);

            case direction.inbound:
                return IsNullOrEmpty(RoutesNLBOutBound);
        }
        return true;
    }

    public static List<RouteNLB> GetRoutesNLB(direction dir)
    {
        switch (dir)
        {
            case direction.outbound:
                return RoutesNLB;

            case direction.inbound:
                return RoutesNLBOutBound;
        }
        return null;
    }

    private static bool IsNullOrEmpty<T>(IList<T> src)
    {
        return EvroLio.Utils.CollectionHelper.IsNullOrEmpty(src);
    }

    /// <summary>
    /// Skips null or empty input, since List.AddRange throws on a null collection.
    /// </summary>
    private static void AddRange<T>(List<T> src, IList<T> datas)
    {
        if (!IsNullOrEmpty(datas))
        {
            src.AddRange(datas);
        }
    }

    /// <summary>
    /// After ClearRoutes, appends datas to the list chosen by the same pairing as GetRoutes. NLB,
    /// NONE or an unknown direction adds nothing, and null or empty datas leaves the list as it is.
    /// </summary>
    public static void SetRoutes(company_id cid, direction dir, IList<RouteData> datas)
    {
        ClearRoutes(cid, dir);

        switch (cid)
        {
            case company_id.CTB:
                switch (dir)
                {
                    case direction.outbound:
                        AddRange(RoutesCTB, datas);
                        break;

                    case direction.inbound:
                        AddRange(RoutesCTBOutBound, datas);
                        break;
                }
                break;

            case company_id.KMB:
                switch (dir)
                {
                    case direction.outbound:
                        AddRange(RoutesKMB, datas);
                        break;

                    case direction.inbound:
                        AddRange(RoutesKMBOutBound, datas);
                        break;
                }
                break;

            case company_id.LWB:
                switch (dir)
                {
                    case direction.outbound:
                        AddRange(RoutesLWB, datas);
                        break;

                    case direction.inbound:
                        AddRange(RoutesLWBOutBound, datas);
                        break;
                }
                break;
        }
    }
}

/// <summary>
/// Result of CompareRoutes and CompareStops: a field holds a new value only where a difference was
/// found, and the two flags say which cached data to drop.
/// </summary>
internal class BusRecorderCompare
{
    /// <summary>
    /// Default for RouteName that means no new route name was found, so it can be told apart from a
    /// real empty name.
    /// </summary>
    internal const string NoText = "NO_TEXT";

    internal string RouteName
    {
        get;
        set;
    } = NoText;

    /// <summary>
    /// Left at the enum default unless the company changed; ResetRoutes skips writing it back when
    /// it equals NONE.
    /// </summary>
    internal company_id Company { get; set; }

    internal direction Direction { get; set; }

    internal bool ClearRoutes { get; set; }

    internal bool ClearStops { get; set; }
}
}
