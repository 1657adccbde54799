/*
 * Holds the EV charging sources and lookups that RTReader uses. These are the layer name and file
 * keys, the culture-dependent download addresses for the HKE CSV and CLP XML, the district names
 * matched against CLP area names, the HKE column separator and a default map centre. When picking
 * a source, the address lookups treat TC and SC alike. ConvertTo keeps SC apart from TC everywhere
 * except Android. Apart from the empty constructor every member is static, so no instance is
 * needed.
 */
using HKTrafficFaceLibs.FaceLibs.Faces;
using Microsoft.Maui.Graphics;
using System.Net.Http.Json;

namespace HKTrafficFaceLibs.FaceLibs.EvcsLibs
{
    public class Evcs
    {
        public const string EvcsLayerName = "Evcs";
        /// <summary>
        /// Each value is the same text as its constant name; these are keys, not file paths.
        /// </summary>
        public const string FileNameHKE = "FileNameHKE";
        public const string FileNameCLP = "FileNameCLP";

        /// <summary>
        /// Fixed download locations for the Chinese and English HKE CSV; only Url_HKElectric reads
        /// them.
        /// </summary>
        private static string Url_HKE_Chi { get; } = "https://www.hkelectric.com/en/ElectricLiving/ElectricVehicles/Documents/Locations%20of%20HK%20Electric%20EV%20charging%20stations_chi.csv";
        private static string Url_HKE_Eng { get; } = "https://www.hkelectric.com/en/ElectricLiving/ElectricVehicles/Documents/Locations%20of%20HK%20Electric%20EV%20charging%20stations_eng.csv";
        /// <summary>
        /// Returns the Chinese CSV address for TC and for SC, and the English one for every other
        /// culture value.
        /// </summary>
        public static string Url_HKElectric(EvroLio.Utils.UICultureFlags uiCulture)
        {
            if (uiCulture == EvroLio.Utils.UICultureFlags.TC
                || uiCulture == EvroLio.Utils.UICultureFlags.SC)
            {
                return Url_HKE_Chi;
            }
            else
            {
                return Url_HKE_Eng;
            }
        }

        /// <summary>
        /// The query ends with "lang=", so the caller must append a language code, as Url_CLP does.
        /// </summary>
        private static string Url_CLP_Base { get; } = "https://opendata.clp.com.hk/GetChargingSectionXML.aspx?lang=";
        /// <summary>
        /// The member names are appended as text, so renaming EN or TC changes the query sent.
        /// </summary>
        private enum StationLanaugeType
        {
            EN, TC
        }
        /// <summary>
        /// String concatenation turns the enum into its name. For example, SC gives the base
        /// followed by "TC", and any non-Chinese culture gives the base followed by "EN".
        /// </summary>
        public static string Url_CLP(EvroLio.Utils.UICultureFlags uiCulture)
        {
            if (uiCulture == EvroLio.Utils.UICultureFlags.TC
                || uiCulture == EvroLio.Utils.UICultureFlags.SC)
            {
                return Url_CLP_Base + StationLanaugeType.TC;
            }
            else
            {
                return Url_CLP_Base + StationLanaugeType.EN;
            }
        }

        /// <summary>
        /// Display names of the four districts in English, TC and SC; the NewTerritories TC and SC
        /// forms are the same text.
        /// </summary>
        internal class DistrictString
        {
            internal const string HKIsland_Eng = "Hong Kong Island";
            internal const string HKIsland_TC = "香港島";
            internal const string HKIsland_SC = "香港岛";

            internal const string Kowloon_Eng = "Kowloon";
            internal const string Kowloon_TC = "九龍";
            internal const string Kowloon_SC = "九龙";

            internal const string NewTerritories_Eng = "New Territories";
            internal const string NewTerritories_TC = "新界";
            internal const string NewTerritories_SC = "新界";

            internal const string OutlyingIslands_Eng = "Outlying Islands";
            internal const string OutlyingIslands_TC = "離島";
            internal const string OutlyingIslands_SC = "离岛";
        }
        /// <summary>
        /// Maps a district to the name that is matched against CLP area names. On Android, TC and
        /// SC both get the TC text. On other platforms, SC gets its SC text and TC its TC text. Any
        /// other culture gets English. For example, SC on Android with HongKongIsland yields
        /// HKIsland_TC, while on WinUI it yields HKIsland_SC.
        /// </summary>
        public static string ConvertTo(DistrictType t, EvroLio.Utils.UICultureFlags uiCulture)
        {
            // Stays empty when t matches no case, which happens for DistrictType.None.
            string str = string.Empty;
            if (QLibUI.Utils.UIs.AppHelper.Platforms.Android)
            {
                if (uiCulture == EvroLio.Utils.UICultureFlags.TC
                    || uiCulture == EvroLio.Utils.UICultureFlags.SC)
                {
                    switch (t)
                    {
                        case DistrictType.HongKongIsland:
                            str = DistrictString.HKIsland_TC;
                            break;
                        case DistrictType.Kowloon:
                            str = DistrictString.Kowloon_TC;
                            break;
                        case DistrictType.NewTerritories:
                            str = DistrictString.NewTerritories_TC;
                            break;
                        case DistrictType.OutlyingIslands:
                            str = DistrictString.OutlyingIslands_TC;
                            break;
                    }
                }
                else
                {
                    switch (t)
                    {
                        case DistrictType.HongKongIsland:
                            str = DistrictString.HKIsland_Eng;
                            break;
                        case DistrictType.Kowloon:
                            str = DistrictString.Kowloon_Eng;
                            break;
                        case DistrictType.NewTerritories:
                            str = DistrictString.NewTerritories_Eng;
                            break;
                        case DistrictType.OutlyingIslands:
                            str = DistrictString.OutlyingIslands_Eng;
                            break;
                    }
                }
            }
            else
            {
                if (uiCulture == EvroLio.Utils.UICultureFlags.TC)
                {
                    switch (t)
                    {
                        case DistrictType.HongKongIsland:
                            str = DistrictString.HKIsland_TC;
                            break;
                        case DistrictType.Kowloon:
                            str = DistrictString.Kowloon_TC;
                            break;
                        case DistrictType.NewTerritories:
                            str = DistrictString.NewTerritories_TC;
                            break;
                        case DistrictType.OutlyingIslands:
                            str = DistrictString.OutlyingIslands_TC;
                            break;
                    }
                }
                else if (uiCulture == EvroLio.Utils.UICultureFlags.SC)
                {
                    switch (t)
                    {
                        case DistrictType.HongKongIsland:
                            str = DistrictString.HKIsland_SC;
                            break;
                        case DistrictType.Kowloon:
                            str = DistrictString.Kowloon_SC;
                            break;
                        case DistrictType.NewTerritories:
                            str = DistrictString.NewTerritories_SC;
                            break;
                        case DistrictType.OutlyingIslands:
                            str = DistrictString.OutlyingIslands_SC;
                            break;
                    }
                }
                else
                {
                    switch (t)
                    {
                        case DistrictType.HongKongIsland:
                            str = DistrictString.HKIsland_Eng;
                            break;
                        case DistrictType.Kowloon:
                            str = DistrictString.Kowloon_Eng;
                            break;
                        case DistrictType.NewTerritories:
                            str = DistrictString.NewTerritories_Eng;
                            break;
                        case DistrictType.OutlyingIslands:
                            str = DistrictString.OutlyingIslands_Eng;
                            break;
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// Field separator for TC and SC HKE lines in RTReader. It is static and settable, so a
        /// change affects every later parse in the process.
        /// </summary>
        public static char HKESplit { get; set; } = '\t';
        /// <summary>
        /// Evaluates to a colon followed by a space.
        /// </summary>
        public static string ColonSpace { get; } = ':'.ToString() + ' '.ToString();

        /// <summary>
        /// Default map centre, as longitude and latitude in decimal degrees.
        /// </summary>
        public static double DefaultCenterPoint_Lon { get; } = 114.185;
        public static double DefaultCenterPoint_Lat { get; } = 22.2648;
        public Evcs() { }
    }
}
