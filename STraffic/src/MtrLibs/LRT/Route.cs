using HKTrafficFaceLibs.FaceLibs;
using Newtonsoft.Json;
using EvroLio.Utils;
using EvroLio.Utils.Classes;

namespace STraffic.STrafficLibs.MtrLibs.LRT
{
	/// <summary>
	/// 輕鐵 - 行車路線.
	/// </summary>
	[JsonObject]
	public class Route
		: NotifyPropertyChangedBase
	{
		#region Props

		/// <summary>
		/// 行車路綫長度.
		/// </summary>
		private string train_length;
		/// <summary>
		/// 行車路綫長度.
		/// </summary>
		[JsonProperty("train_length")]
		public string TrainLength {
			get { return train_length; }
			set { train_length = value; OnPropertyChanged("TrainLength"); }
		}

		/// <summary>
		///  (D) 出發 or (A) 到達.
		/// </summary>
		private string arrival_departure;
		/// <summary>
		///  (D) 出發 or (A) 到達.
		/// </summary>
		[JsonProperty("arrival_departure")]
		public string ArrivalDeparture {
			get { return arrival_departure; }
			set { arrival_departure = value; OnPropertyChanged("ArrivalDeparture"); }
		}

		/// <summary>
		/// 行車路綫目的地.
		/// (以英語)
		/// </summary>
		private string dest_en;
		/// <summary>
		/// 行車路綫目的地.
		/// (以英語)
		/// </summary>
		[JsonProperty("dest_en")]
		public string DestEN {
			get { return dest_en; }
			set { dest_en = value; OnPropertyChanged("DestEN"); }
		}

		/// <summary>
		/// 行車路綫目的地.
		/// (以繁體中文)
		/// </summary>
		private string dest_ch;
		/// <summary>
		/// 行車路綫目的地.
		/// (以繁體中文)
		/// </summary>
		[JsonProperty("dest_ch")]
		public string DestCHT {
			get { return dest_ch; }
			set { dest_ch = value; OnPropertyChanged("DestCHT"); }
		}

		/// <summary>
		/// 預計到站時間.
		/// (以英語)
		/// </summary>
		private string time_en;
		/// <summary>
		/// 預計到站時間.
		/// (以英語)
		/// </summary>
		[JsonProperty("time_en")]
		public string TimeEN {
			get { return time_en; }
			set { time_en = value; OnPropertyChanged("TimeEN"); }
		}

		/// <summary>
		/// 預計到站時間.
		/// (以繁體中文)
		/// </summary>
		private string time_ch;
		/// <summary>
		/// 預計到站時間.
		/// (以繁體中文)
		/// </summary>
		[JsonProperty("time_ch")]
		public string TimeCHT {
			get { return time_ch; }
			set { time_ch = value; OnPropertyChanged("TimeCHT"); }
		}

		/// <summary>
		///  路线编号.
		/// </summary>
		private string route_no;
		/// <summary>
		///  路线编号.
		/// </summary>
		[JsonProperty("route_no")]
		public string RouteNo {
			get { return route_no; }
			set { route_no = value; OnPropertyChanged("RouteNo"); }
		}

		/// <summary>
		///  停止.
		/// </summary>
		private int stop = 0;
		/// <summary>
		///  停止.
		/// </summary>
		[JsonProperty("stop")]
		public int Stop {
			get { return stop; }
			set { stop = value; OnPropertyChanged("Stop"); }
		}


		#region 自定義 (公式沒發現)

		/// <summary>
		///  2021-03-15 停止(標籤轉換字串).
		/// </summary>
		[JsonIgnore]
		public string StopString {
			// Formats the raw int, so a missing "stop" shows as "0".
			get { return this.stop.ToString(); }
		}

		//////////////////////////////////////////////////

		/// <summary>
		/// 是否 Title 可見.
		/// </summary>
		private bool isTitleVisable = true;
		/// <summary>
		/// 是否 Title 可見.
		/// </summary>
		[JsonIgnore]
		public bool IsTitleVisable
		{
			get { return isTitleVisable; }
			set { isTitleVisable = value; OnPropertyChanged("IsTitleVisable"); }
		}
		//////////////////////////////////////////////////

		/// <summary>
		/// 行車路綫可根據 UI 來源.
		/// </summary>
		[JsonIgnore]
		public string Dest {
			get
			{
				// Only the two Traditional Chinese cultures pick the Chinese text; every other
				// culture, Simplified Chinese included, gets English.
				switch (RTRunner.Ins.UICulture) {
					case UICultureFlags.ZHTW:
					case UICultureFlags.ZHHK:
						// 取得繁體中文.
						return DestCHT;
				}

				// 顯示英語.
				return DestEN;
			}
		}

		/// <summary>
		/// 預計到站時間.
		/// </summary>
		[JsonIgnore]
		public string Time {
			get
			{
				switch (RTRunner.Ins.UICulture) {
					case UICultureFlags.ZHTW:
					case UICultureFlags.ZHHK:
						// 取得繁體中文.
						return TimeCHT;
				}

				// 顯示英語.
				return TimeEN;
			}
		}

		/// <summary>
		/// 分割 到站時間, 僅取得 分鐘 (已 String Format 至 2 Characters).
		/// <para>
		/// 倘若 取不到, 則顯示 00.
		/// </para>
		/// </summary>
		[JsonIgnore]
		public string TimeSplited {
			get
			{
				// Null Time becomes "" here, so the length checks below never see null.
				string ret = (string.Empty + Time).Trim();

				if (ret.Length <= 0) {
					return "00";
				}
				else if (ret.Length == 1) {
					// A single character is padded without a numeric check, so "x" gives "0x".
					return "0" + ret;
				}

				// Takes the first two characters, so "12 min" gives "12" and "5 min" gives "5",
				// which the next check pads to "05".
				string trimmed = ret.Substring(0, 2);
				trimmed = trimmed.Trim();

				if (trimmed.Length <= 0) {
					return "00";
				}
				else if (trimmed.Length == 1) {
					return "0" + trimmed;
				}
				else if (!StrUtils.IsNumeric(trimmed)) {
					return "00";
				}
				else {
					return trimmed;
				}
			}
		}

		/// <summary>
		/// 2020-09-07, 檢查 字串
		///  (D) 出發 or (A) 到達 所代表的 旗標值.
		/// </summary>
		[JsonIgnore]
		public ArrivalDepartureFlags ArrivalDepartureFlag {
			get
			{
				if (string.IsNullOrWhiteSpace(ArrivalDeparture)) {
					return ArrivalDepartureFlags.Unknown;
				}

				// Compares with the enum names, so renaming A or D would change what the feed text
				// matches.
				string ret = ArrivalDeparture.Trim().ToUpper();
				if (ret == ArrivalDepartureFlags.A.ToString()) {
					return ArrivalDepartureFlags.A;
				}
				else if (ret == ArrivalDepartureFlags.D.ToString()) {
					return ArrivalDepartureFlags.D;
				}

				return ArrivalDepartureFlags.Unknown;
			}
		}

		/// <summary>
		/// 2020-09-08, 檢查 字串
		///  (D) 出發 or (A) 到達 所代表的 UI Culture 如 出發 or 到達.
		/// </summary>
		public string ArrivalDepartureCulture(RTRes res)
		{
			// Unknown gives an empty string rather than a resource lookup.
			switch (this.ArrivalDepartureFlag) {
				case ArrivalDepartureFlags.A:
					return res.Get(ResKey.FlagArrive);

				case ArrivalDepartureFlags.D:
					return res.Get(ResKey.FlagDepart);
			}

			//////////////////////////////////////////

			return string.Empty;
		}
		#endregion

		/// <summary>
		/// 2020-09-07, 檢查 字串
		///  (D) 出發 or (A) 到達 的 回傳值.
		/// </summary>
		public enum ArrivalDepartureFlags
		{
			/// <summary>
			/// 2020-09-07, 檢查 字串
			///  (D) 出發 or (A) 到達 的 回傳值.
			/// </summary>
			Unknown,
			/// <summary>
			///  到達.
			/// </summary>
			A,
			/// <summary>
			///  出發.
			/// </summary>
			D
		}
		#endregion
		#region 建構式

		/// <summary>
		/// 輕鐵 - 行車路線.
		/// </summary>
		public Route()
		{
		}


		/// <summary>
		/// 輕鐵 - 行車路線.
		/// </summary>
		public Route(Route other)
			: this()
		{
			TrainLength = other.TrainLength;
			ArrivalDeparture = other.ArrivalDeparture;
			DestEN = other.DestEN;
			DestCHT = other.DestCHT;
			TimeEN = other.TimeEN;
			TimeCHT = other.TimeCHT;
			RouteNo = other.RouteNo;
			// Copies only the stored fields; Dest, Time and TimeSplited are worked out again from
			// the current UI culture.
			Stop = other.Stop;

			IsTitleVisable = other.IsTitleVisable;
		}
		#endregion
	}
}
