/*
 * Sorts the current UI culture name into three UICultureFlags groups and maps each group to a
 * fixed CultureInfo; callers share the single instance Ins.
 */
using System.Globalization;

namespace EvroLio.Utils
{
    /// <summary> 由目前的 UI 語系決定 UICultureFlags </summary>
    public class CultureHelper
    {
        public static CultureHelper Ins { get; } = new CultureHelper();

        /// <summary> zh-Hans, zh-CN, zh-SG 為簡體; 其他 zh 為繁體; 其餘為英文 </summary>
        public UICultureFlags GetUICulture()
        {
            var name = CultureInfo.CurrentUICulture.Name;
            if (!name.StartsWith("zh", StringComparison.OrdinalIgnoreCase)) return UICultureFlags.Eng;
            // Example: zh-TW matches none of the checks and gives CHT, while zh-Hans-HK contains
            // Hans and gives CHS.
            return name.Contains("Hans") || name.EndsWith("CN") || name.EndsWith("SG") ? UICultureFlags.CHS : UICultureFlags.CHT;
        }

        public CultureInfo CreateCultureInfo() => GetUICulture() switch
        {
            UICultureFlags.CHT => new CultureInfo("zh-HK"),
            UICultureFlags.CHS => new CultureInfo("zh-CN"),
            _ => new CultureInfo("en-US"),
        };
    }
}
