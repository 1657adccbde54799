/*
 * Implements IAndroidMethods with Android-only app control: ending the process, with or without
 * finishing the current MAUI activity, checking whether GPS is on and opening the location
 * settings screen, and unregistering a broadcast receiver. Each close variant ends by killing the
 * app's own process, so no code after the call runs.
 */
using Android.App;
using Android.Locations;
using Android.OS;
using DefineLibs.IFaceDefines;

#pragma warning disable CA1416 // 이 호출 사이트는 모든 플랫폼에서 접근할 수 있습니다.
namespace BusStop.Platforms.Android.Utils.XLibs
{
  /// <summary>
  /// 메서드를 정의 합니다.
  /// </summary>
  public class AndroidMethods : IAndroidMethods
  {
      public void CloseApp()
      {
          global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
      }

      /// <summary>
      /// Finishing the activity first lets its normal finish path start before the process is
      /// killed.
      /// </summary>
      public void CloseApp(bool activityFinish)
      {
          if (activityFinish)
          {
              var mainActivity = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
              if (mainActivity != null)
              {
                  if (mainActivity is Activity activity)
                      activity.Finish();
              }
          }
          global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
      }

      /// <summary>
      /// FinishAndRemoveTask also removes the task from the recent-apps list before the process
      /// ends.
      /// </summary>
      public void CloseAppFinishAndRemoveTask()
      {
          var mainActivity = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
          if (mainActivity != null)
          {
              if (mainActivity is Activity activity)
                  activity.FinishAndRemoveTask();
          }
          global::Android.OS.Process.KillProcess(global::Android.OS.Process.MyPid());
      }

      public void OpenGpsSettings()
      {
          var ctx = global::Android.App.Application.Context;
          if (ctx == null)
              return;

          if (ctx.GetSystemService(global::Android.Content.Context.LocationService) is LocationManager lm)
          {
              if (lm == null)
                  return;
              // The settings screen opens only when the "gps" provider is off. Nothing happens
              // when it is already on.
              if (!lm.IsProviderEnabled("gps"))
              {
#pragma warning disable CA1416 // 이 호출 사이트는 모든 플랫폼에서 접근할 수 있습니다.
                  // The NewTask flag is needed because the activity is started from the
                  // application context rather than from an activity.
                  ctx.StartActivity(new global::Android.Content.Intent(global::Android.Provider.Settings.ActionLocationSourceSettings).AddFlags(global::Android.Content.ActivityFlags.NewTask));
#pragma warning restore CA1416 // 이 호출 사이트는 모든 플랫폼에서 접근할 수 있습니다.
              }
          }
      }

      public bool IsGpsOpened()
      {
          var ctx = global::Android.App.Application.Context;

          var lm = (LocationManager)ctx.GetSystemService(global::Android.Content.Context.LocationService)!;
          if (lm is null)
              return false;

          return (lm.IsProviderEnabled("gps"));
      }

      public void UnregisterReceiver(object? receiver)
      {
          var ctx = global::Android.App.Application.Context;
          if (ctx == null)
              return;
          if (receiver == null)
              return;
          // Objects that are not a BroadcastReceiver are ignored silently.
          if (receiver is global::Android.Content.BroadcastReceiver br)
          {
              ctx.UnregisterReceiver(br);
          }
      }

      public static void StrictModePolicy(bool vmPolicyPenaltyDeath)
      {
      }
  }
}
#pragma warning restore CA1416 // 이 호출 사이트는 모든 플랫폼에서 접근할 수 있습니다.
