using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.MtrLibs.MTR;
using Newtonsoft.Json;
using EvroLio.Utils;
using EvroLio.Utils.Classes;
using SRuntime;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using System.Collections.Generic;
using TrafficDataLibs;

namespace STraffic.STrafficLibs.MtrLibs.MTR
{
	/// <summary>
	/// 港鐵 - UI界面使用 的 到站時間 項目.
	/// <para>
	/// 2020-11-26 由USER 新增 UI所需要的方法及參數.
	/// </para>
	/// </summary>
	public class UIText : UpDown
		, IEqualityComparer<UIText>
	{
		/// <summary>
		/// 港鐵 - UI界面使用 的 到站時間 項目.
		/// <para>
		/// 2020-11-26 由USER 新增 UI所需要的方法及參數.
		/// </para>
		/// </summary>
		public UIText()
			: base()
		{
		}



		/// <summary>
		/// 港鐵 - UI界面使用 的 到站時間 項目.
		/// <para>
		/// 2020-11-26 由USER 新增 UI所需要的方法及參數.
		/// </para>
		/// </summary>
		public UIText(UIText other)
			: this()
		{
			// Copies every field Equals and GetHashCode compare, so a copy compares equal to its
			// source; IsDelay, IsUp and OrigStation are not copied.
			UpOrDown = other.UpOrDown;

			Ttnt = other.Ttnt;
			Valid = other.Valid;
			Plat = other.Plat;
			Time = other.Time;
			Source = other.Source;
			Dest = other.Dest;
			Seq = other.Seq;

			IsTitleVisable = other.IsTitleVisable;
			OrigStationUp = other.OrigStationUp;
			DestStationUp = other.DestStationUp;

			OrigStationDown = other.OrigStationDown;
			DestStationDown = other.DestStationDown;
		}

		/// <summary>
		/// 港鐵 - UI界面使用 的 到站時間 項目.
		/// <para>
		/// 2020-11-26 由USER 新增 UI所需要的方法及參數.
		/// </para>
		/// </summary>
		public UIText(UpDown other)
			: base(other)
		{
		}
		#region Props

		/// <summary>
		/// 屬於上行 還是下行 的文字.
		/// </summary>
		private string upOrDown;
		/// <summary>
		/// 屬於上行 還是下行 的文字.
		/// </summary>
		public string UpOrDown
		{
			get { return upOrDown; }
			set { upOrDown = value; OnPropertyChanged("UpOrDown"); }
		}

		/// <summary>
		/// 原站 (JSON 只得 ttnt 及 valid 兩個.
		/// </summary>
		private string origStation;
		/// <summary>
		/// 原站 (JSON 只得 ttnt 及 valid 兩個.
		/// </summary>
		public string OrigStation
		{
			get { return origStation; }
			set { origStation = value; OnPropertyChanged("OrigStation"); }
		}

		//////////////////////////////////////////////////////

		/// <summary>
		/// 是否 上行.
		/// </summary>
		private bool isUp;
		/// <summary>
		/// 是否 上行.
		/// </summary>
		public bool IsUp
		{
			get { return isUp; }
			set { isUp = value; OnPropertyChanged("IsUp"); }
		}

		/// <summary>
		/// 是否 TITLE 可見.
		/// </summary>
		private bool isTitleVisable = true;
		/// <summary>
		/// 是否 TITLE 可見.
		/// </summary>
		public bool IsTitleVisable
		{
			get { return isTitleVisable; }
			set { isTitleVisable = value; OnPropertyChanged("IsTitleVisable"); }
		}

		//////////////////////////////////////////////////////

		/// <summary>
		/// 原站 (上行) (JSON 只得 ttnt 及 valid 兩個.
		/// </summary>
		private string origStationUp = string.Empty;
		/// <summary>
		/// 原站 (上行) (JSON 只得 ttnt 及 valid 兩個.
		/// </summary>
		public string OrigStationUp
		{
			get { return origStationUp; }
			set { origStationUp = value; OnPropertyChanged("OrigStationUp"); }
		}

		/// <summary>
		/// 終點站 (上行).
		/// </summary>
		private string destStationUp = string.Empty;
		/// <summary>
		/// 終點站 (上行).
		/// </summary>
		public string DestStationUp
		{
			get { return destStationUp; }
			set { destStationUp = value; OnPropertyChanged("DestStationUp"); }
		}

		/// <summary>
		/// 原站 (下行) (JSON 只得 ttnt 及 valid 兩個.
		/// </summary>
		private string origStationDown = string.Empty;
		/// <summary>
		/// 原站 (下行) (JSON 只得 ttnt 及 valid 兩個.
		/// </summary>
		public string OrigStationDown
		{
			get { return origStationDown; }
			set { origStationDown = value; OnPropertyChanged("OrigStationDown"); }
		}

		/// <summary>
		/// 終點站 (下行).
		/// </summary>
		private string destStationDown = string.Empty;
		/// <summary>
		/// 終點站 (下行).
		/// </summary>
		public string DestStationDown
		{
			get { return destStationDown; }
			set { destStationDown = value; OnPropertyChanged("DestStationDown"); }
		}

		//////////////////////////////////////////////////////

		/// <summary>
		/// 是否 延誤 (Y: 延誤, N: 未見延誤, M: 行車安排有變).
		/// </summary>
		private string isDelay;
		/// <summary>
		/// 是否 延誤 (Y: 延誤, N: 未見延誤, M: 行車安排有變).
		/// </summary>
		public string IsDelay
		{
			get { return isDelay; }
			set { isDelay = value; OnPropertyChanged("IsDelay"); }
		}

		/// <summary>
		/// 港鐵是否延誤.
		/// </summary>
		public bool IsDelayMTR
		{
			get {
				// An empty or missing delay flag counts as delayed, so only a non-blank value
				// other than "Y" reads as no delay.
				if(string.IsNullOrWhiteSpace(IsDelay)) {
					return true;
				}

				// Case and surrounding spaces are ignored, so " y " is treated as delayed; "N" and
				// "M" both give false.
				if((IsDelay.Trim().ToUpper() == "Y")) {
					return true;
				}

				return false;
			}
		}
		#endregion
		#region Migration

		/// <summary>
		/// 2020-11-22 轉換顯示.
		/// </summary>
		public void DelayToYesOrNo(JsonResult jsonResult, RTRes Res)
		{
			// A null result leaves IsDelay unchanged, so the previous text stays on screen.
			if(jsonResult == null) {
				return;
			}

			// Replaces the feed flag with localised text, so IsDelayMTR on this item no longer
			// reads the raw Y/N/M value afterwards.
			if(jsonResult.IsDelayMTR) {
				// 這列車會延誤至預定到站時間,請留意最新服務安排.
				IsDelay = Res.Get(ResFlags.WarningDelay);
			}
			else {
				// 這列車不會延誤。
				IsDelay = Res.Get(ResFlags.PreWarningNoDelay);
			}
		}

		/// <summary>
		/// 2020-11-22 轉換顯示.
		/// </summary>
		public void SetUpOrDown(object sta
			, UpDownFlag flag
			, RTRes Res)
		{
			// The checks are independent ifs; a type matching none of them leaves UpOrDown
			// unchanged.
			if(sta is AirportExpressSta) {
				UpOrDown = Res.Get(MtrReader.To_AirportExpressSta(flag));
			}

			if(sta is TungChungSta) {
				UpOrDown = Res.Get(MtrReader.To_TungChungSta(flag));
			}

			if(sta is WestRailSta) {
				UpOrDown = Res.Get(MtrReader.To_WestRailSta(flag));
			}

			if(sta is TseungKwanOSta) {
				UpOrDown = Res.Get(MtrReader.To_TseungKwanOSta(flag));
			}

			if(sta is TuenMaLineSta) {
				UpOrDown = Res.Get(MtrReader.To_TuenMaLineSta(flag));
			}

			if(sta is EastRailSta) {
				UpOrDown = Res.Get(MtrReader.To_EastRailSta(flag));
			}

		}

		/// <summary>
		/// 將 目的地車站代碼 轉換為 UI Culture 的 車站名稱.
		/// </summary>
		public void DestToUICulture(LineFlags MTRLine
			, string otherDest
			, RTRes Res)
		{
			// Prefixing with string.Empty turns a null code into "" before Trim, so a null never
			// throws here.
			object sta = MtrStatic.Compare(MTRLine, (string.Empty + otherDest).Trim());
			RTResBase resBase = Res;

			// If the code matches no known line type, Dest keeps the raw station code from the
			// feed.
			if(sta is AirportExpressStaSimple airportExpress) {
				Dest = resBase.Get(MtrReader.SimpleToSta(airportExpress).ToString());
			}

			if(sta is TungChungStaSimple tungChung) {
				Dest = resBase.Get(MtrReader.SimpleToSta(tungChung).ToString());
			}

			if(sta is WestRailStaSimple westRail) {
				Dest = resBase.Get(MtrReader.SimpleToSta(westRail).ToString());
			}

			if(sta is TseungKwanOStaSimple tseungKwanO) {
				Dest = resBase.Get(MtrReader.SimpleToSta(tseungKwanO).ToString());
			}

			if(sta is TuenMaLineStaSimple tuenMaLine) {
				Dest = resBase.Get(MtrReader.SimpleToSta(tuenMaLine).ToString());
			}

			if(sta is EastRailStaSimple eastRail) {
				Dest = resBase.Get(MtrReader.SimpleToSta(eastRail).ToString());
			}
		}

		#endregion
		#region Split

		/// <summary>
		/// 2020-11-26, 分割時間的 常量值.
		/// </summary>
		private char SplitTimeChar { get; } = ' ';

		/// <summary>
		/// 2020-11-26, 分割 時間 (例如 2020-14-26 19:67:61 -> 19:67:61) 並 傳回.
		/// </summary>
		public string SplitTime(string dateTime)
		{
			// Null input gives "" rather than null.
			string ret = (string.Empty + dateTime).Trim();
			if(string.IsNullOrWhiteSpace(ret)) {
				return ret;
			}

			string[] dateTimes = ret.Split(SplitTimeChar);
			if(CollectionHelper.IsNullOrEmpty(dateTimes)) {
				return ret;
			}

			// Text without a space, such as a bare "19:05", is returned whole, so calling this
			// twice does no harm.
			if(dateTimes.Length <= 1) {
				return ret;
			}

			// Only the second space-separated part is kept; anything after a further space is
			// dropped.
			return (string.Empty + dateTimes[1]).Trim();
		}

		/// <summary>
		/// 2020-11-26, 分割 時間 (例如 2020-14-26 19:67:61 -> 19:67:61) 並 設定.
		/// </summary>
		public void SplitTime(bool isSplitTime)
		{
			// Overwrites Time in place, and the item then compares unequal to an unsplit copy.
			if (isSplitTime) {
				Time = SplitTime(Time);
			}
		}
		#endregion
		#region 2021-03-08 對兩個到站時間進行判斷

		/// <summary>
		/// 2021-03-08 以自定義邏輯來判斷 IEqualityComparer 兩個物件.
		/// </summary>
		public bool Equals(UIText x, UIText y)
		{
			// Only the two arguments are compared; the instance the method is called on plays no
			// part.
			if ((y == null) && (x == null)) {
				return true;
			}

			if (x == null || y == null) {
				return false;
			}

			if (x.UpOrDown != y.UpOrDown) {
				return false;
			}

			// Strings are compared by value and with case, so "Y" and "y" differ.
			if (x.Ttnt != y.Ttnt) {
				return false;
			}

			if (x.Valid != y.Valid) {
				return false;
			}

			if (x.Plat != y.Plat) {
				return false;
			}

			if (x.Time != y.Time) {
				return false;
			}

			if (x.Source != y.Source) {
				return false;
			}

			if (x.Dest != y.Dest) {
				return false;
			}

			if (x.Seq != y.Seq) {
				return false;
			}

			// Title visibility counts toward equality, so the same train shown with and without a
			// title is two items.
			if (x.IsTitleVisable != y.IsTitleVisable) {
				return false;
			}

			if (x.OrigStationUp != y.OrigStationUp) {
				return false;
			}

			if (x.DestStationUp != y.DestStationUp) {
				return false;
			}

			if (x.OrigStationDown != y.OrigStationDown) {
				return false;
			}

			if (x.DestStationDown != y.DestStationDown) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// 2021-03-08 以自定義邏輯來進行 計算所給予 物件 的 HashCode.
		/// </summary>
		public int GetHashCode(UIText obj)
		{
			if (obj is null) {
				return 0;
			}

			// Must hash the same members that Equals compares, or items that are equal could land
			// in different buckets.
			return NotifyPropertyChangedBase.GetHash(
				obj.UpOrDown
				, obj.Ttnt
				, obj.Valid
				, obj.Plat
				, obj.Time
				, obj.Source
				, obj.Dest
				, obj.Seq
				, obj.isTitleVisable
				, obj.OrigStationUp
				, obj.DestStationUp
				, obj.OrigStationDown
				, obj.DestStationDown)
				;
		}

		#endregion
	}
}
