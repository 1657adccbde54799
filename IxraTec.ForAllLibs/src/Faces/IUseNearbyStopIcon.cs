/*
 * Contract for objects exposing a readable and settable UseNearbyStopIcon flag.
 */
namespace IxraTec.ForAllLibs.Faces
{
    public interface IUseNearbyStopIcon
    {
        public bool UseNearbyStopIcon { get; set; }
    }
}
