/*
 * Supplies ILocalize with the full type name of Properties.Resources and the App type, both fixed
 * when the instance is created.
 */
using System;

using DefineLibs.IFaceDefines;

namespace BusStop.Platforms.Android.Utils
     {
     public class AppLocalize : ILocalize
          {
          public string ResourceFullName { get; private set; } = typeof(Properties.Resources).FullName;

          public Type AppOrMainPage { get; private set; } = typeof(App);
          }
     }
