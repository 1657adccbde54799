using DefineLibs.EnumDefines;
using Mapsui.Layers;
using Microsoft.Maui.Devices.Sensors;

namespace MapsuiMauiLibs.Maps
{
    /// <summary>
    /// Pairs a map layer with the GPS result and location it was produced from.
    /// </summary>
    public class ILayerResult
    {
        public ILayer Layer { get; set; }

        public GpsLocationResultType ResultType { get; set; }

        public Location GpsLocation { get; set; }

        public ILayerResult()
        {

        }
        /// <summary>
        /// Copy constructor; a null source leaves every property at its default.
        /// </summary>
        public ILayerResult(ILayerResult other)
        {
            Copy(other);
        }

        /// <summary>
        /// Shallow copy: Layer and GpsLocation are shared with the source, not cloned.
        /// </summary>
        public void Copy(ILayerResult other)
        {
            if (other == null)
                return;
            this.Layer = other.Layer;
            this.ResultType = other.ResultType;
            this.GpsLocation = other.GpsLocation;
        }

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsOK => IsResultTypeOK && (IsLayerNull == false) && (IsLocationNull == false);

        /// <summary>
        /// 只判斷 layer 是否成功
        /// </summary>
        public bool IsLayerOK
        {
            // Unlike IsOK, this does not require a GPS location.
            get
            {
                if (IsResultTypeOK == false)
                    return false;
                return IsLayerNull == false;
            }
        }

        /// <summary>
        /// gps location 是否為 Null
        /// </summary>
        public bool IsLocationNull => GpsLocation == null;

        /// <summary>
        /// mapsui layer 是否為 Null
        /// </summary>
        public bool IsLayerNull => Layer == null;

        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsResultTypeOK => ResultType == GpsLocationResultType.Succeed;

        /// <summary>
        /// With checkResultType false, any non-null layer counts even if the GPS result failed; a
        /// null src always gives false.
        /// </summary>
        public static bool IsFindUserLayer(ILayerResult src, bool checkResultType)
        {
            if (src != null)
            {
                if (checkResultType)
                {
                    return src.IsLayerOK;
                }
                else
                {
                    return src.Layer != null;
                }
            }
            return false;
        }
    }
}
