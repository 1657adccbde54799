/*
 * An empty class; its only member is a parameterless constructor, and it holds no state.
 */
using System.Runtime.CompilerServices;

using Android.Net;
using Android.Content;
using Android.OS;

namespace BusStop.Platforms.Android.Utils.XLibs
    {
    public class AndroidDebuger
        {
        public AndroidDebuger()
            {
            }
        }
    }
