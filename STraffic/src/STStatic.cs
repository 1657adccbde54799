using System;

namespace STraffic.STrafficLibs;

/// <summary>
/// ST static object.
/// </summary>
public class STStatic
{
    /// <summary>
    /// Sort the value by x y ascending
    /// </summary>
    /// <param name="name1">Name 1</param>
    /// <param name="name2">NAme 2</param>
    /// <returns>The sort number value.</returns>
    public static int SortByNameAscending(string name1, string name2)
    {
        // A null name1 throws; a null name2 sorts before any text.
        return name1.CompareTo(name2);
    }
}
