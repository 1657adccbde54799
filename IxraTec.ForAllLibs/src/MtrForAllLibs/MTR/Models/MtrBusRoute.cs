/*
 * Plain pair of route and name strings with no behaviour.
 */
namespace IxraTec.ForAllLibs.MtrForAllLibs.MTR.Models
{
    public class MtrBusRoute
    {
        public string Route { get; set; }

        public string Name { get; set; }
    }
}
