/*
 * Named district record; the name may be given to the constructor.
 */
namespace HKTrafficFaceLibs.FaceLibs.EvcsLibs;

public class District
{
    public District()
    {
    }

    public District(string name)
    {
        Name = name;
    }

    public string? Name
    {
        get; set;
    }
}
