using Newtonsoft.Json;
using EvroLio.Utils.Classes;
using System.Collections.Generic;

namespace STraffic.STrafficLibs.MtrLibs.LRT
{
	/// <summary>
	/// 輕鐵 - 行車路線.
	/// </summary>
	[JsonObject]
	public class RouteData
		: NotifyPropertyChangedBase
	{
		#region Props

		/// <summary>
		///  月台 ID.
		/// </summary>
		private int platform_id = 0;
		/// <summary>
		///  月台 ID.
		/// </summary>
		[JsonProperty("platform_id")]
		public int PlatformID {
			get { return platform_id; }
			set { platform_id = value; OnPropertyChanged("PlatformID"); }
		}

		/// <summary>
		///  following service. 
		/// </summary>
		private int end_service_status = 0;
		/// <summary>
		///  following service. 
		/// </summary>
		[JsonProperty("end_service_status")]
		public int EndServiceStatus {
			get { return end_service_status; }
			set { end_service_status = value; OnPropertyChanged("EndServiceStatus"); }
		}

		/// <summary>
		///  返回 bool 表示 EndServiceStatus 是 否 大於或等於 1.
		/// </summary>
		[JsonIgnore]
		public bool IsEndServiceStatus {
			// Any value of 1 or more counts as ended; 0 and negatives do not.
			get {
				if(EndServiceStatus >= 1) {
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// 行車路線.
		/// </summary>
		private List<Route> routes = new List<Route>();
		/// <summary>
		/// 行車路線.
		/// </summary>
		[JsonProperty("route_list")]
		public List<Route> Routes {
			// A null route_list in the feed replaces the default empty list with null.
			get { return routes; }
			set { routes = value; OnPropertyChanged("Routes"); }
		}
		#endregion
	}
}
