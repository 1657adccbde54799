/*
 * Opens the system app-details settings screen for a given package, addressed as a "package:" URI,
 * started in a new task from the application context.
 */
using Android.Content;
using Android.Provider;
using DefineLibs.IFaceDefines;

namespace BusStop.Platforms.Android.Utils.XLibs
{
  public class AppSettingInterface : IAppSettingInterface
    {
        public void OpenAppSetting(string packageName)
        {
            Intent i = new Intent(Settings.ActionApplicationDetailsSettings);
            i.AddFlags(ActivityFlags.NewTask);
            global::Android.Net.Uri uri = global::Android.Net.Uri.FromParts("package", packageName, null);
            i.SetData(uri);
            var ctx = global::Android.App.Application.Context;
            if (ctx != null)
                ctx.StartActivity(i);
        }
    }
}
