/*
 * Fetches the light-rail schedule for one station. The station enum's integer value is appended to
 * a fixed query URL, the response text is downloaded, and it is deserialized into the LRT
 * JsonResult; a blank download returns null.
 */
using HKTrafficFaceLibs.FaceLibs;

using System;
using System.Threading.Tasks;

using EvroLio.Utils.Webs;

using Newtonsoft.Json;

namespace STraffic.STrafficLibs.MtrLibs
{
    public class LrtReader: ReaderBase
    {
        private const string UrlBase = @"https://rt.data.gov.hk/v1/transport/mtr/lrt/getSchedule?station_id=";
        public static async Task<STraffic.STrafficLibs.MtrLibs.LRT.JsonResult?> Get(ResMenuLRTs stationId)
        {
            // Example: a station enum member whose underlying value is 1 produces a URL ending in
            // "station_id=1".
            var url = UrlBase + ((int)stationId);
            if (string.IsNullOrWhiteSpace(url))
            {
                return null;
            }
            var text = await new WebUtils().ReadStringAsync(url);
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            var j = JsonConvert.DeserializeObject<STraffic.STrafficLibs.MtrLibs.LRT.JsonResult>(text);
            return j;
        }


    }
}
