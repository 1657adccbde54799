/*
 * Zooms an image between its starting scale and that scale times a shared seed: single taps
 * alternate zooming in and restoring, and a double tap zooms in. Animations run through a
 * main-thread helper and last 200 ms on watch devices, 400 ms otherwise.
 */
using QLibUI.Utils.UIs;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;

namespace GuiView.Libs.Views;





[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TrafficSnapshotImageMapItemView : ContentView
{
    private double Scale_Image { get; set; }
    private static uint Length
    {
        get
        {
            if (AppHelper.Idioms.Watch)
            {
                return 200;
            }

            return 400;
        }
    }
    private int TapCount { get; set; }
    private double ScaleSeed { get; } = STraffic.STrafficLibs.RTRunner.Ins.ScaleImageSeed;

    public TrafficSnapshotImageMapItemView()
    {
        InitializeComponent();

        try
        {
            // Stores the starting scale that both zoom levels are based on; if reading it throws,
            // the base stays 0.
            Scale_Image = Img.Scale;
        }
        catch { }
    }

    private void Image_One_Tapped(object sender, EventArgs e)
    {
        try
        {
            UIHelper.UIMainThread(async () =>
            {
                // Even counts zoom in and odd counts restore; the reset below keeps the count at 0
                // or 1.
                if (TapCount % 2 == 0)
                {
                    await ScaleLarge();
                }
                else
                {
                    await ScaleNormal();
                }

                ++TapCount;
                if (TapCount >= 2)
                {
                    TapCount = 0;
                }
            });
        }
        catch { }
    }

    private void Image_Two_Tapped(object sender, EventArgs e)
    {
        try
        {
            UIHelper.UIMainThread(async () =>
            {
                // TapCount is left unchanged, so the next single tap may zoom in again.
                await Img.ScaleTo(Scale_Image * ScaleSeed, Length);
            });
        }
        catch { }
    }

    private async Task<bool> ScaleNormal()
    {
        return await Img.ScaleTo(Scale_Image, Length);
    }

    private async Task<bool> ScaleLarge()
    {
        return await Img.ScaleTo(Scale_Image * ScaleSeed, Length);
    }
}
