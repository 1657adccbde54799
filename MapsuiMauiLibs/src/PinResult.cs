/*
 * Holds the outcome of locating the user and placing a pin: the pin, the GPS result code and the
 * location. IsOK needs an OK code, a pin and a location; IsLayerOK needs only the code and the
 * pin. IsFindUserLayer lets the caller either check the code or test only that a pin exists.
 * Copying takes the references over as they are, so both objects share the same Pin and Location.
 */
using DefineLibs;
using DefineLibs.EnumDefines;
using DefineLibs.IFaceDefines;
using Mapsui.Styles;
using Mapsui.UI;
using Microsoft.Maui.Devices.Sensors;
using Mapsui;
using Mapsui.UI.Maui;
using Microsoft.Maui.Graphics;
using Mapsui.Layers;
using Mapsui.Projections;

namespace MapsuiMauiLibs.Maps;

public class PinResult
{
    public Pin Layer { get; set; }

    public GpsLocationResultType ResultType { get; set; }

    public Location GpsLocation { get; set; }

    public PinResult()
    {
    }

    public PinResult(PinResult other)
    {
        Copy(other);
    }

    public void Copy(PinResult other)
    {
        // A null source leaves every field untouched, so new PinResult(null) keeps the defaults.
        if (other == null) { return; }

        Layer = other.Layer;
        ResultType = other.ResultType;
        GpsLocation = other.GpsLocation;
    }

    public bool IsOK
    {
        get
        {
            return IsResultTypeOK && IsLayerNull == false && IsLocationNull == false;
        }
    }

    public bool IsLayerOK
    {
        get
        {
            return IsResultTypeOK && IsLayerNull == false;
        }
    }

    public bool IsLocationNull
    {
        get
        {
            return GpsLocation == default;
        }
    }

    public bool IsLayerNull
    {
        get
        {
            return Layer == default;
        }
    }

    public bool IsResultTypeOK
    {
        get
        {
            return ResultType == GpsLocationResultType.OK;
        }
    }

    /// <summary>
    /// Returns false for a null src; with checkResultType false, only a non-null Layer is needed.
    /// </summary>
    public static bool IsFindUserLayer(PinResult src, bool checkResultType)
    {
        if (src != null)
        {
            if (checkResultType)
            {
                if (src.IsLayerOK)
                {
                    return true;
                }
            }
            else
            {
                if (src.Layer != default)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
