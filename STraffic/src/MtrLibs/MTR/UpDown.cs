using Newtonsoft.Json;
using EvroLio.Utils.Classes;

namespace STraffic.STrafficLibs.MtrLibs.MTR
{
	/// <summary>
	/// 港鐵 - UI界面使用的Bingding 類別 到站時間 項目.
	/// </summary>
	[JsonObject]
	public class UpDown
		: NotifyPropertyChangedBase
	{
		#region Props

		/// <summary>
		/// 距離終點站還有的時間編碼 (4 - 60).
		/// </summary>
		private string ttnt;
		/// <summary>
		/// 距離終點站還有的時間編碼 (4 - 60).
		/// </summary>
		[JsonProperty("ttnt")]
		public string Ttnt
		{
			// Kept as a string from the feed; the 4 - 60 range is not checked here.
			get { return ttnt; }
			set { ttnt = value; OnPropertyChanged("Ttnt"); }
		}

		/// <summary>
		///  Y: 表示該班車的預測時間有效.
		///  N: 表示該班車的預測時間無效.
		/// </summary>
		private string valid;
		/// <summary>
		///  Y: 表示該班車的預測時間有效.
		///  N: 表示該班車的預測時間無效.
		/// </summary>
		[JsonProperty("valid")]
		public string Valid
		{
			get { return valid; }
			set { valid = value; OnPropertyChanged("Valid"); }
		}

		/// <summary>
		///  月台號碼.
		/// </summary>
		private string plat;
		/// <summary>
		///  月台號碼.
		/// </summary>
		[JsonProperty("plat")]
		public string Plat
		{
			get { return plat; }
			set { plat = value; OnPropertyChanged("Plat"); }
		}

		/// <summary>
		/// 該班車的預測到站時間, 格式為YYYY-MM-DD HH:MM:SS.
		/// </summary>
		private string time;
		/// <summary>
		/// 該班車的預測到站時間, 格式為YYYY-MM-DD HH:MM:SS.
		/// </summary>
		[JsonProperty("time")]
		public string Time
		{
			// Holds the full date and time until UIText.SplitTime cuts it down to the time part.
			get { return time; }
			set { time = value; OnPropertyChanged("Time"); }
		}

		/// <summary>
		/// 行車路線的源頭車站代碼.
		/// 其他資訊可以參考Static Data Download¶.
		/// </summary>
		private string source;
		/// <summary>
		/// 行車路線的源頭車站代碼.
		/// 其他資訊可以參考Static Data Download¶.
		/// </summary>
		[JsonProperty("source")]
		public string Source
		{
			get { return source; }
			set { source = value; OnPropertyChanged("Source"); }
		}

		/// <summary>
		/// 目的地車站代碼.
		/// 其他資訊可以參考Static Data Download¶.
		/// </summary>
		private string dest;
		/// <summary>
		/// 目的地車站代碼.
		/// 其他資訊可以參考Static Data Download¶.
		/// </summary>
		[JsonProperty("dest")]
		public string Dest
		{
			get { return dest; }
			set { dest = value; OnPropertyChanged("Dest"); }
		}

		/// <summary>
		/// 該班次是屬於該車站月台上的第
		///  幾班 自動列車.
		/// </summary>
		private string seq;
		/// <summary>
		/// 該班次是屬於該車站月台上的第
		///  幾班 自動列車.
		/// </summary>
		[JsonProperty("seq")]
		public string Seq
		{
			get { return seq; }
			set { seq = value; OnPropertyChanged("Seq"); }
		}
		#endregion
		#region Constructors

		/// <summary>
		/// 港鐵 - UI界面使用的Bingding 類別 到站時間 項目.
		/// </summary>
		public UpDown()
		{ 
		}

		/// <summary>
		/// 港鐵 - UI界面使用的Bingding 類別 到站時間 項目.
		/// </summary>
		public UpDown(UpDown other) : this()
		{
			// 距離終點站還有的時間編碼 (4 - 60).
			Ttnt = other.Ttnt; 
			// Y: 表示該班車的預測時間有效; N: 表示該班車的預測時間無效.
			Valid = other.Valid; 
			//  月台號碼.
			Plat = other.Plat; 
			// 該班車的預測到站時間, 格式為YYYY-MM-DD HH:MM:SS.
			Time = other.Time; 
			// 行車路線的源頭車站代碼. 其他資訊可以參考Static Data Download¶.
			Source = other.Source; 
			// 目的地車站代碼; 其他資訊可以參考Static Data Download¶.
			Dest = other.Dest; 
			// 該班次是屬於該車站月台上的第 幾班 自動列車.
			Seq = other.Seq;
		}
		#endregion
	}
}
