/*
 * Gathers static Android helpers: the SDK level as an enum or int, the application context and
 * current MAUI activity, display density and font scale, and a notification permission check. The
 * display and font getters read resources from the app context, fall back to system resources, and
 * return 1 when neither gives a value, so a result can be multiplied without a null check.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Microsoft.Maui.ApplicationModel;

namespace BusStop.Platforms.Android.Utils.XLibs;

public class Kits
{
    #region
    private global::Android.Content.Context ContextM { get; set; }

    public Kits(Context context)
    {
        ContextM = context;
    }

    public static BuildVersionCodes SdkInt => Build.VERSION.SdkInt;

    public static int BuildVersionCodesToInt(BuildVersionCodes src) => (int)src;

    public static int SdkIntToInt() => BuildVersionCodesToInt(SdkInt);

    public static Context AppContext => global::Android.App.Application.Context;

    public static Activity? CurrentActivity => global::Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;

    public static Java.Lang.Class Convert(Type typeofClass) => Java.Lang.Class.FromType(typeofClass);

    /// <summary>
    /// Falls back to system resources when there is no application context.
    /// </summary>
    static Resources? AppResources => AppContext == null ? Resources.System : AppContext.Resources;

    public static DisplayMetrics? AppDisplayMetrics => AppResources?.DisplayMetrics;

    /// <summary>DisplayMetrics의 밀도 값을 제공합니다.</summary>
    public static float DisplayMetrics_Density()
    {
        if (AppDisplayMetrics is null) return 1F;
        return AppDisplayMetrics.Density;
    }

    /// <summary>글꼴 배율을 제공합니다.</summary>
    public static float FontScale()
    {
        if (AppResources is null) return 1F;
        if (AppResources.Configuration is null) return 1F;
        return AppResources.Configuration.FontScale;
    }

    /// <summary>Android 디스플레이 밀도로 조정되는 메트릭</summary> 
    public static float ScaledDensity()
    {
        if (AppResources is null) return 1F;
        if (AppResources.DisplayMetrics is null) return 1F;
        return AppResources.DisplayMetrics.ScaledDensity;
    }
    #endregion

    /// <summary>
    /// Returns true only when a PostNotifications request was issued. The check sets result inside
    /// RunOnUiThread, which runs at once only on the UI thread. From any other thread the method
    /// returns before the callback runs, so it returns false.
    /// </summary>
    public static bool CheckPostNotificationsPermission()
    {
        bool result = false;
        var ctx = CurrentActivity;
        if (ctx != null)
        {
            Activity? activity = ctx;
            string[] notiPermission = new string[] { global::Android.Manifest.Permission.PostNotifications };

            activity.RunOnUiThread(() =>
            {
                if (activity.CheckSelfPermission(global::Android.Manifest.Permission.PostNotifications) != global::Android.Content.PM.Permission.Granted)
                {
                    // Request code 0 identifies this request in the activity's permission-result
                    // callback.
                    activity.RequestPermissions(notiPermission, 0);
                    result = true;
                }
                else
                {
                    result = false;
                }
            });
        }
        return result;
    }

}
