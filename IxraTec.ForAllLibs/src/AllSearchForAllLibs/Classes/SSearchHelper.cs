/*
 * Search helpers shared through one static instance: they validate coordinates and
 * name-and-coordinate records, drop duplicate search results, and pick a TextLatLon whose name in
 * the current UI culture equals a given text. IsTextLatLonOK builds on IsLatLonOK, while the other
 * methods stand alone.
 */
using GuiView.Libs.Models;
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils;
using STraffic.STrafficLibs;
using System.Collections.Generic;
using System.Linq;

namespace IxraTec.ForAllLibs.AllSearchForAllLibs.Classes
{
    public class SSearchHelper
    {
        /// <summary>
        /// Single shared instance, created once when the type is initialised.
        /// </summary>
        public static SSearchHelper Ins { get; } = new SSearchHelper();

        private bool XStatic { get; set; }

        /// <summary>
        /// A coordinate is valid only when it is neither exactly 0 nor NaN, so the pair (22.3, 0)
        /// fails the two-argument check.
        /// </summary>
        public bool IsLatLonOK(double latOrLon) => (latOrLon != 0) && !double.IsNaN(latOrLon);
        public bool IsLatLonOK(double lat, double lon) => this.IsLatLonOK(lat) && this.IsLatLonOK(lon);

        public List<SearchAllDataItem> Dup(List<SearchAllDataItem> items)
        {
            // Anonymous types compare by value, so items whose listed route and stop fields all
            // match fall into one group. The first item of each group is kept, in order of first
            // appearance, and fields outside this key do not affect the result.
            return items.GroupBy(x => new
            {
                x.TypeResult,

                x.RouteType,
                x.Company,
                x.Direction,
                x.Route,
                x.Orig,
                x.Dest,
                x.StopName,
                x.StopId,
                x.Service_type,
            }, y => y).Select(x => x.First()).ToList();
        }

        public TextLatLon? Compare(UICultureFlags uiCulture, TextLatLon latLon, string? src)
        {
            // Stays at its default value when the culture's name does not equal src.
            var ret = default(TextLatLon);

            switch (uiCulture)
            {
                case UICultureFlags.TC:
                    {
                        if (latLon.TC == src)
                        {
                            ret = latLon;
                        }
                        break;
                    }
                case UICultureFlags.SC:
                    {
                        if (latLon.SC == src)
                        {
                            ret = latLon;
                        }
                        break;
                    }
                // Every culture other than TC and SC is matched against the English name: the
                // text of EN, a station's member name (e.g. TuenMunFerryPier).
                default:
                    {
                        if (latLon.EN == src || SRun.Ins.AppRes?.Get(latLon.EN) == src)
                        {
                            ret = latLon;
                        }
                        break;
                    }
            }

            return ret;
        }

        /// <summary>
        /// All three names must be non-blank, so a whitespace-only TC name fails, and both
        /// coordinates must pass IsLatLonOK.
        /// </summary>
        public bool IsTextLatLonOK(TextLatLon? src)
        {
            if (src == null)
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(src.EN))
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(src.TC))
            {
                return false;
            }
            if (string.IsNullOrWhiteSpace(src.SC))
            {
                return false;
            }
            if (!this.IsLatLonOK(src.Latitude, src.Longitude))
            {
                return false;
            }

            return true;
        }

        public LatLon CreateLatLon(double lat, double lon)
        {
            return new LatLon() { Latitude = lat, Longitude = lon };
        }
    }
}
