using Newtonsoft.Json;
using System.Collections.Generic;

namespace STraffic.STrafficLibs.GmbLibs
{
	/// <summary>
	/// 綠色小巴 - 路線班次.
	/// </summary>
	[JsonObject]
	public class Direction
		: DataTimestampBase
	{
		#region Props 路線

		/// <summary>
		/// 路線1. 有去程 (1) 或 回程 (2).
		/// </summary>
		[JsonProperty("route_seq")]
		public int RouteSeq { get; set; }

		/// <summary>
		/// 出發地 (繁體中文).
		/// </summary>
		[JsonProperty("orig_tc")]
		public string orig_tc { get; set; }

		/// <summary>
		/// 出發地 (簡體中文).
		/// </summary>
		[JsonProperty("orig_sc")]
		public string orig_sc { get; set; }

		/// <summary>
		/// 出發地 (英語).
		/// </summary>
		[JsonProperty("orig_en")]
		public string orig_en { get; set; }

		/// <summary>
		/// 目的地 (繁體中文).
		/// </summary>
		[JsonProperty("dest_tc")]
		public string dest_tc { get; set; }

		/// <summary>
		/// 目的地 (簡體中文).
		/// </summary>
		[JsonProperty("dest_sc")]
		public string dest_sc { get; set; }

		/// <summary>
		/// 目的地 (英語).
		/// </summary>
		[JsonProperty("dest_en")]
		public string dest_en { get; set; }

		/// <summary>
		/// 備註 (繁體中文).
		/// </summary>
		[JsonProperty("remarks_tc")]
		public string remarks_tc { get; set; }

		/// <summary>
		/// 備註 (簡體中文).
		/// </summary>
		[JsonProperty("remarks_sc")]
		public string remarks_sc { get; set; }

		/// <summary>
		/// 備註 (英語).
		/// </summary>
		[JsonProperty("remarks_en")]
		public string remarks_en { get; set; }

		/////////////////////////////////////////////

		/// <summary>
		/// 出發地 (以 UICulture 決定).
		/// </summary>
		[JsonIgnore]
		public string Orig {
			// The argument order is English, Traditional, Simplified; it has to match the order
			// GetCulture expects.
			get { return GetCulture(orig_en, orig_tc, orig_sc); }
		}

		/// <summary>
		/// 目的地 (以 UICulture 決定).
		/// </summary>
		[JsonIgnore]
		public string Dest {
			get { return GetCulture(dest_en, dest_tc, dest_sc); }
		}

		/// <summary>
		/// 備註 (以 UICulture 決定).
		/// </summary>
		[JsonIgnore]
		public string Remarks {
			get { return GetCulture(remarks_en, remarks_tc, remarks_sc); }
		}
		#endregion
		#region EtaService

		/// <summary>
		/// 班次到站時間列表.
		/// </summary>
		[JsonProperty("headways")]
		public List<Headway> Headways { get; set; } = new List<Headway>();
		#endregion
	}
}
