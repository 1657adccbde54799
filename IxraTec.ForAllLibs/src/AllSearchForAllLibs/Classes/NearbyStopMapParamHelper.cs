/*
 * Groups search result items by exact station position. DupLatLon collects the distinct valid
 * coordinates, SplitToSameLocations puts the items under each of those points, and Find pulls out
 * the items at one point. An item is matched only when its Tag is a SearchAllResultStations whose
 * StationResult passes SSearchHelper.Ins.IsLatLonOK, and coordinates are compared by exact
 * equality.
 */
using GuiView.Libs.Models;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils;

#nullable enable

namespace IxraTec.ForAllLibs.AllSearchForAllLibs.Classes
{
	public class NearbyStopMapParamHelper
	{
		#region Ori.
		private static List<LatLon> DupLatLon(List<LatLon> list)
		{
			// GroupBy keeps first-seen order and First keeps the earliest entry, so when two items
			// share a point, the first item's Description (its Company) survives.
			var dups = list
				.GroupBy(m => new { m.Latitude, m.Longitude })
				.Select(group => group.First())
				.ToList();
			return dups;
		}
		#endregion
		#region process.
		public List<LatLon>? DupLatLon(List<SearchAllDataItem>? Datas)
		{
			if (CollectionHelper.IsNullOrEmpty(Datas))
			{
				return null;
			}
			// Returns null both for empty input and when no item has a usable position; it never
			// returns an empty list.
			List<LatLon>? latLons = null;
			var ll = new List<LatLon>();
			for (var i = 0; i < Datas.Count; i++)
			{
				var tag = Datas[i].Tag as SearchAllResultStations;
				if (tag == null)
				{
					continue;
				}
				var s = tag.StationResult;
				if (s == null)
				{
					continue;
				}
				if (!SSearchHelper.Ins.IsLatLonOK(s.Latitude, s.Longitude))
				{
					continue;
				}
				ll.Add(new LatLon() { Latitude = s.Latitude, Longitude = s.Longitude, Description=Datas[i].Company });
			}
			if (!CollectionHelper.IsNullOrEmpty(ll))
			{
				latLons = DupLatLon(ll);
			}
			return latLons;
		}
		public List<List<SearchAllDataItem>>? SplitToSameLocations(List<SearchAllDataItem>? Datas, List<LatLon>? latlons)
		{
			var listList = new List<List<SearchAllDataItem>>();
			if (CollectionHelper.IsNullOrEmpty(latlons))
			{
				return listList;
			}
			if (CollectionHelper.IsNullOrEmpty(Datas))
			{
				return listList;
			}
			for (var i = 0; i < latlons.Count; i++)
			{
				var list = new List<SearchAllDataItem>();
				for (var j = 0; j < Datas.Count; j++)
				{
					var tag = Datas[j].Tag as SearchAllResultStations;
					if (tag == null)
					{
						continue;
					}
					var s = tag.StationResult;
					if (s == null)
					{
						continue;
					}
					if (!SSearchHelper.Ins.IsLatLonOK(s.Latitude, s.Longitude))
					{
						continue;
					}
					if (s.Latitude != latlons[i].Latitude || s.Longitude != latlons[i].Longitude)
					{
						continue;
					}
					list.Add(Datas[j]);
				}
				// Points with no matching item are dropped, so the result's index does not line up
				// with latlons; passing in the output of DupLatLon keeps each item in one bucket.
				if (list.Count > 0)
				{
					listList.Add(list);
				}
			}
			return listList;
		}
		public List<SearchAllDataItem>? Find(List<List<SearchAllDataItem>>? spliteds, LatLon latLon)
		{
			if (latLon == null)
			{
				return null;
			}
			if (CollectionHelper.IsNullOrEmpty(spliteds))
			{
				return null;
			}
			if (!SSearchHelper.Ins.IsLatLonOK(latLon.Latitude, latLon.Longitude))
			{
				return null;
			}
			// Invalid arguments give null, while a valid point with no matches gives an empty
			// list; every bucket is scanned, not just the first whose point equals latLon.
			var datas = new List<SearchAllDataItem>();
			for (var i = 0; i < spliteds.Count; i++)
			{
				if (CollectionHelper.IsNullOrEmpty(spliteds[i]))
				{
					continue;
				}
				for (var j = 0; j < spliteds[i].Count; j++)
				{
					var tag = spliteds[i][j].Tag as SearchAllResultStations;
					if (tag == null)
					{
						continue;
					}
					var s = tag.StationResult;
					if (s == null)
					{
						continue;
					}
					if (!SSearchHelper.Ins.IsLatLonOK(s.Latitude, s.Longitude))
					{
						continue;
					}
					if (s.Latitude != latLon.Latitude || s.Longitude != latLon.Longitude)
					{
						continue;
					}
					datas.Add(spliteds[i][j]);
				}
			}
			return datas;
		}
		#endregion
	}
}
