/*
 * Named group of district names, starting with an empty list.
 */
namespace HKTrafficFaceLibs.FaceLibs.EvcsLibs;

public class Area
{
    public string? Name
    {
        get; set;
    }

    public List<string>? DistrictNames
    {
        get; set;
    } = new List<string>();
}
