/*
 * Holds paired Chi/Eng measurements with positivity checks, and passes view heights through
 * SRunBase.FormatUnit, returning 0 for a null view or a negative height.
 */
using Microsoft.Maui.Controls;
using SRuntime.Runtimes;

namespace GuiView.Libs.Runtimes
{
    public class CountHeightHelperBase
    {
        public CountHeightHelperBase()
        {
        }

        public double ChiValue { get; set; }

        public double EngValue { get; set; }

        public double ChiViewsValue { get; set; }

        public double EngViewsValue { get; set; }

        /// <summary>
        /// False while either value is still its default 0, or is zero or negative.
        /// </summary>
        public bool IsValueOK => ChiValue > 0 && EngValue > 0;

        public bool IsViewsValueOK => ChiViewsValue > 0 && EngViewsValue > 0;

        public static double SureHeight(View view, int unit = 2)
        {
            if (view == null)
                return 0;
            // MAUI reports Height -1 before layout, which yields 0 here.
            if (view.Height < 0)
                return 0;

            return SRunBase.FormatUnit(view.Height, unit);
        }
        public static double SureHeight(double height, int unit = 2)
        {
            if (height < 0)
                return 0;

            return SRunBase.FormatUnit(height, unit);
        }

    }
}
