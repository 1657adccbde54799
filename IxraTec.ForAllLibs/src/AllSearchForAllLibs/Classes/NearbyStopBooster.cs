/*
 * Wraps a NearbyStopMapParam to read its stop's station and data items, and builds a text key from
 * the station and its source type. NearbyStopBoosterUtils builds the same key for any stop but
 * does not store it.
 */
using GuiView.Libs.Models;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils;

#nullable enable

namespace IxraTec.ForAllLibs.AllSearchForAllLibs.Classes
{
	public class NearbyStopBooster
	{
		public string? StringParam { get; set; }
		private NearbyStopMapParam? MapParam_ { get; set; }
		public NearbyStopMapParam? MapParam
		{
			get { return MapParam_; }
			set { MapParam_ = value; }
		}
		/// <summary>
		/// Stop, Datas, CreateLatLon, DupDatas and IsLatLonOK all go through MapParam with no null
		/// checks, so MapParam must be set first, and the coordinate members also need
		/// Stop.Station.
		/// </summary>
		public NearbyStopSource? Stop => MapParam.Stop;
		public List<SearchAllDataItem>? Datas
		{
			get => MapParam.Datas;
			set { MapParam.Datas = value; }
		}
		public string SetStringParam()
		{
			if (MapParam == null)
			{
				return string.Empty;
			}
			if (MapParam.Stop == null)
			{
				return string.Empty;
			}
			// The key is the station's text followed by the source type name; when MapParam or
			// Stop is null, StringParam keeps its old value.
			StringParam = string.Empty + MapParam.Stop.Station?.ToString() + MapParam.Stop.SourceType.ToString();
			return StringParam;
		}
		public LatLon CreateLatLon()
		{
			var latLon = new LatLon();
			latLon.Latitude = MapParam.Stop.Station.Latitude;
			latLon.Longitude = MapParam.Stop.Station.Longitude;
			return latLon;
		}
		public void DupDatas()
		{
			this.MapParam.Datas = SSearchHelper.Ins.Dup(this.MapParam.Datas);
		}
		public bool IsLatLonOK()
		{
			return SSearchHelper.Ins.IsLatLonOK(MapParam.Stop.Station.Latitude, MapParam.Stop.Station.Longitude);
		}
	}
	public class NearbyStopBoosterUtils
	{
		public static string ToStopSourceTypeString(NearbyStopSource stop)
		{
			if (stop == null)
			{
				return string.Empty;
			}
			if (stop.Station == null)
			{
				return string.Empty;
			}
			return string.Empty + stop.Station?.ToString() + stop.SourceType.ToString();
		}
	}
}
