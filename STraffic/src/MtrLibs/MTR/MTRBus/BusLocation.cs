using Newtonsoft.Json;

namespace STraffic.STrafficLibs.MtrLibs.MTR.MTRBus
{
	/// <summary>
	/// 巴士的 座標位置.
	/// </summary>
	[JsonObject]
	public class BusLocation
	{
		#region Props

		/// <summary>
		/// 緯度 (默認 double.NaN).
		/// </summary>
		[JsonProperty("latitude")]
		public double Latitude { get; set; } = double.NaN;

		/// <summary>
		/// 經度 (默認 double.NaN).
		/// </summary>
		[JsonProperty("longitude")]
		public double Longitude { get; set; } = double.NaN;
		#endregion
	}
}
