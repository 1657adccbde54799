/*
 * Holds a Station together with a SearchDataTypeFlags value, both starting as default! until a
 * caller sets them.
 */
using SRuntime.Runtimes;

namespace IxraTec.ForAllLibs.AllSearchForAllLibs
{
    public class NearbyStopSource
    {
        public SearchDataTypeFlags SourceType { get; set; } = default!;
        public HKTrafficFaceLibs.FaceLibs.Station Station { get; set; } = default!;
    }
}
