/*
 * Codes read from a CSV column by ToDateType; None means blank or unknown.
 */
namespace STraffic.STrafficLibs.ChuenKeeFerryLibs;

public enum DateType
{
    None,W,WW,S
}
