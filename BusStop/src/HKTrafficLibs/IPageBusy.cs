/*
 * Contract for a page exposing a settable busy flag.
 */
namespace BusStop.HKTrafficLibs;
public interface IPageBusy
{
    bool IsBusy { get; set; }
}
