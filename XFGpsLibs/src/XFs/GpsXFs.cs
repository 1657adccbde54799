/*
 * Requests one device location through MAUI Geolocation, first checking through caller-supplied
 * platform helpers that GPS is switched on, and reports the outcome as a GpsLocationResultType on
 * an IGpsLocationResult. Both public GetCurrentLocation overloads unwrap the accuracy argument and
 * hand off to a matching private worker, one returning a new result object and one filling a
 * result the caller passes in. The workers share a single CancellationTokenSource: each request
 * cancels any earlier request still pending, and each outcome cancels and replaces the source
 * again. The class is marked obsolete as an error, so any code that references it fails to
 * compile.
 */
using DefineLibs.IFaceDefines;
using DefineLibs.Classes;
using DefineLibs.EnumDefines;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Devices;
using System.Threading;

namespace XFGpsLibs.XFs
{
    [Obsolete("Maui 已不再使用, 改用 Utils.GpsRunner[PlatformName]", true)]
    public class GpsXFs : IGps
    {
        /// <summary>
        /// Source whose token the pending GetLocationAsync call uses; it is replaced rather than
        /// reused once cancelled.
        /// </summary>
        private CancellationTokenSource Cancel;
        public GpsXFs()
        {
            Cancel = new();
        }

        public void CancelProcess()
        {
            if (Cancel == null)
                return;
            if (!Cancel.IsCancellationRequested)
            {
                // Swapping in a fresh source before cancelling the old one gives the next request
                // an uncancelled token, while code that captured the old token sees it cancelled;
                // Interlocked makes the swap atomic, so two concurrent callers each get a distinct
                // old source.
                var cx = Interlocked.Exchange(ref Cancel, new CancellationTokenSource());
                cx.Cancel();
            }
        }

        public async Task<bool> IsOpenedGps(IAndroidMethods androidMethods, IUwpMethods uwpMethods)
        {
            bool result;
            // Every non-Android platform falls to the second helper; a null helper on either
            // branch reports GPS as off.
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                if (androidMethods == null)
                    return false;
                result = androidMethods.IsGpsOpened();
            }
            else
            {
                if (uwpMethods == null)
                    return false;
                result = await uwpMethods.IsGpsOpened();
            }

            return result;

        }

        private async Task<IGpsLocationResult> GetCurrentLocationPrivate(Microsoft.Maui.Devices.Sensors.GeolocationAccuracy ga, IAndroidMethods androidMethods, IUwpMethods uwpMethods, int timeOutSeconds = 10)
        {
            IGpsLocationResult result = new GpsLocationResult();
            try
            {
                // Cancels a lookup started by an earlier call on this instance, so a newer call
                // supersedes an older one still awaiting.
                CancelProcess();
                // Example: the default timeOutSeconds of 10 gives a request that waits up to 10
                // seconds.
                var request = new Microsoft.Maui.Devices.Sensors.GeolocationRequest(ga, TimeSpan.FromSeconds(timeOutSeconds));
                bool IsGpsOpened = false;

                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    // On Android a missing helper leaves IsGpsOpened false, so the call ends as
                    // GpsClosed without querying the device.
                    if (androidMethods != null) IsGpsOpened = androidMethods.IsGpsOpened();
                    if (!IsGpsOpened)
                    {
                        IsGetFailed(result, GpsLocationResultType.GpsClosed, "GpsXFs.GetCurrentLocationPrivate GpsClosed");
                        return result;
                    }
                }
                else
                {
                    // Unlike Android, a null helper here skips the check and goes straight to the
                    // location lookup.
                    if (uwpMethods != null)
                    {
                        IsGpsOpened = await uwpMethods.IsGpsOpened();
                        if (!IsGpsOpened)
                        {
                            IsGetFailed(result, GpsLocationResultType.GpsClosed, "GpsXFs.GetCurrentLocationPrivate GpsClosed");
                            return result;
                        }
                    }
                }


                // The token is read once before awaiting, so the lookup stays tied to this source
                // even after CancelProcess swaps the field.
                var cx = Cancel;
                var location = await Geolocation.GetLocationAsync(request, cx.Token);
                if (location != null)
                {
                    result.Location = new LocationLatLon() { Latitude = location.Latitude, Longitude = location.Longitude, IsFromMockProvider = location.IsFromMockProvider };
                    // Despite its name, IsGetFailed also records success; its CancelProcess call
                    // retires the token this lookup used.
                    IsGetFailed(result, GpsLocationResultType.Success, $"GpsXFs.GetCurrentLocationPrivate " +
                        $"Latitude: {result.Location.Latitude}," +
                        $" Longitude: {result.Location.Longitude}," +
                        $" Altitude: {location.Altitude}");
                    return result;
                }
                else
                {
                    IsGetFailed(result, GpsLocationResultType.Failed, $"GpsXFs.GetCurrentLocationPrivate Failed!");
                }
                // Reached with ResultType Failed when the platform returned no location.
                return result;
            }
            catch
            {
                // Every exception ends here and is reported as Error instead of propagating to the
                // caller.
                IsGetFailed(result, GpsLocationResultType.Error, "GpsXFs.GetCurrentLocationPrivate GetCurrentLocationPrivate error");
            }
            return result;
        }

        private async Task GetCurrentLocationPrivate(Microsoft.Maui.Devices.Sensors.GeolocationAccuracy ga, IAndroidMethods androidMethods, IUwpMethods uwpMethods, IGpsLocationResult result, int timeOutSeconds = 10)
        {
            try
            {
                CancelProcess();
                // With no result object there is nothing to report into; IsGetFailed only cancels
                // the shared source and the method returns.
                if (result == null)
                {
                    IsGetFailed(result, GpsLocationResultType.Error, "GpsXFs.GetCurrentLocationPrivate GetCurrentLocationPrivate error");
                    return;
                }
                var request = new Microsoft.Maui.Devices.Sensors.GeolocationRequest(ga, TimeSpan.FromSeconds(timeOutSeconds));
                bool IsGpsOpened = false;

                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    if (androidMethods != null) IsGpsOpened = androidMethods.IsGpsOpened();
                    if (!IsGpsOpened)
                    {
                        IsGetFailed(result, GpsLocationResultType.GpsClosed, "GpsXFs.GetCurrentLocationPrivate GpsClosed");
                        return;
                    }
                }
                else
                {
                    if (uwpMethods != null)
                    {
                        IsGpsOpened = await uwpMethods.IsGpsOpened();
                        if (!IsGpsOpened)
                        {
                            IsGetFailed(result, GpsLocationResultType.GpsClosed, "GpsXFs.GetCurrentLocationPrivate GpsClosed");
                            return;
                        }
                    }
                }

                var cx = Cancel;
                var location = await Geolocation.GetLocationAsync(request,cx.Token);
                if (location != null)
                {
                    result.Location = new LocationLatLon() { Latitude = location.Latitude, Longitude = location.Longitude, IsFromMockProvider = location.IsFromMockProvider };
                    IsGetFailed(result, GpsLocationResultType.Success, $"GpsXFs.GetCurrentLocationPrivate " +
                        $"Latitude: {result.Location.Latitude}," +
                        $" Longitude: {result.Location.Longitude}," +
                        $" Altitude: {location.Altitude}");
                    return;
                }
                else
                {
                    IsGetFailed(result, GpsLocationResultType.Failed, $"GpsXFs.GetCurrentLocationPrivate Failed!");
                }
            }
            catch
            {
                IsGetFailed(result, GpsLocationResultType.Error, "GpsXFs.GetCurrentLocationPrivate GetCurrentLocationPrivate error");
            }
        }

        /// <summary>
        /// Sets the outcome when a result exists, then always cancels and replaces the shared
        /// source, so every finished or aborted request leaves a fresh token for the next one.
        /// </summary>
        private void IsGetFailed(IGpsLocationResult result, GpsLocationResultType type, string log)
        {
            if (result != null)
                result.ResultType = type;
            CancelProcess();
        }


        /// <summary>
        /// Accuracy arrives as object; any value that is not a MAUI GeolocationAccuracy, including
        /// null, yields a null result without touching the cancellation source.
        /// </summary>
        public async Task<IGpsLocationResult> GetCurrentLocation(IAndroidMethods androidMethods, IUwpMethods uwpMethods, object geolocationAccuracy, int timeOutSeconds = 10)
        {
            if (geolocationAccuracy is Microsoft.Maui.Devices.Sensors.GeolocationAccuracy gea)
            {
                var result = await GetCurrentLocationPrivate(gea, androidMethods, uwpMethods, timeOutSeconds);
                return result;
            }
            return null;
        }

        /// <summary>
        /// Same unwrapping, but fills the caller's result; a mismatched accuracy leaves that object
        /// unchanged.
        /// </summary>
        public async Task GetCurrentLocation(IAndroidMethods androidMethods, IUwpMethods uwpMethods, IGpsLocationResult result, object geolocationAccuracy, int timeOutSeconds = 10)
        {
            if (geolocationAccuracy is Microsoft.Maui.Devices.Sensors.GeolocationAccuracy gea)
            {
                await GetCurrentLocationPrivate(gea, androidMethods, uwpMethods, result, timeOutSeconds);
            }
        }

    }
}
