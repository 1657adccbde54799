/*
 * Parameters for an arrival-time lookup: route number, company, direction and an optional UI tag.
 */
using ClassLibs.ClassLib;
using EvroLio.Utils;
using TrafficDataLibs.BusLibs;

namespace STraffic.STrafficLibs.BusLibs;

public class EtaParam
{
    public string? RouteNumber { get; set; }
    public company_id CompanyID { get; set; }
    public direction Direction { get; set; }
    public UITextForAll? Tag { get; set; }
}
