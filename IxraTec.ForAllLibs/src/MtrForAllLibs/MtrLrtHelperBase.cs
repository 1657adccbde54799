/*
 * Two static factories build a Station from a text item, a coordinate pair and a caller-supplied
 * description. The text becomes the Address and the coordinates are copied across.
 */
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.MtrLibs.LRT;

namespace IxraTec.ForAllLibs.MtrForAllLibs
{
    public class MtrLrtHelperBase
    {
        /// <summary>
        /// Both ti and tll are dereferenced directly, so passing null for either throws
        /// NullReferenceException.
        /// </summary>
        public static Station Create(TextItem ti, TextLatLon tll, string description)
        {
            var ret = new Station
            {
                Description = description,
                Address = ti.Text,
                Latitude = tll.Latitude,
                Longitude = tll.Longitude,
            };

            return ret;
        }
        /// <summary>
        /// Same as the TextItem overload, except that the item's Menu value is also copied into
        /// Tag.
        /// </summary>
        public static Station Create(UIMenuText ti, TextLatLon tll, string description)
        {
            var ret = new Station
            {
                Description = description,
                Address = ti.Text,
                Tag = ti.Menu,
                Latitude = tll.Latitude,
                Longitude = tll.Longitude,
            };

            return ret;
        }
    }
}
