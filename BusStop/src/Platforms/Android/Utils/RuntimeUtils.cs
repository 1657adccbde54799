/*
 * Holds one shared instance, reached through Ins, with Android start-up and shutdown helpers.
 * AddServices stores Android implementations on the Rt.Ins fields and also registers them with the
 * MAUI dependency container. QuitApplication closes the app only when the main page is showing.
 * MinSdkIntConfigWorkManager gives an Android API level as a plain int.
 */
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using DefineLibs.Defines;
using DefineLibs.IFaceDefines;

using HKTrafficFaceLibs.FaceLibs.Faces;

using BusStop.Platforms.Android.Utils.XLibs;

using Microsoft.Extensions.DependencyInjection;

using BusStop.Platforms;

using GuiView.Libs.Models;

using EvroLio.Debuger;

using IxraTec.ForAllLibs;

using Microsoft.Maui.Hosting;
using BusStop.HKTrafficLibs.MapsuiMaui;
using Microsoft.Maui.ApplicationModel;

namespace BusStop.Platforms.Android.Utils
     {
     public class RuntimeUtils
          {
          static readonly RuntimeUtils Instance = new RuntimeUtils();
          public static RuntimeUtils Ins
              {
              get
                    {
                    return Instance;
                    }
              }

            public void AddServices(MauiAppBuilder builder)
                {
                // A null builder returns before anything is stored or registered, so Rt.Ins is
                // also left untouched.
                if(builder == null) { return; }

                // Each interface ends up with two objects: the one assigned to Rt.Ins here, and a
                // separate one that the container builds when the interface is first resolved.
                // State held by one is not seen through the other.
                HKTrafficLibs.Rt.Ins.InsAndroidMethods = new AndroidMethods();
                builder.Services.AddSingleton<IAndroidMethods, AndroidMethods>();

                HKTrafficLibs.Rt.Ins.InsAppSetting = new AppSettingInterface();
                builder.Services.AddSingleton<IAppSettingInterface, AppSettingInterface>();

                builder.Services.AddSingleton<ISearchAllDataItem, SearchAllDataItem>();

                builder.Services.AddSingleton<IMapSuiNearbyStop, MapSuiNearbyStop>();
                }

            public bool QuitApplication()
                {
                try
                    {
                    // The app quits only when the current page name equals the MainPage type name.
                    // On any other page, with no current Application, or when an exception is
                    // thrown, nothing happens.
                    string thisName = PushPageHelper.GetCurrentPageName();
                    string mainName = typeof(MainPage).Name;
                    if(thisName == mainName)
                        {
                        var app = Microsoft.Maui.Controls.Application.Current;

                        if(app != null)
                            {
                            app.Quit();
                            }
                        }
                    }
                catch
                    {
                    }

                // Returns false on every path, whether or not Quit was requested.
                return false;
                }

          /// <summary>
          /// BuildVersionCodes.S is API level 31 (Android 12), exposed as an int for comparison
          /// with the running SDK level.
          /// </summary>
          public int MinSdkIntConfigWorkManager { get; } = (int)global::Android.OS.BuildVersionCodes.S;

          }
     }
