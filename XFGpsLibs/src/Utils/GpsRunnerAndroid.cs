using DefineLibs.Classes;
using DefineLibs.EnumDefines;
using DefineLibs.IFaceDefines;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using System.Threading;

namespace XFGpsLibs.Utils
{
#if WINDOWS || ANDROID
    public class GpsRunnerAndroid : IGpsAndroid
    {
        private CancellationTokenSource Cancel;
        public int TimeOutSeconds { get; set; } = 20;
        public GpsRunnerAndroid()
        {
            Cancel = new();
        }

        public void CancelProcess()
        {
            if (Cancel == null)
                return;
            if (!Cancel.IsCancellationRequested)
            {
                var cx = Interlocked.Exchange(ref Cancel, new CancellationTokenSource());
                cx.Cancel();
            }
        }

        public bool IsOpenedGps(IAndroidMethods androidMethods)
        {
            bool result = false;
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                if (androidMethods == null)
                    return false;
                result = androidMethods.IsGpsOpened();
            }
            return result;
        }

        private async Task<IGpsLocationResult> GetCurrentLocationPrivate(GeolocationAccuracy ga, IAndroidMethods androidMethods, int timeOutSeconds)
        {
            IGpsLocationResult result = new GpsLocationResult();
            try
            {
                CancelProcess();
                var request = new GeolocationRequest(ga, TimeSpan.FromSeconds(timeOutSeconds));
                bool IsGpsOpened = false;

                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    if (androidMethods != null) IsGpsOpened = androidMethods.IsGpsOpened();
                    if (!IsGpsOpened)
                    {
                        IsGetFailed(result, GpsLocationResultType.GpsClosed, "GpsXFs.GetCurrentLocationPrivate GpsClosed");
                        return result;
                    }
                }
                else
                {
                    return null;
                }

                var cx = Cancel;
                var location = await Geolocation.GetLocationAsync(request, cx.Token);
                if (location != null)
                {
                    result.Location = new LocationLatLon() { Latitude = location.Latitude, Longitude = location.Longitude, IsFromMockProvider = location.IsFromMockProvider };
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
                return result;
            }
            catch
            {
                IsGetFailed(result, GpsLocationResultType.Error, "GpsXFs.GetCurrentLocationPrivate GetCurrentLocationPrivate error");
            }
            return result;
        }

        private async Task GetCurrentLocationPrivate(GeolocationAccuracy ga, IAndroidMethods androidMethods, IGpsLocationResult result, int timeOutSeconds)
        {
            try
            {
                CancelProcess();
                if (result == null)
                {
                    IsGetFailed(result, GpsLocationResultType.Error, "GpsXFs.GetCurrentLocationPrivate GetCurrentLocationPrivate error");
                    return;
                }
                var request = new GeolocationRequest(ga, TimeSpan.FromSeconds(timeOutSeconds));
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
                    return;
                }

                var cx = Cancel;
                var location = await Geolocation.GetLocationAsync(request, cx.Token);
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

        private void IsGetFailed(IGpsLocationResult result, GpsLocationResultType type, string log)
        {
            if (result != null)
                result.ResultType = type;
            CancelProcess();
        }


        [Obsolete("Maui 不再使用 timeOutSeconds 參數，改用 TimeOutSeconds 成員 GetCurrentLocation(IAndroidMethods, object)", true)]
        public async Task<IGpsLocationResult> GetCurrentLocation(IAndroidMethods androidMethods, object geolocationAccuracy, int timeOutSeconds)
        {
            if (geolocationAccuracy is Microsoft.Maui.Devices.Sensors.GeolocationAccuracy gea)
            {
                var result = await GetCurrentLocationPrivate(gea, androidMethods, timeOutSeconds);
                return result;
            }
            return null;
        }

        [Obsolete("Maui 不再使用 timeOutSeconds 參數，改用 TimeOutSeconds 成員 GetCurrentLocation(IAndroidMethods, IGpsLocationResult, object)", true)]
        public async Task GetCurrentLocation(IAndroidMethods androidMethods, IGpsLocationResult result, object geolocationAccuracy, int timeOutSeconds)
        {
            if (geolocationAccuracy is Microsoft.Maui.Devices.Sensors.GeolocationAccuracy gea)
            {
                await GetCurrentLocationPrivate(gea, androidMethods, result, timeOutSeconds);
            }
        }

        public async Task<IGpsLocationResult> GetCurrentLocation(IAndroidMethods androidMethods, object geolocationAccuracy)
        {
            if (geolocationAccuracy is Microsoft.Maui.Devices.Sensors.GeolocationAccuracy gea)
            {
                var result = await GetCurrentLocationPrivate(gea, androidMethods, TimeOutSeconds);
                return result;
            }
            return null;
        }

        public async Task GetCurrentLocation(IAndroidMethods androidMethods, IGpsLocationResult result, object geolocationAccuracy)
        {
            if (geolocationAccuracy is Microsoft.Maui.Devices.Sensors.GeolocationAccuracy gea)
            {
                await GetCurrentLocationPrivate(gea, androidMethods, result, TimeOutSeconds);
            }
        }
    }
#endif
}
