/*
 * Shared resource text provider. The Create methods build one RTRes on the first call and set it
 * up through CreateBase, and every later call returns that same instance. The typed Get overloads
 * turn each key into its ToString text and look it up through the string Get inherited from
 * RTResBase. GetProviderEvcs maps provider codes to translated names, and GetResColor reads a
 * colour from application resources.
 */
using HKTrafficFaceLibs.FaceLibs.MtrLibs;
using MTR = HKTrafficFaceLibs.FaceLibs.MtrLibs.MTR;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using System.Globalization;
using TrafficDataLibs.BusLibs;

namespace HKTrafficFaceLibs.FaceLibs;

public class RTRes : RTResBase
{
    /// <summary>
    /// Holds the single instance; it stays null until a Create method runs.
    /// </summary>
    private static RTRes? Ins
    {
        get; set;
    }

    public static RTRes Create(Type resourcesClass, Type typeOfMainPage)
    {
        // Only the first call builds and sets up the instance. The resource class, main page type
        // and culture passed on any later call are ignored.
        if (Ins is null)
        {
            Ins = new RTRes();

            Ins.CreateBase(resourcesClass, typeOfMainPage);
        }

        return Ins;
    }

    public static RTRes Create(Type resourcesClass, Type typeOfMainPage, CultureInfo info)
    {
        if (Ins is null)
        {
            // Same as the other Create, but passes the given culture to CreateBase; the culture
            // has no effect once an instance exists.
            Ins = new RTRes();

            Ins.CreateBase(resourcesClass, typeOfMainPage, info);
        }

        return Ins;
    }

    public static Microsoft.Maui.Graphics.Color? GetResColor(ResText src)
    {
        // The resource key is the text of src; the result is null when no colour is found.
        var col = AppHelper.GetResource<Microsoft.Maui.Graphics.Color>(string.Empty + src.ToString());
        if (col is not null)
        {
            return col;
        }

        return null;
    }

    public string Get(ResFlags key)
    {
        // Each typed overload uses the key's ToString text as the resource name, so resource names
        // must match those texts exactly.
        return Get(key.ToString());
    }

    public string Get(DistrictType key)
    {
        return Get(key.ToString());
    }

    public string Get(ResMenuTraffices key)
    {
        return Get(key.ToString());
    }

    public string Get(MTR.LineFlags key)
    {
        return Get(key.ToString());
    }

    public string Get(MTR.AirportExpressSta key)
    {
        return Get(key.ToString());
    }

    public string Get(MTR.TungChungSta key)
    {
        return Get(key.ToString());
    }

    public string Get(MTR.WestRailSta key)
    {
        return Get(key.ToString());
    }

    public string Get(MTR.TseungKwanOSta key)
    {
        return Get(key.ToString());
    }

    public string Get(MTR.TuenMaLineSta key)
    {
        return Get(key.ToString());
    }

    public string Get(MTR.EastRailSta key)
    {
        return Get(key.ToString());
    }

    public string Get(ResMenuLRTs key)
    {
        return Get(key.ToString());
    }

    public string Get(ResESWN key)
    {
        return Get(key.ToString());
    }

    public string Get(company_id key)
    {
        return Get(key.ToString());
    }

    public string Get(direction key)
    {
        return Get(key.ToString());
    }

    public string Get(BusLang key)
    {
        return Get(key.ToString());
    }

    public string Get(ResKey key)
    {
        return Get(key.ToString());
    }

    public string Get(FortuneFerrySingleKey key)
    {
        return Get(key.ToString());
    }

    public string Get(Microsoft.Maui.Devices.Sensors.GeolocationAccuracy key)
    {
        return Get(key.ToString());
    }

    public string Get(YesOrNo key)
    {
        return Get(key.ToString());
    }

    public string Get(UserManualFlags key)
    {
        return Get(key.ToString());
    }

    public string GetProviderEvcs(string providerEvcsSrc)
    {
        // Null input becomes an empty string, and surrounding spaces are removed before matching.
        var s = (string.Empty + providerEvcsSrc).Trim();

        // Matching is exact and case-sensitive. For example, " CLP " trims to "CLP" and returns
        // the text for BusLang.CLP, while "clp" or an unknown code is returned trimmed and
        // untranslated.
        return s switch
        {
            "HKE" => Get(BusLang.HKE),
            "CLP" => Get(BusLang.CLP),
            "Others" => Get(BusLang.Others),
            _ => s,
        };
    }

    /// <summary>
    /// Caption of a bus list being read again.
    /// </summary>
    public string RefreshBusesList => Get("RefreshBusesList");
}
