using DefineLibs.Classes;
using DefineLibs.EnumDefines;
using DefineLibs.IFaceDefines;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using System.Threading;

namespace XFGpsLibs.Utils
{
#if WINDOWS || ANDROID
    public class GpsRunnerWinUI : IGpsWnd
    {
        private CancellationTokenSource Cancel;
        public int TimeOutSeconds { get; } = 20;
        public GpsRunnerWinUI()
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

        public async Task<bool> IsOpenedGps(IWndMethods wndMethods)
        {
            bool result;
            if (DeviceInfo.Platform == DevicePlatform.WinUI)
            {
                if (wndMethods == null)
                    return false;
                result = await wndMethods.IsGpsOpened();
            }
            else
            {
                return false;
            }

            return result;

        }

        private async Task<IGpsLocationResult> GetCurrentLocationPrivate(GeolocationAccuracy ga, IWndMethods wndMethods, int timeOutSeconds)
        {
            IGpsLocationResult result = new GpsLocationResult();
            try
            {
                CancelProcess();
                var request = new GeolocationRequest(ga, TimeSpan.FromSeconds(timeOutSeconds));
                if (DeviceInfo.Platform == DevicePlatform.WinUI)
                {
                    if (wndMethods != null)
                    {
                        var IsGpsOpened = await wndMethods.IsGpsOpened();
                        if (!IsGpsOpened)
                        {
                            IsGetFailed(result, GpsLocationResultType.GpsClosed, "GpsXFs.GetCurrentLocationPrivate GpsClosed");
                            return result;
                        }
                    }
                }
                var cx = Cancel;
                var location = await Microsoft.Maui.Devices.Sensors.Geolocation.GetLocationAsync(request, cx.Token);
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

        private async Task GetCurrentLocationPrivate(GeolocationAccuracy ga, IWndMethods wndMethods, IGpsLocationResult result, int timeOutSeconds)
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

                if (DeviceInfo.Platform == DevicePlatform.WinUI)
                {

                    if (wndMethods != null)
                    {
                        var IsGpsOpened = await wndMethods.IsGpsOpened();
                        if (!IsGpsOpened)
                        {
                            IsGetFailed(result, GpsLocationResultType.GpsClosed, "GpsXFs.GetCurrentLocationPrivate GpsClosed");
                            return;
                        }
                    }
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

        [Obsolete("Maui 不再使用 timeOutSeconds 參數，改用 TimeOutSeconds 成員 GetCurrentLocation(IWndMethods, object)", true)]
        public async Task<IGpsLocationResult> GetCurrentLocation(IWndMethods wndMethods, object geolocationAccuracy, int timeOutSeconds)
        {
            if (geolocationAccuracy is Microsoft.Maui.Devices.Sensors.GeolocationAccuracy gea)
            {
                var result = await GetCurrentLocationPrivate(gea, wndMethods, timeOutSeconds);
                return result;
            }
            return null;
        }

        [Obsolete("Maui 不再使用 timeOutSeconds 參數，改用 TimeOutSeconds 成員 GetCurrentLocation(IWndMethods, IGpsLocationResult, object)", true)]
        public async Task GetCurrentLocation(IWndMethods wndMethods, IGpsLocationResult result, object geolocationAccuracy, int timeOutSeconds)
        {
            if (geolocationAccuracy is Microsoft.Maui.Devices.Sensors.GeolocationAccuracy gea)
            {
                await GetCurrentLocationPrivate(gea, wndMethods, result, timeOutSeconds);
            }
        }

        public async Task<IGpsLocationResult> GetCurrentLocation(IWndMethods wndMethods, object geolocationAccuracy)
        {
            if (geolocationAccuracy is Microsoft.Maui.Devices.Sensors.GeolocationAccuracy gea)
            {
                var result = await GetCurrentLocationPrivate(gea, wndMethods, TimeOutSeconds);
                return result;
            }
            return null;
        }

        public async Task GetCurrentLocation(IWndMethods wndMethods, IGpsLocationResult result, object geolocationAccuracy)
        {
            if (geolocationAccuracy is Microsoft.Maui.Devices.Sensors.GeolocationAccuracy gea)
            {
                await GetCurrentLocationPrivate(gea, wndMethods, result, TimeOutSeconds);
            }
        }

    }
#endif
}
