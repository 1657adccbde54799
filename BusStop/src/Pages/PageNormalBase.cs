
namespace BusStop.Pages;


[Microsoft.Maui.Controls.Xaml.XamlCompilation(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public class PageNormalBase:ContentPage
{
    public PageNormalBase()
    {
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    /// <summary>
    /// Called once the page has been built; a page overrides it to make its view model and load.
    /// </summary>
    protected virtual void PageCreateOk()
    {
    }
    /// <summary>
    /// Called to load the page for a main-menu entry.
    /// </summary>
    public virtual void OnPageLoadWithMenu(HKTrafficFaceLibs.FaceLibs.ResMenuTraffices menu)
    {
    }

    protected double W { get; set; }
    protected double H { get; set; }
    protected Orientations Orientation { get; set; }
    /// <summary>
    /// Subclasses call this with the allocated size to keep W, H and Orientation current.
    /// </summary>
    protected void OnChildSizeAllocated(double width, double height)
    {
        try
        {
            if (width != W || height != H)
            {
                W = width;
                H = height;
            }
            // Square sizes (width equal to height) fall through to Portrait, and the orientation
            // is reassigned on every call, even when the size is unchanged.
            if (width > height)
            {
                Orientation = Orientations.Landscape;
            }
            else
            {
                Orientation = Orientations.Portrait;
            }
        }
        catch
        {
        }
    }   
}
