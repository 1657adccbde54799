using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using EvroLio.Utils;

namespace STraffic.STrafficLibs
{
    /// <summary>
    /// Json helper
    /// </summary>
    public class JsonHelper
    {
        /// <summary>
        /// Trim
        /// </summary>
        /// <param name="src">Self</param>
        /// <returns>trim value</returns>
        public static string Trim(JToken? src)
        {
            if (src == null)
            {
                return string.Empty;
            }

            // Adding to the empty string gives the token's text, so a JSON string value is trimmed
            // without its quotes.
            return (string.Empty + src)
                .Trim();
        }

        /// <summary>
        /// Tos int
        /// </summary>
        /// <param name="src">Json</param>
        /// <returns>int</returns>
        public static Dictionary<bool, int> To(JToken? src)
        {
            var str = Trim(src);
            var d = new Dictionary<bool, int>();
            // The dictionary holds one true entry when the text is numeric and is empty otherwise,
            // so the caller can tell a missing value from zero.
            if (StrUtils.IsNumeric(str) == true)
            {
                // Text that passes the numeric check but does not fit in an int depends on how
                // ToInt32 handles it.
                d.Add(true, str.ToInt32());
            }

            return d;
        }

        /// <summary>
        /// To int
        /// </summary>
        /// <param name="src">Source</param>
        /// <param name="result">Int</param>
        public static void ToInt(Dictionary<bool, int> src, ref int result)
        {
            if (src.Count > 0)
            {
                foreach (var item in src)
                {
                    // Only a true key carries a value; anything else leaves the result as it was
                    // passed in.
                    if (item.Key == false)
                    {
                        continue;
                    }

                    result = item.Value;
                }
            }
        }

        /// <summary>
        /// To double
        /// </summary>
        /// <param name="src">JToken</param>
        /// <returns>Double</returns>
        public static double? ToDouble(JToken? src)
        {
            var text = Trim(src);
            // Parsing uses the invariant culture, so "1.5" reads the same on every device.
            if (double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double result))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Get int
        /// </summary>
        /// <param name="src">path of json property</param>
        /// <returns>Content int, exception 0</returns>
        public static int GetInt(JToken? src)
        {
            var dict = To(src);
            // Any text that is empty, not numeric or null gives 0.
            var result = 0;
            ToInt(dict, ref result);
            return result;
        }
    }
}
