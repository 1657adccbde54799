/*
 * Sets up the app at launch by creating resources, initializing both preference stores, applying
 * the font scale and choosing the root page. On sleep, the page currently shown is sent a
 * disappearing notification.
 */
using BusStop.HKTrafficLibs;
using IxraTec.ForAllLibs;

namespace BusStop
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            try
            {
                Rt.Ins.CreateRTRes();
                Prefers.Ins.Init();
                PrefersBus.Ins.Init();

                // Placed after Prefers.Ins.Init, so FontScale is read only once preferences are
                // initialized.
                Rt.ResetFixFontSizes(Prefers.Ins.FontScale);

                bool isAppShell = false;
                bool isNotNav = false;

                // With both flags false as set above, the root becomes a NavigationPage wrapping
                // MainPage.
                if (isNotNav)
                {
                    MainPage = new MainPage();
                    PushPageHelper.Ins.IsNavigationPage = false;
                }
                else
                {
                    if (isAppShell)
                        MainPage = new AppShell();
                    else
                        MainPage = new NavigationPage(new MainPage());
                }
            }
            catch { }
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnSleep()
        {
            base.OnSleep();

            // Sleeping does not raise disappearing on the visible page by itself, so it is sent
            // here; a null page is skipped.
            var page = PushPageHelper.GetCurrentPage();
            if (page != null)
            {
                page.SendDisappearing();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
        }
    }
}
