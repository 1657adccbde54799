using Newtonsoft.Json;
using EvroLio.Utils.Classes;
using System.Collections.Generic;

namespace STraffic.STrafficLibs.MtrLibs.MTR.MTRBus
{
	/// <summary>
	/// 港鐵 - 村巴 - JSON結果.
	/// </summary>
	[JsonObject]
	public class MtrBusJsonResult
	{
		#region Props

		/// <summary>
		/// appRefreshTimeInSecond: APP翻新时间（以秒为单位）.
		/// </summary>
		[JsonProperty("appRefreshTimeInSecond")]
		public string AppRefreshTimeInSecond { get; set; }

		/// <summary>
		/// footerRemarks: 页脚备註.
		/// </summary>
		[JsonProperty("footerRemarks")]
		public string FooterRemarks { get; set; }

		/// <summary>
		/// routeName: 路線名稱.
		/// </summary>
		[JsonProperty("routeName")]
		public string RouteName { get; set; }

		/// <summary>
		/// routeStatusTime: 路線狀態時間.
		/// </summary>
		[JsonProperty("routeStatusTime")]
		public string RouteStatusTime { get; set; }

		/// <summary>
		/// status: 狀態(1: 正常).
		/// </summary>
		[JsonProperty("status")]
		public string Status { get; set; }

		/// <summary>
		/// 2021-06-21 檢評 狀態是否正常.
		/// </summary>
		[JsonIgnore]
		public StatusMtrBusEnum StatusEnum {
			// Only "1" is Normal; blank and every other value map to Error, so there is no
			// separate abnormal case.
			get {
				#region

				// Status

				// 為 正常 or 異常.
				const string StatusNormal = "1";

				////////////////////////

				// 為 正常 or 異常.
				StatusMtrBusEnum ret = StatusMtrBusEnum.Error;
				// Trim lets " 1 " count as Normal, but "01" does not.
				if (string.IsNullOrWhiteSpace(Status)) {
					return ret;
				}

				if (Status.Trim() == StatusNormal) {
					return StatusMtrBusEnum.Normal;
				}
				#endregion

				return ret;
			}
		}

		/// <summary>
		/// caseNumberDetail: 案例號碼詳情.
		/// </summary>
		[JsonProperty("caseNumberDetail")]
		public string CaseNumberDetail { get; set; }

		/// <summary>
		/// routeColour: 路線的顏色.
		/// </summary>
		[JsonProperty("routeColour")]
		public string RouteColour { get; set; }

		/// <summary>
		/// routeStatus: routeStatus.
		/// </summary>
		[JsonProperty("routeStatus")]
		public string RouteStatus { get; set; }

		/// <summary>
		/// routeStatusColour: routeStatusColour.
		/// </summary>
		[JsonProperty("routeStatusColour")]
		public string RouteStatusColour { get; set; }

		/// <summary>
		/// routeStatusRemarkContent: routeStatusRemarkContent.
		/// </summary>
		[JsonProperty("routeStatusRemarkContent")]
		public string RouteStatusRemarkContent { get; set; }

		/// <summary>
		/// routeStatusRemarkFooterRemark: routeStatusRemarkFooterRemark.
		/// </summary>
		[JsonProperty("routeStatusRemarkFooterRemark")]
		public string RouteStatusRemarkFooterRemark { get; set; }

		/// <summary>
		/// routeStatusRemarkTitle: routeStatusRemarkTitle.
		/// </summary>
		[JsonProperty("routeStatusRemarkTitle")]
		public string RouteStatusRemarkTitle { get; set; }
		#endregion
		#region busStopList < BusStop >

		/// <summary>
		/// busStopList < BusStop > : busStopList< BusStop > .
		/// </summary>
		[JsonProperty("busStop")]
		public List<BusStop> BusStopList { get; set; } = new List<BusStop>();
		#endregion

		/// <summary>
		/// caseNumber: 案例號碼.
		/// </summary>
		[JsonProperty("caseNumber")]
		public int CaseNumber { get; set; } = -1;
	}
}
