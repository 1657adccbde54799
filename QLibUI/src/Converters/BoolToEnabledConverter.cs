namespace QLibUI.Utils.Converters
{
    /// <summary>
    /// A bool passes through as IsEnabled; anything that is not true gives false (as
    /// BoolToVisibleConverter does for IsVisible).
    /// </summary>
    public class BoolToEnabledConverter : BoolToVisibleConverter
    {
    }
}
