/*
 * Supplies the per-app web and store addresses: Parse fills six string properties from an
 * AppProjectName value. It keeps no other state, so the properties hold whatever the last Parse
 * call wrote, and they are null until Parse has run at least once.
 */
using DefineLibs.EnumDefines;

namespace IxraTec.ForAllLibs
{
    public class AppStoreSettings
    {
        public string UrlBase { get; private set; }

        public string UrlManualHead { get; private set; }

        public string UrlPrivacyPolicyHead { get; private set; }

        public string UrlTermsHead { get; private set; }

        public string UrlWindowsStorePage { get; private set; }

        public string UrlGooglePlayDevHome { get; private set; }

        /// <summary>
        /// HKTraffic is the only case with its own set. Every other enum value falls to default and
        /// gets the bus-stop set, so a new project value needs its own case to get different links.
        /// </summary>
        public void Parse(AppProjectName projectName)
        {
            switch (projectName)
            {
                case AppProjectName.HKTraffic:
                    UrlBase = "https://sites.google.com/view/";
                    // The HKTraffic heads end with a hyphen and the default heads do not, so code
                    // that joins extra text onto a head gets differently shaped results for the
                    // two sets.
                    UrlManualHead = "hktraffic-user-manual-";
                    UrlPrivacyPolicyHead = "hktraffic-privacy-policy-";
                    UrlTermsHead = "hktraffic-terms-";
                    UrlWindowsStorePage = "ms-windows-store://pdp/?productid=YOUR_HKTRAFFIC_PRODUCT_ID";
                    UrlGooglePlayDevHome = "https://play.google.com/store/apps/details?id=com.britezo.hktraffic";
                    break;

                default:
                    UrlBase = "https://sites.google.com/view/";
                    UrlManualHead = "busstophkusersmanual";
                    UrlPrivacyPolicyHead = "busstophkprivacypolicy";
                    UrlTermsHead = "busstophkterms";
                    UrlWindowsStorePage = "ms-windows-store://pdp/?productid=YOUR_BUSSTOP_PRODUCT_ID";
                    UrlGooglePlayDevHome = "https://play.google.com/store/apps/details?id=com.britezo.busstop";
                    break;
            }
        }
    }
}
