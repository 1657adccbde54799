/*
 * Light rail JSON result. system_time and platform_list are read into properties whose setters
 * raise OnPropertyChanged, so bound views update whenever either value is replaced.
 */
using Newtonsoft.Json;
using EvroLio.Utils.Classes;
using System.Collections.Generic;

namespace STraffic.STrafficLibs.MtrLibs.LRT
{
	/// <summary>
	/// 輕鐵的Json結果物件.
	/// </summary>
	[JsonObject]
	public class JsonResult
		: JsonResultBase
	{
		#region Props

		/// <summary>
		/// 系統時間.
		/// </summary>
		private string system_time;
		/// <summary>
		/// 系統時間.
		/// </summary>
		[JsonProperty("system_time")]
		public string SysTime {
			get { return system_time; }
			set { system_time = value; OnPropertyChanged("SysTime"); }
		}

		/// <summary>
		/// 行車路線.
		/// </summary>
		private List<RouteData> platform_list = new List<RouteData>();
		/// <summary>
		/// 行車路線.
		/// </summary>
		[JsonProperty("platform_list")]
		public List<RouteData> PlatformList {
			get { return platform_list; }
			// Only assigning a new list notifies. Adding to or removing from the current list
			// raises no event here.
			set { platform_list = value; OnPropertyChanged("PlatformList"); }
		}
		#endregion
	}
}
