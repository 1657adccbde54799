/*
 * Holds one stop's green minibus ETA entry read from JSON. It is its own IEqualityComparer,
 * matching entries on Enabled, StopId and EtaList, and hashes the same three fields.
 */
using Newtonsoft.Json;
using EvroLio.Utils.Classes;
using System.Collections.Generic;

namespace STraffic.STrafficLibs.GmbLibs
{
	/// <summary>
	/// 綠色小巴 - 班次到站時間列表.
	/// </summary>
	[JsonObject]
	public class EtaDataDefine
		: NotifyPropertyChangedBase
		, IEqualityComparer<EtaDataDefine>
	{
		#region Props

		/// <summary>
		/// 站牌是否啟動.
		/// </summary>
		[JsonProperty("enabled")]
		public bool Enabled { get; set; }

		/// <summary>
		/// 站牌 ID.
		/// </summary>
		[JsonProperty("stop_id")]
		public int StopId { get; set; }
		#endregion
		#region eta < EtaDefine >

		/// <summary>
		/// 2020-10-21 eta < EtaDefine > : 班次到站時間.
		/// </summary>
		[JsonProperty("eta")]
		public List<EtaDefine> EtaList { get; set; } = new List<EtaDefine>();
		#endregion

		#region IEqualityComparer

		/// <summary>
		/// 2021-03-29 以自定義邏輯來判斷 IEqualityComparer 兩個物件.
		/// </summary>
		public bool Equals(EtaDataDefine x, EtaDataDefine y)
		{
			if ((y == null) && (x == null)) {
				return true;
			}

			if (x == null || y == null) {
				return false;
			}

			if (x.Enabled != y.Enabled) {
				return false;
			}

			if (x.StopId != y.StopId) {
				return false;
			}

			// != on List<T> compares references, so two entries match only when they share the
			// same list instance.
			if (x.EtaList != y.EtaList) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// 2021-03-29 以自定義邏輯來進行 計算所給予 物件 的 HashCode.
		/// </summary>
		public int GetHashCode(EtaDataDefine obj)
		{
			// Every null gets 0, which fits Equals treating two nulls as equal.
			if(obj is null) {
				return 0;
			}

			int hRet =
				17 + obj.Enabled.GetHashCode() + NotifyPropertyChangedBase.GetHash(obj.EtaList)
				;

			// * binds before ^, so this is (hRet*23) ^ StopId hash. For Enabled true (hash 1):
			// hRet = 18 + list hash.
			return hRet * 23 ^ obj.StopId.GetHashCode();
		}

		#endregion
	}
}
