/*
 * Holds the merged EV charging result, areas with their district names plus stations, and
 * post-processes it in place. SetShortType asks each station to shorten its type text. SetLanauges
 * runs the area, district and station text fields through TextUtils.ConvertTS, but only on WinUI
 * with the SC culture. Each method checks its list with IsNullOrEmpty before looping.
 */
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using QTextLib;
using System;
using System.Collections.Generic;

namespace HKTrafficFaceLibs.FaceLibs.EvcsLibs
{
    public class StationArea
    {
        /// <summary>
        /// After RTReader.ReadStations, Areas holds only CLP areas, and Stations holds the CLP
        /// stations followed by the HKE ones.
        /// </summary>
        public List<Area> Areas { get; set; }
        public List<Station> Stations { get; set; }

        public void SetShortType()
        {
            if (!Stations.IsNullOrEmpty())
            {
                foreach (Station station in Stations)
                {
                    station.TypeToShortString();
                }
            }
        }
        /// <summary>
        /// Rewrites the strings in place; on any other platform or culture it changes nothing. Img
        /// and the coordinates are never touched.
        /// </summary>
        public void SetLanauges(EvroLio.Utils.UICultureFlags uiCulture)
        {
            if (AppHelper.Platforms.WinUI)
            {
                if (uiCulture == EvroLio.Utils.UICultureFlags.SC)
                {
                    if (!Areas.IsNullOrEmpty())
                    {
                        foreach (Area area in Areas)
                        {
                            area.Name = TextUtils.ConvertTS(area.Name, false);
                            if (!area.DistrictNames.IsNullOrEmpty())
                            {
                                // Uses an indexed loop because items are replaced, and setting
                                // list items during a foreach over the same list would throw.
                                for (int i = 0; i < area.DistrictNames.Count; i++)
                                {
                                    area.DistrictNames[i] = TextUtils.ConvertTS(area.DistrictNames[i], false);
                                }
                            }
                        }
                    }
                    if (!Stations.IsNullOrEmpty())
                    {
                        foreach (Station station in Stations)
                        {
                            station.Address = TextUtils.ConvertTS(station.Address, false);
                            station.Area = TextUtils.ConvertTS(station.Area, false);
                            station.District = TextUtils.ConvertTS(station.District, false);
                            station.Name = TextUtils.ConvertTS(station.Name, false);
                            station.ParkingNo = TextUtils.ConvertTS(station.ParkingNo, false);
                            station.Provider = TextUtils.ConvertTS(station.Provider, false);
                            station.Type = TextUtils.ConvertTS(station.Type, false);
                            station.Num = TextUtils.ConvertTS(station.Num, false);
                        }
                    }
                }
            }
        }
    }
}
