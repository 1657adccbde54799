/*
 * Carries a route number, company id, direction and text tag as one settable bundle; each property
 * starts at its type's default.
 */
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs.BusLibs;
using TrafficDataLibs.BusLibs;
using TrafficDataLibs.BusLibs.NLB;

namespace HKTrafficFaceLibs.FaceLibs.BusLibs
{
    public class EtaParamOld
    {
        public string RouteNumber { get; set; }
        public company_id CompanyID { get; set; }
        public direction Direction { get; set; }
        public TextTag Tag { get; set; }
    }
}
