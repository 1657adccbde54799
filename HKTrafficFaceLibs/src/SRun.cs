/*
 * Static helpers that turn charging-station and bus-company data into display text and back, plus
 * one shared SRun instance. CorrectStationType parses label text into a StationType,
 * ToShortStation reduces that to an abbreviation, and ToFeatureString stacks number, provider and
 * abbreviation into a marker label. CorrectCompare goes the other way: it produces the label for a
 * type, depending on culture and platform, and CorrectStationType accepts each label it returns.
 * ToBusCompanyId resolves a company name by comparing it with RTRes text, so the resources must be
 * loaded before it runs.
 */
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using TrafficDataLibs.BusLibs;

namespace HKTrafficFaceLibs.FaceLibs;

/// <summary>
/// Shared runtime holder; Ins is created once when the type loads.
/// </summary>
public class SRun : SRunBase
{
    /// <summary>
    /// Set by a property initializer with no setter, so every caller shares this one object for the
    /// life of the process.
    /// </summary>
    public static SRun Ins
    {
        get;
    } = new SRun();

    /// <summary>
    /// Left unset by this class; callers must assign it before use.
    /// </summary>
    public RTRes AppRes
    {
        // ToBusCompanyId takes its RTRes as a parameter rather than reading this property.
        get; set;
    }

    /// <summary>
    /// Builds a multi-line marker label, for example 12, then provider, then short type
    /// (12⏎CLP⏎DQC). Each extra part is included only when its flag is set.
    /// </summary>
    public static string ToFeatureString(int stationNum, ProviderType pType, StationType sType, bool displayProvider, bool displayerShortType)
    {
        // The number is always the first line, even when both flags are false, in which case the
        // label is only the number.
        var s = stationNum.ToString();
        if (displayProvider)
        {
            // Environment.NewLine depends on the platform, so the separator between label lines
            // varies with where the app runs.
            s += Environment.NewLine + pType.ToString();
        }

        if (displayerShortType)
        {
            // The abbreviation is written as its enum member name, so an unknown type shows the
            // literal text None on the marker.
            s += Environment.NewLine + ToShortStation(sType).ToString();
        }

        return s;
    }

    /// <summary>
    /// Maps each charging type to its abbreviation; any value not listed here yields None.
    /// </summary>
    public static ShortStationType ToShortStation(StationType type)
    {
        // Each of the nine named cases is one of the types CorrectStationType can return besides
        // None.
        return type switch
        {
            StationType.SemiQuick => ShortStationType.SQ,
            StationType.Standard => ShortStationType.S,
            StationType.Quick => ShortStationType.Q,
            StationType.Standard_SemiQuick => ShortStationType.SSQ,
            StationType.SemiQuick_Quick => ShortStationType.SQQ,
            StationType.AC_Quick_Charging => ShortStationType.AQC,
            StationType.DC_Quick_Charging => ShortStationType.DQC,
            StationType.AC_Medium_Charging => ShortStationType.AMC,
            StationType.AC_DC_Quick_Charging => ShortStationType.ADQC,
            _ => ShortStationType.None,
        };
    }

    /// <summary>
    /// Parses the charging-type text with exact, case-sensitive matching. English, Traditional and
    /// Simplified Chinese labels are all accepted, and anything else returns None.
    /// </summary>
    public static StationType CorrectStationType(string stationTypeString)
    {
        // The first three checks compare against enum member names, so renaming those members
        // changes which input text is accepted.
        if (stationTypeString == StationType.SemiQuick.ToString())
        {
            return StationType.SemiQuick;
        }

        if (stationTypeString == StationType.Standard.ToString())
        {
            return StationType.Standard;
        }

        if (stationTypeString == StationType.Quick.ToString())
        {
            return StationType.Quick;
        }

        // Combined types use ';' with no spaces, the same form CorrectCompare produces.
        if ("Standard;SemiQuick" == stationTypeString)
        {
            return StationType.Standard_SemiQuick;
        }

        if ("SemiQuick;Quick" == stationTypeString)
        {
            return StationType.SemiQuick_Quick;
        }

        // Each of these checks accepts one English label and two Chinese forms; nothing is trimmed
        // or case-folded, so a stray space or different casing ends in None.
        if (
            "AC Quick Charging" == stationTypeString ||
            "交流電快速充電" == stationTypeString ||
            "交流电快速充电" == stationTypeString
            )
        {
            return StationType.AC_Quick_Charging;
        }

        if (
            "DC Quick Charging" == stationTypeString ||
            "直流電快速充電" == stationTypeString ||
            "直流电快速充电" == stationTypeString
            )
        {
            return StationType.DC_Quick_Charging;
        }

        if (
            "AC Medium Charging" == stationTypeString ||
            "交流電中速充電" == stationTypeString ||
            "交流电中速充电" == stationTypeString
            )
        {
            return StationType.AC_Medium_Charging;
        }

        if (
            "AC/DC Quick Charging" == stationTypeString ||
            "直流/交流電快速充電" == stationTypeString ||
            "直流/交流电快速充电" == stationTypeString
            )
        {
            return StationType.AC_DC_Quick_Charging;
        }

        // Null or empty input also reaches here, because none of the comparisons above match it.
        return StationType.None;
    }

    /// <summary>
    /// Inverse of CorrectStationType: gives the label text for a type. Every string returned here
    /// must also be accepted by CorrectStationType.
    /// </summary>
    public static string CorrectCompare(UICultureFlags uiCulture, StationType type)
    {
        switch (type)
        {
            case StationType.SemiQuick:
                return StationType.SemiQuick.ToString();

            case StationType.Standard:
                return StationType.Standard.ToString();

            case StationType.Quick:
                return StationType.Quick.ToString();

            // Combined types join two member names with ';', so Standard_SemiQuick gives
            // Standard;SemiQuick, which is the exact text CorrectStationType checks for.
            case StationType.Standard_SemiQuick:
                return StationType.Standard.ToString() + ";" + StationType.SemiQuick.ToString();

            case StationType.SemiQuick_Quick:
                return StationType.SemiQuick.ToString() + ";" + StationType.Quick.ToString();

            // On Android both Chinese cultures return the Traditional Chinese label. On iOS and
            // other platforms Simplified Chinese gets its own label.
            case StationType.AC_Quick_Charging:

                // Platform is checked before culture, and every platform branch ends in a return,
                // so no case falls through into the next type.
                if (AppHelper.Platforms.Android)
                {
#pragma warning disable IDE0066 // 轉換為 switch 陳述式
                    switch (uiCulture)
                    {
                        case UICultureFlags.HongKongTraditionalChinese:
                        case UICultureFlags.ChineseSimplified_Hans_CN:

                            return "交流電快速充電";

                        // Any culture other than the two Chinese ones listed gets the English
                        // label.
                        default:
                            return "AC Quick Charging";
                    }
#pragma warning restore IDE0066 // 轉換為 switch 陳述式
                }
                else if (AppHelper.Platforms.IOS)
                {
#pragma warning disable IDE0066 // 轉換為 switch 陳述式
                    switch (uiCulture)
                    {
                        case UICultureFlags.HongKongTraditionalChinese:
                            return "交流電快速充電";

                        case UICultureFlags.ChineseSimplified_Hans_CN:
                            return "交流电快速充电";

                        default:
                            return "AC Quick Charging";
                    }
#pragma warning restore IDE0066 // 轉換為 switch 陳述式
                }
                else
                {
#pragma warning disable IDE0066 // 轉換為 switch 陳述式
                    // The fallback branch behaves like the iOS branch, giving each Chinese culture
                    // its own script.
                    switch (uiCulture)
                    {
                        case UICultureFlags.HongKongTraditionalChinese:
                            return "交流電快速充電";

                        case UICultureFlags.ChineseSimplified_Hans_CN:
                            return "交流电快速充电";

                        default:
                            return "AC Quick Charging";
                    }
#pragma warning restore IDE0066 // 轉換為 switch 陳述式
                }

            // Same platform-then-culture structure as AC_Quick_Charging, with the DC labels.
            case StationType.DC_Quick_Charging:

                if (AppHelper.Platforms.Android)
                {
#pragma warning disable IDE0066 // 轉換為 switch 陳述式
                    switch (uiCulture)
                    {
                        case UICultureFlags.HongKongTraditionalChinese:
                        case UICultureFlags.ChineseSimplified_Hans_CN:
                            return "直流電快速充電";

                        default:
                            return "DC Quick Charging";
                    }
#pragma warning restore IDE0066 // 轉換為 switch 陳述式
                }
                else if (AppHelper.Platforms.IOS)
                {
#pragma warning disable IDE0066 // 轉換為 switch 陳述式
                    switch (uiCulture)
                    {
                        case UICultureFlags.HongKongTraditionalChinese:
                            return "直流電快速充電";

                        case UICultureFlags.ChineseSimplified_Hans_CN:
                            return "直流电快速充电";

                        default:
                            return "DC Quick Charging";
                    }
#pragma warning restore IDE0066 // 轉換為 switch 陳述式
                }
                else
                {
#pragma warning disable IDE0066 // 轉換為 switch 陳述式
                    switch (uiCulture)
                    {
                        case UICultureFlags.HongKongTraditionalChinese:
                            return "直流電快速充電";

                        case UICultureFlags.ChineseSimplified_Hans_CN:
                            return "直流电快速充电";

                        default:
                            return "DC Quick Charging";
                    }
#pragma warning restore IDE0066 // 轉換為 switch 陳述式
                }

            // Same platform-then-culture structure as AC_Quick_Charging, with the medium-speed
            // labels.
            case StationType.AC_Medium_Charging:

                if (AppHelper.Platforms.Android)
                {
#pragma warning disable IDE0066 // 轉換為 switch 陳述式
                    switch (uiCulture)
                    {
                        case UICultureFlags.HongKongTraditionalChinese:
                        case UICultureFlags.ChineseSimplified_Hans_CN:

                            return "交流電中速充電";

                        default:
                            return "AC Medium Charging";
                    }
#pragma warning restore IDE0066 // 轉換為 switch 陳述式
                }
                else if (AppHelper.Platforms.IOS)
                {
#pragma warning disable IDE0066 // 轉換為 switch 陳述式
                    switch (uiCulture)
                    {
                        case UICultureFlags.HongKongTraditionalChinese:
                            return "交流電中速充電";

                        case UICultureFlags.ChineseSimplified_Hans_CN:
                            return "交流电中速充电";

                        default:
                            return "AC Medium Charging";
                    }
#pragma warning restore IDE0066 // 轉換為 switch 陳述式
                }
                else
                {
#pragma warning disable IDE0066 // 轉換為 switch 陳述式
                    switch (uiCulture)
                    {
                        case UICultureFlags.HongKongTraditionalChinese:
                            return "交流電中速充電";

                        case UICultureFlags.ChineseSimplified_Hans_CN:
                            return "交流电中速充电";

                        default:
                            return "AC Medium Charging";
                    }
#pragma warning restore IDE0066 // 轉換為 switch 陳述式
                }

            // Same platform-then-culture structure as AC_Quick_Charging, with the combined AC/DC
            // labels.
            case StationType.AC_DC_Quick_Charging:

                if (AppHelper.Platforms.Android)
                {
#pragma warning disable IDE0066 // 轉換為 switch 陳述式
                    switch (uiCulture)
                    {
                        case UICultureFlags.HongKongTraditionalChinese:
                        case UICultureFlags.ChineseSimplified_Hans_CN:

                            return "直流/交流電快速充電";

                        default:
                            return "AC/DC Quick Charging";
                    }
#pragma warning restore IDE0066 // 轉換為 switch 陳述式
                }
                else if (AppHelper.Platforms.IOS)
                {
#pragma warning disable IDE0066 // 轉換為 switch 陳述式
                    switch (uiCulture)
                    {
                        case UICultureFlags.HongKongTraditionalChinese:
                            return "直流/交流電快速充電";

                        case UICultureFlags.ChineseSimplified_Hans_CN:
                            return "直流/交流电快速充电";

                        default:
                            return "AC/DC Quick Charging";
                    }
#pragma warning restore IDE0066 // 轉換為 switch 陳述式
                }
                else
                {
#pragma warning disable IDE0066 // 轉換為 switch 陳述式
                    switch (uiCulture)
                    {
                        case UICultureFlags.HongKongTraditionalChinese:
                            return "直流/交流電快速充電";

                        case UICultureFlags.ChineseSimplified_Hans_CN:
                            return "直流/交流电快速充电";

                        default:
                            return "AC/DC Quick Charging";
                    }
#pragma warning restore IDE0066 // 轉換為 switch 陳述式
                }

            // None, or any unlisted type, yields an empty string.
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Upper-cases the trimmed name and compares it with each company's resource text, so a match
    /// needs that resource text to be upper case too.
    /// </summary>
    public static company_id ToBusCompanyId(string company, RTRes res)
    {
        // ToUpper uses the current culture's casing rules.
        var s = StrUtils.Trim(company).ToUpper();
        // Null, empty or whitespace input returns NULL without any resource lookup.
        if (string.IsNullOrWhiteSpace(s))
        {
            return company_id.NULL;
        }

        // The checks run in a fixed order and the first match wins; each one is a separate res.Get
        // lookup.
        if (s == res.Get(company_id.SUNB))
        {
            return company_id.SUNB;
        }

        if (s == res.Get(company_id.CTB))
        {
            return company_id.CTB;
        }

        if (s == res.Get(company_id.NWFB))
        {
            return company_id.NWFB;
        }

        if (s == res.Get(company_id.NLB))
        {
            return company_id.NLB;
        }

        // No matching company also gives NULL, the same result as empty input.
        return company_id.NULL;
    }
}
