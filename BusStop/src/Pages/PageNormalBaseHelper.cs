namespace BusStop.Pages;

/// <summary>
/// Helpers for the pages built on PageNormalBase.
/// </summary>
internal static class PageNormalBaseHelper
{
    /// <summary>
    /// Makes a tapped view's tap recognizers answer a single tap again.
    /// </summary>
    public static void ClickableTapGestureRecognizer(Page page, IList<IGestureRecognizer>? recognizers)
    {
        if (recognizers is null)
        {
            return;
        }
        foreach (var recognizer in recognizers)
        {
            if (recognizer is TapGestureRecognizer tap)
            {
                tap.NumberOfTapsRequired = 1;
            }
        }
    }
}
