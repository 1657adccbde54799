using Newtonsoft.Json;
using EvroLio.Utils.Classes;

namespace STraffic.STrafficLibs.MtrLibs.MTR.MTRBus
{
	/// <summary>
	/// 巴士內容.
	/// </summary>
	[JsonObject]
	public class BusContent
	{
		#region Props

		/// <summary>
		/// arrivalTimeInSecond: 到達時間 (以秒為單位).
		/// </summary>
		[JsonProperty("arrivalTimeInSecond")]
		public string ArrivalTimeInSecond { get; set; }

		/// <summary>
		/// arrivalTimeText: 到達時間, 採用短格式: 半小時內顯示 HH:mm:ss,
		/// 否則顯示 HH:mm, 例如 00:50:11 or 11:30 .
		/// </summary>
		[JsonProperty("arrivalTimeText")]
		public string ArrivalTimeText { get; set; }

		/// <summary>
		/// busId: 巴士ID.
		/// </summary>
		[JsonProperty("busId")]
		public string Id { get; set; }

		/// <summary>
		/// departureTimeInSecond: 出發時間 (以秒為單位).
		/// </summary>
		[JsonProperty("departureTimeInSecond")]
		public string DepartureTimeInSecond { get; set; }

		/// <summary>
		/// departureTimeText: 出發時間, 採用短格式: 半小時內顯示 HH:mm:ss,
		/// 否則顯示 HH:mm, 例如 00:50:11 or 11:30 .
		/// </summary>
		[JsonProperty("departureTimeText")]
		public string DepartureTimeText { get; set; }

		/// <summary>
		/// isScheduled: 是否為即時 (0) 或是否為預約 (1) .
		/// </summary>
		[JsonProperty("isScheduled")]
		public string IsScheduled { get; set; }

		/// <summary>
		/// LineRef: 應該由於拼法錯誤, 因此會有些API 不包含此項目.
		/// </summary>
		[JsonProperty("lineRef")]
		public string LineRef { get; set; }

		/// <summary>
		/// 2021-06-21 檢評 是否 預約模式.
		/// </summary>
		[JsonIgnore]
		public ScheduledMtrBusEnum ScheduledEnum {
			// Any value other than "1", including blank or missing, counts as real time.
			get {
	#region

				// IsScheduled

				// 是 否 實時 or 預約.
				const string IsScheduledScheduled = "1";

				////////////////////////

				// 是否 即時 or 預約.
				ScheduledMtrBusEnum ret = ScheduledMtrBusEnum.RealTime;
				// A missing field is treated as real time, not as an error.
				if (string.IsNullOrWhiteSpace(IsScheduled)) {
					return ret;
				}

				if (IsScheduled.Trim() == IsScheduledScheduled) {
					return ScheduledMtrBusEnum.Scheduled;
				}
	#endregion

				return ret;
			}
		}

		/// <summary>
		/// busRemark: 於 2019年10月15日發布的JSON, 未發現此項目
		///  但在2019年7月的JSON仍然存在此項目.
		/// </summary>
		[JsonProperty("busRemark")]
		public string Remark { get; set; }

		/// <summary>
		/// isDelayed: 應該由於拼法錯誤，因此會有些API不包含此項目.
		/// </summary>
		[JsonProperty("isDelayed")]
		public string IsDelayed { get; set; }

		/// <summary>
		/// Gets or sets coordinates coordinates
		/// </summary>
		[JsonProperty("busLocation")]
		public BusLocation Coordinates { get; set; } = new BusLocation();
		#endregion
	}
}
