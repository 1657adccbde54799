namespace IxraTec.ForAllLibs.MtrForAllLibs.MTR.ViewModels
{
    /// <summary>
    /// Direction markers; None is the default when unset.
    /// </summary>
    public enum Direction
    {
        None, I, O,
        NoSelection = None, X = None,
    }
}
