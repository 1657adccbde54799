/*
 * Maps a station name string to a station enum value of a given MTR line. The line selects an enum
 * type and its values are listed. The first value whose ToString() exactly equals the text is
 * returned, boxed as object. Null is returned for LineFlags.None, for a listing that
 * RTRunner.IsError flags, for blank text, or when nothing matches.
 */
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.MtrLibs.MTR;

using EvroLio.Utils;

namespace STraffic.STrafficLibs.MtrLibs;

class MtrStatic
{
    internal static object? Compare(LineFlags MTRLine, string? text)
    {
        object? result = null;
        if (MTRLine == LineFlags.None)
        {
            return result;
        }
        // Any line without its own case here falls back to the Tuen Ma station enum.
        var ses = MTRLine switch
        {
            LineFlags.AirportExpressLine => EnumHelper.GetEnums(typeof(AirportExpressStaSimple)),
            LineFlags.TungChungLine => EnumHelper.GetEnums(typeof(TungChungStaSimple)),
            LineFlags.TseungKwanOLine => EnumHelper.GetEnums(typeof(TseungKwanOStaSimple)),
            LineFlags.EastRailLine => EnumHelper.GetEnums(typeof(EastRailStaSimple)),
            _ => EnumHelper.GetEnums(typeof(TuenMaLineStaSimple))
        };
        if (RTRunner.IsError(ses))
        {
            return result;
        }
        // Blank text is checked only after the listing, so it costs one enum lookup before
        // returning null.
        if (string.IsNullOrWhiteSpace(text))
        {
            return result;
        }
        // All items come from the single enum type chosen above, so at most one type check below
        // applies to a given item. The string comparison is ordinal and case-sensitive: for
        // example, "abc" would not match a member named "Abc".
        foreach (var item in ses)
        {
            if (item is AirportExpressStaSimple)
            {
                var v = (AirportExpressStaSimple)item;
                if (text == v.ToString())
                {
                    result = v;
                    break;
                }
            }
            if (item is TungChungStaSimple)
            {
                var v = (TungChungStaSimple)item;
                if (text == v.ToString())
                {
                    result = v;
                    break;
                }
            }
            if (item is WestRailStaSimple)
            {
                var v = (WestRailStaSimple)item;
                if (text == v.ToString())
                {
                    result = v;
                    break;
                }
            }
            if (item is TseungKwanOStaSimple)
            {
                var v = (TseungKwanOStaSimple)item;
                if (text == v.ToString())
                {
                    result = v;
                    break;
                }
            }
            if (item is TuenMaLineStaSimple)
            {
                var v = (TuenMaLineStaSimple)item;
                if (text == v.ToString())
                {
                    result = v;
                    break;
                }
            }
            if (item is EastRailStaSimple)
            {
                var v = (EastRailStaSimple)item;
                if (text == v.ToString())
                {
                    result = v;
                    break;
                }
            }
        }
        return result;
    }

}
