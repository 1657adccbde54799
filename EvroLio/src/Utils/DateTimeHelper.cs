/*
 * Formats a date as year, month and day joined by the given separator.
 */
namespace EvroLio.Utils
{
    public static class DateTimeHelper
    {
        /// <summary> 年月日, 例如 2026-12-13 </summary>
        public static string YMDString(DateTime date, char split) => date.ToString($"yyyy'{split}'MM'{split}'dd");
    }
}
