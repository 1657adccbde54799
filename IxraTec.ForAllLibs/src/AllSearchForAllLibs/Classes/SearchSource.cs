/*
 * Holds the route and stop data loaded for each transport operator for searching, and loads each
 * kind on demand. SourceList reads bus routes, route stops and stops through
 * SSearchAllStatic.ReadFileOffline and removes duplicate rows, then fetches the outbound and
 * inbound route lists. SourceListNLB builds Station entries from the NLB stop list and caches
 * them, and SourceListMTR reads the MTR lines and then their coordinates from an embedded file.
 * Each loader keeps its results in the object's own properties, so later calls see data loaded
 * earlier.
 */
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils;
using SRuntime.Runtimes;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.BusLibs;
using STraffic.STrafficLibs.MtrLibs;
using STraffic.STrafficLibs.MtrLibs.MTR;
using TrafficDataLibs.BusLibs;
using TrafficDataLibs.BusLibs.NLB;

namespace IxraTec.ForAllLibs.AllSearchForAllLibs.Classes
{
	public class SearchSource
	{
		public SourceList SourceCTB { get; set; } = new SourceList();
		/// <summary>
		/// Marked obsolete as an error, so any code that reads or sets SourceNWFB fails to compile.
		/// </summary>
		[Obsolete("NWFB 不再使用", true)]
		public SourceList SourceNWFB { get; set; } = new SourceList();
		public SourceList SourceKMB { get; set; } = new SourceList();
		public SourceList SourceLWB { get; set; } = new SourceList();
		public SourceListNLB SourceNLB { get; set; } = new SourceListNLB();
		public SourceListMTR SourceMTR { get; set; } = new SourceListMTR();
	}
	public class SourceListBase
	{
	}
	public class SourceList : SourceListBase
	{
		public List<RouteData>? Routes { get; private set; } = new List<RouteData>();
		public List<RouteStopData>? RouteStops { get; private set; } = new List<RouteStopData>();
		public List<StopDataAdvance>? Stops { get; private set; } = new List<StopDataAdvance>();
		public List<RouteData>? RouteDatas1 { get; private set; } = new List<RouteData>();
		public List<RouteData>? RouteDatas2 { get; private set; } = new List<RouteData>();
		private bool IsEmptyRouteStops()
		{
			return CollectionHelper.IsNullOrEmpty(RouteStops);
		}
		private bool IsEmptyStops()
		{
			return CollectionHelper.IsNullOrEmpty(Stops);
		}
		public bool IsEmpty()
		{
			// True when either RouteStops or Stops is null or empty; Routes is not checked.
			var rtn = IsEmptyRouteStops();
			if (rtn)
			{
				return rtn;
			}
			rtn = IsEmptyStops();
			return rtn;
		}
		public async Task<bool> Read(SearchDataTypeFlags searchType, company_id cid, bool IsSkip, BusDatasReaderV5 Reader, bool UseOfflineFileData, bool ConfigAwait)
		{
			Task? tFile;
			// Every case makes the same ReadFileOffline call with the same arguments, so
			// searchType does not change what is read.
			switch (searchType)
			{
				case SearchDataTypeFlags.OnlyOnlineFileData:
					tFile = SSearchAllStatic.ReadFileOffline(cid, false, false, false, Routes, RouteStops, Stops, Reader, ConfigAwait);
					break;
				case SearchDataTypeFlags.Both:
				case SearchDataTypeFlags.OnlyOfflineFileData:
					tFile = SSearchAllStatic.ReadFileOffline(cid, false, false, false, Routes, RouteStops, Stops, Reader, ConfigAwait);
					break;
				default:
					tFile = SSearchAllStatic.ReadFileOffline(cid, false, false, false, Routes, RouteStops, Stops, Reader, ConfigAwait);
					break;
			}
			if (tFile == null)
			{
				return false;
			}
			// Awaiting WhenAny on the single task waits for it to finish without rethrowing its
			// exception, so a failed read is judged only by the list checks below.
			await Task.WhenAny(tFile).ConfigureAwait(ConfigAwait);
			if (tFile == null)
			{
				return false;
			}
			if (!IsSkip)
			{
				// Rows merge only when every listed field, including the timestamp and Index, is
				// equal; the first row of each group is kept, in order of first appearance.
				if (!CollectionHelper.IsNullOrEmpty(Stops))
				{
					// 2025-05-02T02:16:42+08:00: 去重.
					Stops = Stops
						.GroupBy(x => new { x.stop, x.lat, x.longs, x.name_tc, x.name_en, x.name_sc, x.data_timestamp, x.Index })
						.Select(y => y)
						.Select(x => x.First())
						.ToList();
				}
				if (!CollectionHelper.IsNullOrEmpty(RouteStops))
				{
					// 2025-05-02T02:17:16+08:00: 去重.
					RouteStops = RouteStops
						.GroupBy(x => new { x.co, x.route, x.dir, x.seq, x.stop, x.data_timestamp, x.bound, x.service_type })
						.Select(y => y)
						.Select(x => x.First())
						.ToList();
				}
			}
			// Success needs both Stops and RouteStops to hold data after the optional duplicate
			// removal.
			if (CollectionHelper.IsNullOrEmpty(Stops))
			{
				return false;
			}
			if (CollectionHelper.IsNullOrEmpty(RouteStops))
			{
				return false;
			}
			return true;
		}
		public async Task<bool> ReadRouteList(BusDatasReaderV5 Reader, company_id cid, bool ConfigAwait)
		{
			bool exceptRoutesKmbLwb = false;
			List<RouteData>? list;
			// Each direction is fetched only while its list is null or empty, so repeat calls
			// reuse earlier results, and a null from ParseRoutes leads to a retry on the next
			// call; the method returns true either way.
			if (CollectionHelper.IsNullOrEmpty(RouteDatas1))
			{
				list = await Reader.ParseRoutes(cid, direction.outbound, Routes, exceptRoutesKmbLwb, ConfigAwait).ConfigureAwait(ConfigAwait);
				RouteDatas1 = list;
			}
			if (CollectionHelper.IsNullOrEmpty(RouteDatas2))
			{
				list = await Reader.ParseRoutes(cid, direction.inbound, Routes, exceptRoutesKmbLwb, ConfigAwait).ConfigureAwait(ConfigAwait);
				RouteDatas2 = list;
			}
			return true;
		}
	}
	public class SourceListNLB : SourceListBase
	{
		private List<Station> Stations { get; set; } = new List<Station>();
		public bool IsEmpty()
		{
			var rtn = CollectionHelper.IsNullOrEmpty(Stations);
			return rtn;
		}
		public async Task<List<Station>?> Read(IRtThisRunner rtThisRunner, bool IsSkip, string nlbAllRouteList_FileName, string nlbAllStopList_FileName, BusDatasReaderV5 Reader, bool UseOfflineFileData, bool ConfigAwait)
		{
			// Stations is filled once; later calls return the same held list without reading
			// again.
			if (IsEmpty())
			{
				// NLB
				var tRoutes = Reader.ReadRoutesNLB(company_id.NLB, direction.outbound, nlbAllRouteList_FileName);
				// Any missing, failed or empty route or stop read returns a new empty list and
				// leaves Stations untouched, so the next call tries again.
				if (tRoutes == null)
				{
					return new List<Station>();
				}
				await Task.WhenAny(tRoutes).ConfigureAwait(ConfigAwait);
				if (!TaskHelper.IsOK(tRoutes))
				{
					return new List<Station>();
				}
				if (CollectionHelper.IsNullOrEmpty(tRoutes.Result))
				{
					return new List<Station>();
				}
				var tStops = Reader.ReadStopsNLB(company_id.NLB, direction.outbound, nlbAllStopList_FileName);
				if (tStops == null)
				{
					return new List<Station>();
				}
				await Task.WhenAny(tStops).ConfigureAwait(ConfigAwait);
				if (!TaskHelper.IsOK(tStops))
				{
					return new List<Station>();
				}
				if (CollectionHelper.IsNullOrEmpty(tStops.Result))
				{
					return new List<Station>();
				}
				foreach (var rs in tStops.Result)
				{
					if (IsSkip)
					{
						break;
					}
					var route = rs.Route;
					if (route == null)
					{
						continue;
					}
					var stops = rs.Stop;
					if (stops == null)
					{
						continue;
					}
					var orig = string.Empty;
					var dest = string.Empty;
					// RouteName is split on '>' into origin and destination, so "A > B" gives Orig
					// "A" and Dest "B". Names with no '>' or with a blank side are skipped, and
					// any parts after the second are ignored.
					var ss = CollectionHelper.Split(route.RouteName, '>');
					if (ss == null)
					{
						continue;
					}
					if (ss.Length < 2)
					{
						continue;
					}
					orig = StrUtils.Trim(ss[0]);
					dest = StrUtils.Trim(ss[1]);
					if (string.IsNullOrWhiteSpace(orig) || string.IsNullOrWhiteSpace(dest))
					{
						continue;
					}
					foreach (var stop in stops)
					{
						if (IsSkip)
						{
							break;
						}
						var s = new Station()
						{
							Num = route.RouteNo,
							Address = stop.StopName,
							Id = stop.StopId,
							Provider = rtThisRunner.Res.Get(company_id.NLB),
							Orig = orig,
							Dest = dest,
						};
						// A missing coordinate leaves the Station's default value in place.
						if (stop.Latitude != null)
						{
							s.Latitude = stop.Latitude.GetValueOrDefault();
						}
						if (stop.Longitude != null)
						{
							s.Longitude = stop.Longitude.GetValueOrDefault();
						}
						Stations.Add(s);
					}
				}
				if (!IsSkip && !CollectionHelper.IsNullOrEmpty(Stations))
				{
					Stations = rtThisRunner.DupNlb(Stations);
				}
				// With IsSkip set, the loops add nothing and Stations is cleared, so the method
				// returns an empty list.
				if (IsSkip)
				{
					Stations.Clear();
				}
			}
			return Stations;
		}
	}
	public class SourceListMTR
	{
		public IList<TextItem>? AllLines { get; set; }
		public IList<TextLatLon>? LatLons { get; set; }
		public bool IsEmptyAllLines()
		{
			var rtn = CollectionHelper.IsNullOrEmpty(AllLines);
			return rtn;
		}
		public bool IsEmptyLatLons()
		{
			var rtn = CollectionHelper.IsNullOrEmpty(LatLons);
			return rtn;
		}
		public IList<TextItem>? ReadAllLines(RTRes res)
		{
			var reader = new MtrReader();
			AllLines = reader.GetAllLine(res);
			return AllLines;
		}
		public async Task<IList<TextLatLon>?> ReadLatLons(IRtThisRunner rtThisRunner, string fileNameSpace, string filename)
		{
			// Coordinates are read only once ReadAllLines has produced a non-empty AllLines;
			// otherwise the current LatLons, which may be null, is returned unchanged. Each call
			// that passes this check reads the file again and replaces LatLons.
			if (AllLines != null)
			{
				if (CollectionHelper.IsNullOrEmpty(AllLines))
				{
					return LatLons;
				}
				var reader = new MtrReader();
				LatLons = await reader.ReadEmbeddedFileTo(fileNameSpace, filename, rtThisRunner);
			}
			return LatLons;
		}
	}
}
