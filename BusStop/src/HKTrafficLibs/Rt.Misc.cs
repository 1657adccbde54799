using HKTrafficFaceLibs.FaceLibs;
using IxraTec.ForAllLibs;
using QLibUI.Utils.UIs;

namespace BusStop.HKTrafficLibs
{
    // Members the MTR bus, search and settings pages call on Rt.
    public partial class Rt
    {
        /// <summary>
        /// Shown when a tapped item carries nothing the page can use.
        /// </summary>
        internal string Invalid => Res.Get("Invalid");

        /// <summary>
        /// The app's links (manual, terms, store pages) for this edition.
        /// </summary>
        private static AppStoreSettings StoreSettings
        {
            get
            {
                AppStoreSettings ss = new();
                ss.Parse(AppProjectName.BusStop);
                return ss;
            }
        }

        /// <summary>
        /// The app's page in the store it came from: the Microsoft Store on WinUI, Google Play
        /// elsewhere.
        /// </summary>
        private static string StorePageUrl => AppHelper.Platforms.WinUI
                                            ? StoreSettings.UrlWindowsStorePage
                                            : StoreSettings.UrlGooglePlayDevHome;

        /// <summary>
        /// Opens the disclaimer: the app's terms page on the web.
        /// </summary>
        internal Task UserDislcaimerGoTo(string fromPage)
        {
            AppStoreSettings ss = StoreSettings;
            return OpenUrl(ss.UrlBase + ss.UrlTermsHead);
        }

        /// <summary>
        /// Opens the user's manual on the web, in the language of the UI (tchi, schi or eng).
        /// </summary>
        internal Task UserManualGoTo(string fromPage)
        {
            AppStoreSettings ss = StoreSettings;
            string lang = STraffic.STrafficLibs.RTRunner.Ins.GetUICulture() switch
            {
                EvroLio.Utils.UICultureFlags.tChi => "tchi",
                EvroLio.Utils.UICultureFlags.sChi => "schi",
                _ => "eng",
            };
            return OpenUrl(ss.UrlBase + ss.UrlManualHead + lang);
        }

        /// <summary>
        /// Opens the app's store page, where its maker can be contacted.
        /// </summary>
        internal Task UserGoContact(string fromPage)
        {
            return OpenUrl(StorePageUrl);
        }

        /// <summary>
        /// Opens the app's store page, which lists what changed in each version.
        /// </summary>
        internal Task UserChangeHistoryGoTo(string fromPage)
        {
            return OpenUrl(StorePageUrl);
        }
    }
}
