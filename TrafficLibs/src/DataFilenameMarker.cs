/*
 * Builds a data file name by joining company id, direction and file type with underscores and
 * adding .json. For example, KMB, outbound and Routes give KMB_outbound_Routes.json.
 */
using TrafficDataLibs.BusLibs;

namespace TrafficLibs.BusLibs
{
    public class DataFilenameMarker
    {
        private string Filename { get; set; }
        public string Make(company_id cid, direction dir, DataFileType fileType)
        {

            // Reset on every call, so a combination without a case returns an empty string rather
            // than the previous name.
            Filename = string.Empty;
            string a = "_";
            string x = ".json";
            switch (fileType)
            {
                case DataFileType.Routes:
                    switch (cid)
                    {
                        case company_id.KMB:
                        case company_id.LWB:
                            Filename = string.Empty + cid + a + dir + a + fileType + x;
                            break;

                        // CTB route files always use outbound whatever dir is passed, so both
                        // directions map to one name.
                        case company_id.CTB:
                            {
                                Filename = string.Empty + cid + a + direction.outbound + a + fileType + x;
                            }
                            break;

                        case company_id.KMBnLWB:
                            Filename = string.Empty + cid + a + dir + a + fileType + x;
                            break;

                    }
                    break;

                case DataFileType.RouteStops:
                case DataFileType.StopsAdvance:

                    switch (cid)
                    {
                        case company_id.KMB:
                        case company_id.LWB:
                        case company_id.CTB:
                            Filename = string.Empty + cid + a + dir + a + fileType + x;
                            break;

                        case company_id.KMBnLWB:
                            Filename = string.Empty + cid + a + dir + a + fileType + x;
                            break;
                    }
                    break;


                // File types other than Routes, RouteStops and StopsAdvance return the empty name.
                default:
                    return Filename;
            }

            return Filename;
        }
    }
}
