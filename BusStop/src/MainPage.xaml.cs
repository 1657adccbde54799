/*
 * Serves as the start menu page for the transit app. The constructor loads the XAML, then queues
 * three steps through Rt.Ins.UIMainThread, each awaited before the next: page setup with a dark
 * theme, wiring the back image on non-phone idioms, and loading both preference stores on a worker
 * thread. Most Button*_Clicked handlers push one transit page through PushPageHelper.Ins, either
 * directly (CTB, KMB, LWB) or wrapped in UIMainThread and UIAsync. OnAppearing resets
 * IsPushPageCalled and ClickLocker, and OnDisappearing sets the flag again. The back path cancels
 * the GPS process and can close the whole app.
 */
namespace BusStop;

using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics.Text;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Extensions.DependencyInjection;

using TrafficDataLibs;
using TrafficDataLibs.BusLibs;
using IxraTec.ForAllLibs;
using HKTrafficFaceLibs.FaceLibs;

/// <summary>
///  大門部分
/// </summary>
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MainPage : ContentPage
{
    private string PN { get; } = "MainPage";

    /// <summary>
    /// Shared click lock for the page; OnAppearing and the CTB handler's catch release it, so a
    /// return to this page leaves it unlocked.
    /// </summary>
    private EvroLio.Utils.Classes.ObjectLocker ClickLocker { get; } =
        new EvroLio.Utils.Classes.ObjectLocker();

    /// <summary>
    /// InitializeComponent must run first, because the queued steps read XAML elements such as
    /// defaultView.
    /// </summary>
    public MainPage()
    {
        InitializeComponent();
        try
        {
            HKTrafficLibs.Rt.Ins.UIMainThread(async () =>
            {

                EvroLio.Utils.UICultureFlags UICulture =
                    STraffic.STrafficLibs.RTRunner.Ins.GetUICulture();

                // Each step is awaited before the next, so theme setup is done before handlers are
                // wired and preferences are loaded.
                await Task.WhenAll(HKTrafficLibs.Rt.Ins.UIAsync(this, () =>
                {

                    QLibUI.Utils.UIs.UIHelper.MainPageOnConstructor(this,
                        Microsoft.Maui.ApplicationModel.AppTheme.Dark, false);

                }));

                await Task.WhenAll(HKTrafficLibs.Rt.Ins.UIAsync(this, () =>
                {

                    // Only tablets, desktops and other non-phone idioms get the on-screen back
                    // image, because phones use their own back control.
                    if (!QLibUI.Utils.UIs.AppHelper.Idioms.Phone)
                    {

                        this.defaultView.Img.Clicked += OnButtonBackClicked;

                    }

                }));

                await Task.WhenAll(HKTrafficLibs.Rt.Ins.UIAsync(this, async () =>
                {

                    // Task.Run moves both preference Init calls off the UI thread, and they run in
                    // order: Prefers, then PrefersBus.
                    Task t = Task.Run(() =>
                    {

                        HKTrafficLibs.Prefers.Ins.Init();
                        HKTrafficLibs.PrefersBus.Ins.Init();

                    });

                    // Awaiting here keeps this UIAsync step pending until both preference stores
                    // have finished loading.
                    await Task.WhenAll(t);

                }));

            });
        }
        catch
        {

            // do nothing

        }

    }

    /// <summary>
    /// Handles the defaultView image tap: it awaits the button animation, then goes through the
    /// same close path as the hardware back button.
    /// </summary>
    private void OnButtonBackClicked(object? sender, EventArgs e)
    {
        try
        {

            HKTrafficLibs.Rt.Ins.UIMainThread(async () =>
            {

                await Task.WhenAll(HKTrafficLibs.Rt.Ins.UIAsync(this, async () =>
                {

                    // The pattern match skips the animation when the sender isn't an ImageButton,
                    // but the back action still runs.
                    if (sender is ImageButton imgButton)
                        await Task.WhenAll(QLibUI.Utils.UIs.UIHelper.ImageButtonAnimation(
                            imgButton));

                    // The bool result is discarded because the page is closing and nothing here
                    // reads it.
                    _ = this.OnBackButtonPressed();

                }));

            });
        }
        catch
        {

            // do nothing

        }

    }

    /// <summary>
    /// Set to true on the main thread when the page disappears and back to false each time it
    /// appears.
    /// </summary>
    private bool IsPushPageCalled { get; set; } = false;
    protected override void OnAppearing()
    {
        base.OnAppearing();

        try
        {
            this.IsPushPageCalled = false;

            // Releases any lock taken by an earlier click, so buttons respond again after
            // returning from a pushed page.
            EvroLio.Utils.Classes.ObjectLocker.UnLocked(this.ClickLocker);

        }
        catch { }

    }

    protected override void OnDisappearing()
    {

        try
        {

            // The flag is set inside a queued main-thread call, so it may change after
            // base.OnDisappearing has returned.
            QLibUI.Utils.UIs.UIHelper.UIMainThread(() =>
            {

                this.IsPushPageCalled = true;

            });

        }
        catch
        {

            // do nothing

        }

        base.OnDisappearing();

    }

    protected override bool OnBackButtonPressed()
    {

        try
        {
            QLibUI.Utils.UIs.UIHelper.UIMainThread(() =>
            {

                // The GPS work is cancelled before the base back handling and the app close, so no
                // location process outlives the page.
                HKTrafficLibs.Rt.Ins.GpsXFsCancelProcess();

                // Base-OnBackButtonPressed()
                base.OnBackButtonPressed();

                // InsAndroidMethods is null on other platforms, and there the app is not finished
                // from here.
                if (HKTrafficLibs.Rt.Ins.InsAndroidMethods != null)
                    HKTrafficLibs.Rt.Ins.InsAndroidMethods.CloseAppFinishAndRemoveTask();

            });
        }
        catch
        {

            // do nothing

        }

        // This return value comes from a second base call, made apart from the queued lambda.
        return base.OnBackButtonPressed();

    }

    /// <summary>
    /// Pushes the bus page for CTB with no preselected station; it runs directly and does not use
    /// the UIMainThread wrapper.
    /// </summary>
    private void ButtonCTB_Clicked(object sender, EventArgs e)
    {

        try
        {

            // A null station means the bus page opens without a starting stop.
            HKTrafficFaceLibs.FaceLibs.Station selectedStation = null;

            PushPageHelper.Ins.PushPage(new Pages.PageBus(company_id.CTB, selectedStation));

        }
        catch
        {

            // On failure, the click lock is released so the menu doesn't stay blocked.
            EvroLio.Utils.Classes.ObjectLocker.UnLocked(this.ClickLocker);

        }

    }

    private void ButtonNWFB_Clicked(object sender, System.EventArgs e)
    {

    }

    /// <summary>
    /// Same flow as CTB but for KMB; a failure is swallowed and the lock is not released.
    /// </summary>
    private void ButtonKMB_Clicked(object sender, EventArgs e)
    {
        try
        {

            HKTrafficFaceLibs.FaceLibs.Station selectedStation = null;

            PushPageHelper.Ins.PushPage(new Pages.PageBus(company_id.KMB, selectedStation));

        }
        catch
        {

            // do nothing

        }

    }

    /// <summary>
    /// Same flow for LWB, with a null station and no lock release on failure.
    /// </summary>
    private void ButtonLWB_Clicked(object sender, EventArgs e)
    {

        try
        {

            HKTrafficFaceLibs.FaceLibs.Station selectedStation = null;

            PushPageHelper.Ins.PushPage(new Pages.PageBus(company_id.LWB, selectedStation));

        }
        catch
        {

            // do nothing

        }

    }

    /// <summary>
    /// NLB uses its own page type, which takes only the company id and no station.
    /// </summary>
    private void ButtonNLB_Clicked(object sender, System.EventArgs e)
    {

        try
        {

            HKTrafficLibs.Rt.Ins.UIMainThread(async () =>
            {

                await Task.WhenAll(HKTrafficLibs.Rt.Ins.UIAsync(this, () =>
                {
#pragma warning disable CS0618

                    PushPageHelper.Ins.PushPage(new Pages.PageBusNLB2
                        (company_id.NLB));

#pragma warning restore CS0618
                }));

            });

        }
        catch
        {

            // do nothing

        }

    }

    /// <summary>
    /// Opens the MTR page through the same main-thread and UIAsync wrapper.
    /// </summary>
    private void ButtonMTR_Clicked(object sender, System.EventArgs e)
    {

        try
        {

            HKTrafficLibs.Rt.Ins.UIMainThread(async () =>
            {

                await Task.WhenAll(HKTrafficLibs.Rt.Ins.UIAsync(this, () =>
                {

#pragma warning disable CS0618

                    PushPageHelper.Ins.PushPage(new Pages.WinUIs.PageMTR());

#pragma warning restore CS0618

                }));

            });

        }
        catch
        {

            // do nothing

        }

    }

    /// <summary>
    /// Opens the light rail page with the same wrapper and warning suppression.
    /// </summary>
    private void ButtonLRT_Clicked(object sender, System.EventArgs e)
    {

        try
        {

            HKTrafficLibs.Rt.Ins.UIMainThread(async () =>
            {

                await Task.WhenAll(HKTrafficLibs.Rt.Ins.UIAsync(this, () =>
                {
#pragma warning disable CS0618

                    PushPageHelper.Ins.PushPage(new Pages.WinUIs.PageLRT());

#pragma warning restore CS0618

                }));

            });

        }
        catch
        {

            // do nothing

        }

    }

    /// <summary>
    /// The green minibus page gets the Gmb menu entry from ResMenuTraffices instead of a company
    /// id.
    /// </summary>
    private void ButtonGMB_Clicked(object sender, System.EventArgs e)
    {

        try
        {

            HKTrafficLibs.Rt.Ins.UIMainThread(async () =>
            {

                await Task.WhenAll(HKTrafficLibs.Rt.Ins.UIAsync(this, () =>
                {

#pragma warning disable CS0618

                    PushPageHelper.Ins.PushPage(new Pages.PageGmb(
                        ResMenuTraffices.Gmb));

#pragma warning restore CS0618

                }));

            });

        }
        catch
        {

            // do nothing

        }

    }

    /// <summary>
    /// Opens the search page.
    /// </summary>
    private void ButtonSearch_Clicked(object sender, System.EventArgs e)
    {

        try
        {

            HKTrafficLibs.Rt.Ins.UIMainThread(async () =>
            {

                await Task.WhenAll(HKTrafficLibs.Rt.Ins.UIAsync(this, () =>
                {

#pragma warning disable CS0618

                    PushPageHelper.Ins.PushPage(new Pages.WinUIs.PageSearch());

#pragma warning restore CS0618

                }));

            });

        }
        catch
        {

            // do nothing

        }

    }

    /// <summary>
    /// Opens the MTR bus page.
    /// </summary>
    private void ButtonMtrBus_Clicked(object sender, System.EventArgs e)
    {

        try
        {

            HKTrafficLibs.Rt.Ins.UIMainThread(async () =>
            {

                await Task.WhenAll(HKTrafficLibs.Rt.Ins.UIAsync(this, () =>
                {

#pragma warning disable CS0618

                    PushPageHelper.Ins.PushPage(new Pages.WinUIs.PageMtrBus());

#pragma warning restore CS0618

                }));

            });

        }
        catch
        {

            // do nothing

        }

    }

    /// <summary>
    /// Opens the settings page through the same wrapper; on failure nothing is shown.
    /// </summary>
    private void ButtonSettings_Clicked(object sender, System.EventArgs e)
    {

        try
        {

            HKTrafficLibs.Rt.Ins.UIMainThread(async () =>
            {

                await Task.WhenAll(HKTrafficLibs.Rt.Ins.UIAsync(this, () =>
                {

#pragma warning disable CS0618

                    PushPageHelper.Ins.PushPage(new Pages.PageSettings());

#pragma warning restore CS0618

                }));

            });

        }
        catch
        {

            // do nothing

        }

    }

}
