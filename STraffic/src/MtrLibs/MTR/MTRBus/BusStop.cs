using Newtonsoft.Json;
using System.Collections.Generic;

namespace STraffic.STrafficLibs.MtrLibs.MTR.MTRBus
{
	/// <summary>
	/// 巴士站.
	/// </summary>
	[JsonObject]
	public class BusStop
	{
		#region Props

		/// <summary>
		/// busStopId: 巴士站ID.
		/// </summary>
		[JsonProperty("busStopId")]
		public string StopId { get; set; }

		/// <summary>
		/// isSuspended: 停止 or 正常.
		/// </summary>
		[JsonProperty("isSuspended")]
		public string IsSuspended { get; set; }

		/// <summary>
		/// 2021-06-21 檢評 巴士是否暫停服務.
		/// </summary>
		[JsonIgnore]
		public SuspendedMtrBusEnum SuspendedEnum { 
			// Blank is Error, "0" is Normal, and any other value, for example "1", is Suspended.
			get {
				#region

				// IsSuspended

				// 是正常, 否則表示 停止.
				const string IsSuspendedNormal = "0";

				////////////////////////

				// 是否停止.
				SuspendedMtrBusEnum ret = SuspendedMtrBusEnum.Error;
				// Error is kept apart from Suspended so a missing field is not shown as a stopped
				// service.
				if (string.IsNullOrWhiteSpace(IsSuspended)) {
					return ret;
				}

				if (IsSuspended.Trim() == IsSuspendedNormal) {
					return SuspendedMtrBusEnum.Normal;
				}

				#endregion

				// Anything other than "0" is read as suspended, even text the feed has never sent.
				return SuspendedMtrBusEnum.Suspended;
			}
		}

		/// <summary>
		/// busIcon: 巴士站圖示.
		/// </summary>
		[JsonProperty("busIcon")]
		public string Icon { get; set; }

		/// <summary>
		/// busStopRemark: 巴士站備註.
		/// </summary>
		[JsonProperty("busStopRemark")]
		public string StopRemark { get; set; }

		/// <summary>
		/// busStopStatus: 巴士站狀態.
		/// </summary>
		[JsonProperty("busStopStatus")]
		public string StopStatus { get; set; }

		/// <summary>
		/// busStopStatusRemarkContent: 狀態備註內容.
		/// </summary>
		[JsonProperty("busStopStatusRemarkContent")]
		public string StopStatusRemarkContent { get; set; }

		/// <summary>
		/// busStopStatusRemarkTitle: 狀態備註標題.
		/// </summary>
		[JsonProperty("busStopStatusRemarkTitle")]
		public string StopStatusRemarkTitle { get; set; }

		/// <summary>
		/// busStopStatusTime: 巴士站狀態時間.
		/// </summary>
		[JsonProperty("busStopStatusTime")]
		public string StopStatusTime { get; set; }
		#endregion
		#region busList < BusContent >

		/// <summary>
		/// busList < BusContent >: 巴士列表.
		/// </summary>
		[JsonProperty("bus")]
		public List<BusContent> BusList { get; set; } = new List<BusContent>();
		#endregion
	}
}
