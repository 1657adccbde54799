/*
 * Answers two connectivity questions from the MAUI Connectivity API on each call and keeps no
 * state.
 */
using System.Linq;
using DefineLibs.IFaceDefines;
using Microsoft.Maui.Networking;

namespace QLibUI.Utils.Webs
{
    //網路狀態判斷
    public class XFNet : IXFNet
    {
        public XFNet()
        {

        }

        /// <summary>
        /// Only full Internet access counts. ConstrainedInternet, Local, None and Unknown all
        /// return false.
        /// </summary>
        public bool IsNetConnected()
        {
            if (Connectivity.Current.NetworkAccess == NetworkAccess.Internet)
            {
                return true;
            }
            return false;
        }

        public bool IsWifiConnected()
        {
            // True whenever a WiFi profile is listed, even if that link has no internet access.
            if (Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi))
            {
                return true;
            }
            return false;
        }

    }
}
