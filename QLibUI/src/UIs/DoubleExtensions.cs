/*
 * Clamps a double into [min, max]; for non-NaN input with min above max, the result is max.
 */
using System;

namespace QLibUI.Utils.UIs
{
    public static class DoubleExtensions
    {
        public static double Clamp(this double self, double min, double max)
        {
            return Math.Min(max, Math.Max(self, min));
        }
    }
}
