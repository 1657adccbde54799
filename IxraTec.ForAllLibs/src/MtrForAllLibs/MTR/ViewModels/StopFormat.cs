/*
 * Stop fields: name, coordinates, three language names and direction.
 */
namespace IxraTec.ForAllLibs.MtrForAllLibs.MTR.ViewModels
{
    public enum StopFormat
    {
        Name, Latitude, Longitude, CHT, CHS, Eng, Direction
    }
}
