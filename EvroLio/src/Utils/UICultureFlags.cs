/*
 * Culture selectors for UI text, where three distinct values carry the text sets and dozens of
 * aliases share them, so a switch may list only one name per underlying value.
 */
namespace EvroLio.Utils;

public enum UICultureFlags : int
{
    /// <summary>
    /// Eng, CHT and CHS take 0, 1 and 2.
    /// </summary>
    Eng, CHT, CHS,
    // Other names the files use for the three cultures above.
    EN = Eng, ENG = Eng, English = Eng, english = Eng, en = Eng, en_US = Eng, UICultureDefualt = Eng,
    TC = CHT, Tc = CHT, TChi = CHT, tChi = CHT, cht = CHT, Tcu = CHT, CHT_HK = CHT, ZhChtHK = CHT,
    HongKongTraditionalChinese = CHT, TraditionalChinese = CHT, Traditional = CHT, zh_Hant = CHT,
    ZHHant = CHT, zh_HK = CHT, ZHHK = CHT, ZhHK = CHT, ZhHk = CHT, zh_Hant_HK = CHT, zh_CHT = CHT,
    /// <summary>
    /// zh_TW and TWN here equal CHT (1), unlike ZhTw below, which is 3.
    /// </summary>
    ChineseHK = CHT, HongKong = CHT, ZH = CHT, TWN = CHT, zh_TW = CHT, CultureTW = CHT,
    Taiwan = CHT, UICultureTaiwan = CHT, ChinaOrMacauOrTW = CHT,
    SC = CHS, Sc = CHS, SChi = CHS, sChi = CHS, chs = CHS, Chu = CHS, CHS_CN = CHS, ZhChsCN = CHS,
    ChineseSimplified_Hans_CN = CHS, SimplifiedChinese = CHS, SimpleChinese = CHS, Simplified = CHS,
    zh_Hans = CHS, ZHHans = CHS, zh_CN = CHS, ZhCN = CHS, ZhCn = CHS, zh_CHS = CHS, CHN = CHS,
    CultureCN = CHS, Chinese = CHS, UICultureChinese = CHS, ChinaCUL = CHS,
    // Cultures this program has no texts for; they take the English texts.
    ZHTW = 3, ZhTw = ZHTW, zh_Hant_TW = ZHTW, ChineseTW = ZHTW, Taiwan2 = ZHTW,
    /// <summary>
    /// None is -1, outside the 0 to 6 range the others use.
    /// </summary>
    french = 4, vi = 5, tr = 6, None = -1,
}
