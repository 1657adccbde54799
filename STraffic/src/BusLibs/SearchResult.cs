/*
 * Search hits that pair display text with a typed result object, plus comparers for sorting and
 * set use, and lookups that match a hit against route-stop lists.
 */
using EvroLio.Utils;
using HKTrafficFaceLibs.FaceLibs;
using TrafficDataLibs.BusLibs;
using TrafficDataLibs.BusLibs.NLB;

namespace STraffic.STrafficLibs.BusLibs;

/// <summary>
/// Sorts by Text and tests equality on Text, TypeResult, Result and Tag.
/// </summary>
public class SearchResultComparer : IComparer<SearchResult>,
    IEqualityComparer<SearchResult>
{
    public int Compare(SearchResult? x, SearchResult? y)
    {
        if (y == null && x == null) return 0;
        // A null on either side, or a null x.Text, counts as equal and returns 0.
        if (x == null || y == null) return 0;
        if (x.Text == null) return 0;
        return x.Text.CompareTo(y.Text);
    }

    public bool Equals(SearchResult? x, SearchResult? y)
    {
        if (y == null && x == null) return true;
        if (x == null || y == null) return false;
        // Result and Tag are object-typed, so == compares them by reference, not by value.
        if (x.Text == y.Text
            && x.TypeResult == y.TypeResult
            && x.Result == y.Result
            && x.Tag == y.Tag) return true;
        return false;
    }

    public int GetHashCode(SearchResult obj)
    {
        if (obj == null) return 0;
        var r = 17;
        if (obj.Text != null) r += obj.Text.GetHashCode();
        if (obj.Result != null) r += obj.Result.GetHashCode();
        if (obj.Tag != null) r += obj.Tag.GetHashCode();

        // Multiplication binds tighter than XOR, so this computes (r * 23) ^ type hash; when all
        // three fields are null that is 391 XOR the type hash. The sums wrap in an unchecked
        // context.
        return r * 23 ^ obj.TypeResult.GetHashCode();
    }
}
/// <summary>
/// The class carries its own equality methods with the same rules as SearchResultComparer, so an
/// instance can itself serve as an IEqualityComparer.
/// </summary>
public class SearchResult : IEqualityComparer<SearchResult>
{
    public string Text { get; set; } = string.Empty;
    public string Text2 { get; set; } = string.Empty;
    public SearchResultType TypeResult { get; set; }
    public object? Result { get; set; }
    public object? Tag { get; set; }

    public override string ToString() => Text;
    /// <summary>
    /// Returns the first list item whose stop equals the hit's StopId. It returns null when the
    /// company is default, Result is not StopData, the list is null or empty, or StopId is blank.
    /// </summary>
    public static RouteStopData? Find(
        SearchResult src
        , company_id cid
        , IEnumerable<RouteStopData>? routeStopDataList)
    {
        if (cid == default(company_id)) return null;
        if (src.Result is not StopData d1) return null;
        if (routeStopDataList.IsNullOrEmpty()) return null;
        if (string.IsNullOrWhiteSpace(d1.StopId)) return null;
        RouteStopData? r = null;
        foreach (var item in routeStopDataList)
        {
            if (item.stop == d1.StopId)
            {
                r = item;
                break;
            }
        }
        return r;
    }
    
    /// <summary>
    /// Matches on route name, stop id and route id together and returns the first hit. It returns
    /// null when any of the hit's keys is missing or when the list is null or empty.
    /// </summary>
    public static RouteIdStopNLB? Find(SearchResult src, company_id cid, IEnumerable<RouteIdStopNLB>? routeStopDataList)
    {
        if (cid == default(company_id)) return null;
        if (src.Result is not RouteIdStopNLB d1) return null;
        if (routeStopDataList.IsNullOrEmpty()) return null;
        if (d1.Stop == null) return null;
        if (string.IsNullOrWhiteSpace(d1.Stop.StopId)) return null;
        if (string.IsNullOrWhiteSpace(d1.RouteId)) return null;
        if (string.IsNullOrWhiteSpace(d1.RouteName)) return null;
        RouteIdStopNLB? r = null;
        foreach (var item in routeStopDataList)
        {
            if (item.RouteName == d1.RouteName
                && item.Stop.StopId == d1.Stop.StopId
                && item.RouteId == d1.RouteId)
            {
                r = item;
                break;
            }
        }
        return r;
    }
    
    
    /// <summary>
    /// Same rules as SearchResultComparer.Equals: both null are equal, and Result and Tag are
    /// compared by reference.
    /// </summary>
    public bool Equals(SearchResult? x, SearchResult? y)
    {
        if (y == null && x == null) return true;
        if (x == null || y == null) return false;
        if (x.Text == y.Text
            && x.TypeResult == y.TypeResult
            && x.Result == y.Result
            && x.Tag == y.Tag) return true;
        return false;
    }

    /// <summary>
    /// Same formula as the comparer, so both give equal codes for equal hits.
    /// </summary>
    public int GetHashCode(SearchResult obj)
    {
        if (obj == null) return 0;

        int r = 17;
        if (obj.Text != null) r += obj.Text.GetHashCode();
        if (obj.Result != null) r += obj.Result.GetHashCode();
        if (obj.Tag != null) r += obj.Tag.GetHashCode();

        return r * 23 ^ obj.TypeResult.GetHashCode();
    }
}
