using Newtonsoft.Json.Linq;

namespace STraffic.STrafficLibs
{
    /// <summary> RTRunner 的 JToken 工具, 延伸方法形式 </summary>
    public static class JTokenExtensions
    {
        public static string Trim(this JToken s) => RTRunner.Trim(s);

        /// <summary> 不是整數時傳回 null </summary>
        public static int? ToInt32(this JToken s) => int.TryParse(RTRunner.Trim(s), out var v) ? v : null;
    }
}

namespace STraffic.STrafficLibs.Values
{
    /// <summary> 預設值; 在自己的 namespace, 以免遮住 discard "_ =" </summary>
    public static class _
    {
        public const string DefaultValue = "";
    }
}
