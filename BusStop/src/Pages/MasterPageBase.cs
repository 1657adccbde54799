using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Platform;

using Microsoft.Maui.Layouts;
using Microsoft.Maui.Controls.Shapes;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using BusStop.Platforms.Android.Utils.XLibs.Kits;



#if ANDROID
using Android.Widget;
using Microsoft.Maui.Platform;

using PlatformView = Android.Views.View;
#endif
using View = Microsoft.Maui.Controls.View;

namespace BusStop.Pages
{
    public abstract class MasterPageBase : ContentPage
    {

        protected Rect Rectangle { get; set; } = Rect.Zero;

        protected double Density { get; set; } = 1;

        protected float FontScaleAndroid { get; set; } = 1;


        protected float ScaledDensityAndroid { get; set; } = 1;



        public MasterPageBase()
        {

        }




        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }



        /// <summary>
        /// 螢幕的寬度
        /// </summary>
        protected double WidthScreen { get; private set; } = 0;

        /// <summary>
        /// 螢幕的高度
        /// </summary>
        protected double HeightScreen { get; private set; } = 0;

        protected DisplayRotation Rotate => AppHelper.Rotation;

        protected DisplayOrientation Orientation => AppHelper.Orientation;

        protected EnumDefs.DeviceSizeTypes SizeTypes { get; set; }


        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            try
            {
                if (width != WidthScreen || height != HeightScreen)
                {
                    WidthScreen = width;
                    HeightScreen = height;
                }

                Rectangle = new Rect(0, 0, WidthScreen, HeightScreen);



                //計算以 Android Density的DP密度判斷是 手機，平板，電視
                double wDp = -1;

                if (AppHelper.Density != 0)
                {

                    if (AppHelper.Platforms.Android)
                    {
                        Density = AppDisplayMetrics.Density;
                        FontScaleAndroid = XRallerio.FontScale();
                        ScaledDensityAndroid = XRallerio.ScaledDensity();
                    }


                    wDp = this.Bounds.Width / Density;
                }

                if (wDp > 0)
                {
                    if (wDp < 600)
                    {
                        SizeTypes = EnumDefs.DeviceSizeTypes.Mobie;
                    }
                    else if (wDp < 840)
                    {
                        SizeTypes = EnumDefs.DeviceSizeTypes.Pad;
                    }
                    else
                    {
                        SizeTypes = EnumDefs.DeviceSizeTypes.Tv;
                    }
                }
                else
                {
                    SizeTypes = EnumDefs.DeviceSizeTypes.None;
                }


            }
            catch { }
        }



    }



}
