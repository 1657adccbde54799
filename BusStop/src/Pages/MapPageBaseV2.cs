using BusStop.HKTrafficLibs;
using BusStop.HKTrafficLibs.MapsuiMaui;
using HKTrafficFaceLibs.FaceLibs.Faces;
using Mapsui;
using Mapsui.UI.Maui;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using QLibUI.Utils;
using System;
using IxraTec.ForAllLibs;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using System.Threading.Tasks;
using TrafficMapLibs.MapLibs.Runtimes;
using TrafficMapLibs.MapLibs.Views;
using SRuntime.Runtimes;

using TTimer = QLibUI.Utils.CanStopTimer;


#if WINDOWS
using WinSize = Windows.Graphics.SizeInt32;
using WinDisplayInformation = Windows.Graphics.Display.DisplayInformation;
using WinApplicationView = Windows.UI.ViewManagement.ApplicationView;
using WinViewMode = Windows.UI.ViewManagement.ApplicationViewMode;
using PlatformView = Microsoft.UI.Xaml.FrameworkElement;
using DisplayInformation = Windows.Graphics.Display.DisplayInformation;
#elif ANDROID
using Android.Runtime;
using Android.Views;
using Microsoft.Maui.Platform;
using PlatformView = Android.Views.View;
using DisplayInformation = Android.Hardware.Display.DisplayManager;
using AndroidCanvas = Android.Graphics.Canvas;
#endif

using MColor = Microsoft.Maui.Graphics.Color;
using XSize = Microsoft.Maui.Graphics.Size;
using XPath = Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.Application;

using System.Threading;
using Microsoft.Maui.Platform;

using View = Microsoft.Maui.Controls.View;
#if ANDROID

using Application = Android.App.Application;
using Android.Graphics;
using Android.App;
#endif


namespace BusStop.Pages
{
    public class MapPageBaseV2 : MapMasterPageBaseV2
    {


        protected void OnSizeAllocatedNearby(double width, double height)
        {

            if (_Width != width || _Height != height)
            {
                _Width = width;
                _Height = height;
                if (!double.IsNaN(_Height) && _Height > 0)
                {
                    var heightUnit = _Height / 100;
                    if (heightUnit > 0)
                    {
                        Views1Height = heightUnit * HeightPercent;
                    }
                }
            }
        }

        /// <summary>
        /// 點選地圖，要隱藏先前顯示的 Callouts
        /// </summary>
        protected void OnMapClickedBase(object sender, MapClickedEventArgs e)
        {
            if (sender is MapView mapView)
            {
                if (e.NumOfTaps > 1)
                {
                    return;
                }

                //關閉 Callout
                mapView.HideCallouts();
                mapView.RefreshGraphics();
                e.Handled = true;
            }
        }



        readonly RtsControl rtsControl = new RtsControl(Rt.Ins);



        public MapPageBaseV2() : base(true)
        {
            try
            {
                if (DeviceInfo.Platform == DevicePlatform.WinUI)
                {
                    //焦點不見時的改變
                    this.Disappearing += OnWinUIDisappearing;
                }
            }
            catch { }
        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

        }


        protected bool ConfigureAwait { get; } = false;


        protected override double AppDeviceParamsHeight => AppHelper.HeightPixel;


        protected override RtsControl RtsCtrl => rtsControl;




        protected override void GpsXFsCancelProcess()
        {

            if (AppHelper.Platforms.Android && Rt.Ins.InsGpsAndroid != null)
            {
                Rt.Ins.InsGpsAndroid.CancelProcess();
            }



        }

        protected CanStopTimer Timer { get; } = new();

        protected bool IsRunTimer { get; set; } = true;


        protected override MapSuiRunner MapRun { get; } = new MapSuiNearbyStop();





        /// <summary>
        /// 返回 
        /// </summary>
        protected async Task GoBack(bool popAsync, bool onBackKey)
        {
            await Task.WhenAny(Rt.Ins.UIAsync(async () =>
            {
                GpsXFsCancelProcess();

                IsRunTimer = false;

                Timer?.Stop();

                if (onBackKey)
                {
                    await Task.Delay(100);
                }

                await Task.Delay(100); //讓 Timer 有時間離線

                await Task.WhenAny(Rt.Ins.UIAsync(async () =>
                {
                    if (onBackKey)
                    {
                        DestorySNearbyMap();
                    }

                    await Task.Delay(100);

                    await Task.WhenAny(Rt.Ins.UIAsync(async () =>
                    {
                        if (UsePopAsync)
                        {
                            if (DeviceInfo.Idiom == DeviceIdiom.Watch)
                            {
                                if (popAsync)
                                {
                                    await Navigation.PopAsync(true);
                                    await Task.Delay(100);//讓畫面離開
                                }
                            }
                            else
                            {
                                if (popAsync)
                                {
                                    await Navigation.PopAsync();
                                    await Task.Delay(100);//讓畫面離開
                                }
                            }
                        }
                    }));
                }));
            }));


        }


        /// <summary>
        /// 離線
        /// </summary>
        void OnSleepThis()
        {
            Rt.Ins.UIMainThread(async () =>
            {

                await Task.WhenAny(Rt.Ins.UIAsync(async () =>
                {
                    if (DeviceInfo.Platform == DevicePlatform.WinUI ||
                    DeviceInfo.Platform == DevicePlatform.Android
                    )
                    {
                        await Task.WhenAny(Rt.Ins.UIAsync(async () =>
                        {

                            IsRunTimer = false;

                            GpsXFsCancelProcess();

                            Timer?.Stop();

                            await Task.WhenAny(Rt.Ins.UIAsync(async () =>
                            {

                                //離開時關閉
                                await Task.WhenAny(GoBack(false, false));

                            }));
                        }));
                    }
                }));
            });
        }


        protected override async void OnWinUIDisappearing(object sender, EventArgs e)
        {
            try
            {
                await Task.WhenAny(UIHelper.UIAsync(this, () =>
                {
                    OnSleepThis();
                }));
            }
            catch { }

            base.OnDisappearing();
        }

        protected override void ReCreateTimer(Action timerTick)
        {
            SRunBase.UIMainThread(async () =>
            {
                await Task.WhenAny(SRunBase.UIAsync(() =>
                {
                    if (!AppHelper.Platforms.WinUI)
                    {
                        Timer.Create(this, timerTick);
                    }
                }));
            });
        }

        void OnResume(Action timerTick)
        {

            if (DeviceInfo.Platform == DevicePlatform.WinUI)
            {
                //Windows 用 不監聽事件
                CreateTimer(false, timerTick);
                return;
            }

            CreateTimer(true, timerTick);
        }

        void CreateTimer(bool run, Action timerTick)
        {
            IsRunTimer = run;
        }



        /// <summary>
        /// 顯示時重新取得定時通知更新數值
        /// </summary>
        protected async Task OnAppearingChild(MapView mapView, Action timerTick)
        {
            try
            {


                mapView?.Refresh(ChangeType.Continuous);

                //計數器
                OnResume(timerTick);


                await Task.Run(() =>
                {
                });

                await Task.Run(() =>
                {
                });
            }
            catch { }
        }


        #region SleepThis            
        protected async Task OnDisappearingChild()
        {
            try
            {
                await Task.WhenAny(UIHelper.UIAsync(this, () =>
                {
                    //離線
                    OnSleepThis();
                }));
            }
            catch { }
        }









        #endregion




    }
}
