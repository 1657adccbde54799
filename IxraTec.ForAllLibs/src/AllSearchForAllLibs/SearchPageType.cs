/*
 * Two search page kinds, with Normal as the default value 0.
 */
namespace IxraTec.ForAllLibs.AllSearchForAllLibs
{
    public enum SearchPageType
    {
        Normal,
        NearbyStop,
    }
}
