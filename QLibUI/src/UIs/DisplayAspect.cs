/*
 * Holds a width and height pair and computes sizes that keep a given aspect ratio, with 16:9 and
 * 4:3 built in, from a requested width. The public factories route through CalcAny, which passes
 * each input and result through ValueHelper.Format with 0 and returns null unless both sides come
 * out positive. Width and Height return the stored values either raw or passed through
 * ValueHelper.Format with a caller-chosen unit.
 */
using System;
using Microsoft.Maui.Graphics;
using EvroLio.Utils;

namespace QLibUI.Utils.UIs
{
    public class DisplayAspect
    {
        public const double Aspect16r9Width = 16.0;
        public const double Aspect16r9Height = 9.0;

        public const double Aspect4r3Width = 4.0;
        public const double Aspect4r3Height = 3.0;

        /// <summary>
        /// Only subclasses can replace the size; other code reads it through this property or
        /// through Width and Height.
        /// </summary>
        public Size Size { get; protected set; }

        /// <summary>
        /// Produces a 0 by 0 size.
        /// </summary>
        public DisplayAspect()
            : this(0.0, 0.0)
        {
        }

        public DisplayAspect(double width, double height)
        {
            Size = new Size(width, height);
        }

        public DisplayAspect(Size size)
            : this(size.Width, size.Height)
        {
        }

        /// <summary>
        /// A negative unit, including the default -1, returns the raw width; zero or more passes
        /// the width through ValueHelper.Format with that unit.
        /// </summary>
        public double Width(int unit = -1)
        {
            return unit >= 0 ? ValueHelper.Format(Size.Width, unit) : Size.Width;
        }

        /// <summary>
        /// Follows the same unit rule as Width.
        /// </summary>
        public double Height(int unit = -1)
        {
            return unit >= 0 ? ValueHelper.Format(Size.Height, unit) : Size.Height;
        }

        /// <summary>
        /// The obsolete attribute's error flag makes every call a compile error. A count of zero or
        /// less is treated as 1, and count 2 gives 32 by 18 before formatting.
        /// </summary>
        [Obsolete("use Cals16R9 is safe", true)]
        public static DisplayAspect Cals16R9Aspect(int count)
        {
            var realCount = count;
            if (realCount <= 0)
            {
                realCount = 1;
            }
            double aspect16r9Width = ValueHelper.Format(Aspect16r9Width * realCount, 0);
            double aspect16r9Height = ValueHelper.Format(Aspect16r9Height * realCount, 0);
            return new DisplayAspect(aspect16r9Width, aspect16r9Height);
        }

        /// <summary>
        /// Calling this is a compile error. The formatted argument is a multiplier of the ratio,
        /// not a pixel width, so 3 yields 48 by 27 before formatting.
        /// </summary>
        [Obsolete("use Cals16R9 is safe", true)]
        public static DisplayAspect Cals16R9Aspect(double width)
        {
            double realCount = ValueHelper.Format(width, 0);
            if (realCount <= 0)
            {
                realCount = 1;
            }
            double aspect16r9Width = ValueHelper.Format(Aspect16r9Width * realCount, 0);
            double aspect16r9Height = ValueHelper.Format(Aspect16r9Height * realCount, 0);
            return new DisplayAspect(aspect16r9Width, aspect16r9Height);
        }

        /// <summary>
        /// Calling this is a compile error; its arithmetic matches the non-divide100 path of
        /// CalcAny.
        /// </summary>
        [Obsolete("change to use Cals4R3 or CalsAny is better", true)]
        public static DisplayAspect Calc(double width, double aspectWidth, double aspectHeight)
        {
            double realWidth = ValueHelper.Format(width, 0);
            if (realWidth <= 0.0)
            {
                realWidth = 1.0;
            }
            double imageViewTimes = realWidth / aspectWidth;
            double aspectRealWidth = ValueHelper.Format(aspectWidth * imageViewTimes, 0);
            double aspectRealHeight = ValueHelper.Format(aspectHeight * imageViewTimes, 0);
            return new DisplayAspect(aspectRealWidth, aspectRealHeight);
        }

        /// <summary>
        /// With divide100 false, width 1600 gives 1600 by 900 before formatting; the null result
        /// follows the rules of CalcAny.
        /// </summary>
        public static DisplayAspect Calc16R9(double width, bool divide100 = false)
        {
            return CalcAny(width, Aspect16r9Width, Aspect16r9Height, divide100);
        }

        public static DisplayAspect Calc4R3(double width, bool divide100 = false)
        {
            return CalcAny(width, Aspect4r3Width, Aspect4r3Height, divide100);
        }

        /// <summary>
        /// Callers must check for null, which comes back when either computed side is NaN or not
        /// positive.
        /// </summary>
        public static DisplayAspect CalcAny(double width, double aspectWidth, double aspectHeight, bool divide100 = false)
        {
            double aspectRealWidth;
            double aspectRealHeight;
            // In this mode width is read as a percentage: it is divided by 100 and each ratio side
            // is scaled by ten times that. Width 1600 at 16:9 gives 16 * 16 * 10 = 2560 by 9 * 16
            // * 10 = 1440 before formatting.
            if (divide100)
            {
                double realWidth1 = ValueHelper.Format(width, 0);
                // A formatted width of zero or less falls back to 1, which becomes 0.01 here and
                // gives 16 * 0.1 = 1.6 by 0.9 before formatting.
                if (realWidth1 <= 0.0)
                {
                    realWidth1 = 1.0;
                }
                realWidth1 /= 100.0;
                aspectRealWidth = ValueHelper.Format(aspectWidth * realWidth1 * 10.0, 0);
                aspectRealHeight = ValueHelper.Format(aspectHeight * realWidth1 * 10.0, 0);
            }
            else
            {
                double realWidth = ValueHelper.Format(width, 0);
                if (realWidth <= 0.0)
                {
                    realWidth = 1.0;
                }
                // The factor is width over the ratio width, so the output width equals the
                // formatted width and the height is width * aspectHeight / aspectWidth. Width 1600
                // at 16:9 gives factor 100 and a height of 900.
                double imageViewTimes = realWidth / aspectWidth;
                aspectRealWidth = ValueHelper.Format(aspectWidth * imageViewTimes, 0);
                aspectRealHeight = ValueHelper.Format(aspectHeight * imageViewTimes, 0);
            }
            // NaN sides and sides of zero or less both lead to the null return below.
            if (!double.IsNaN(aspectRealWidth) && aspectRealWidth > 0.0 && !double.IsNaN(aspectRealHeight) && aspectRealHeight > 0.0)
            {
                return new DisplayAspect(aspectRealWidth, aspectRealHeight);
            }

            return null;
        }
    }
}
