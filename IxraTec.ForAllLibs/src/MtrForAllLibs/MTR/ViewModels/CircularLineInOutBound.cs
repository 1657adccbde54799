/*
 * Four values, where NA and X are aliases for None (0).
 */
namespace IxraTec.ForAllLibs.MtrForAllLibs.MTR.ViewModels
{
    public enum CircularLineInOutBound
    {
        None, C, IO, S,
        NA = None, X = None,
    }
}
