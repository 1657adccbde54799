namespace GuiView.Libs;

/// <summary>
/// Values the pages compare against when they style themselves.
/// </summary>
public static class GuiViewConstants
{
    /// <summary>
    /// The theme a page checks for to pick its light resources (any other theme gets the dark
    /// ones).
    /// </summary>
    public const AppTheme LightTheme = AppTheme.Light;
}
