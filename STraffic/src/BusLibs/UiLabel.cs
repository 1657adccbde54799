/*
 * Bindable labels for a bus view: route number, origin, destination and stop name.
 */
using EvroLio.Utils.Classes;

namespace STraffic.STrafficLibs.BusLibs;

public class UiLabel : NotifyPropertyChangedBase
{
    private string busNumber;
    private string origName;
    private string destName;
    private string stopName;

    public string BusNumber
    {
        get => busNumber;
        set
        {
            // The value is stored first and then OnPropertyChanged is called with nameof, so the
            // name follows any rename. It is called on every assignment, even when the value is
            // unchanged.
            busNumber = value;
            OnPropertyChanged(nameof(BusNumber));
        }
    }

    public string OrigName
    {
        get => origName;
        set
        {
            origName = value;
            OnPropertyChanged(nameof(OrigName));
        }
    }

    public string DestName
    {
        get => destName;
        set
        {
            destName = value;
            OnPropertyChanged(nameof(DestName));
        }
    }

    public string StopName
    {
        get => stopName;
        set
        {
            stopName = value; 
            OnPropertyChanged(nameof(StopName));
        }
    }
}
