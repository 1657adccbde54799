using Newtonsoft.Json;
using EvroLio.Utils.Classes;

namespace STraffic.STrafficLibs
{
    /// <summary>
    /// 數據時間戳
    /// </summary>
    [JsonObject]
    public class DataTimestampBase : UICultureBase
    {
        /// <summary>
        /// 數據時間戳
        /// </summary>
        [JsonProperty("data_timestamp")]
        public string DataTimestamp { get; set; }
    }
}
