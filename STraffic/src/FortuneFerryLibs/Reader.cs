/*
 * Turns a ferry timetable CSV into display rows, one UIText per data line, with the text chosen
 * for the UI culture passed in. Read picks the source: with IsLoadEmbeddedFile true it loads the
 * embedded resource named after the key, under CsvFile_NameSpace. Otherwise it downloads the same
 * file name appended to Url_Base and decodes it as ASCII. Add drops the header line. ParseOne
 * splits each remaining line into three comma fields and takes the English or Chinese half of the
 * first two from their slash-separated pairs.
 */
using STraffic.STrafficLibs.Values;
using System.Collections.ObjectModel;

using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils;

namespace STraffic.STrafficLibs.FortuneFerryLibs;

[Obsolete("Maui 不再使用")]
public class Reader : CsvFileReaderBase
{
    /// <summary>
    /// Namespace prefix for the embedded CSV resources. It is set once in the constructor and used
    /// by ReadEmbeddedFile.
    /// </summary>
    private string CsvFile_NameSpace { get; set; }
    private string Url_Base { get; } = "http://fortuneferry.com.hk/csv/";

    private string CsvUrl_Timetable_CentralHH { get; } = "CentralHHTimetable.csv";
    private string CsvUrl_Timetable_NTKT { get; } = "NTKTTimetable.csv";
    private string CsvUrl_Timetable_TMTO { get; } = "TMTOTimetable.csv";
    /// <summary>
    /// Minimum number of comma fields a data line needs; shorter lines are skipped.
    /// </summary>
    private int SplitDataCount { get; } = 3;
    private char SplitChar { get; } = ',';
    private char SubSplitChar { get; } = '/';

    private bool IsLoadEmbeddedFile { get; } = true;

    public Reader(string csvFile_NameSpace)
    {
        CsvFile_NameSpace = csvFile_NameSpace;
    }

    /// <summary>
    /// Maps a key to its download address. Any key other than CENTRALHH or NTKT falls through to
    /// the TMTO timetable.
    /// </summary>
    private string GetTimetableUrl(FortuneFerryKey key)
    {
        if (key == FortuneFerryKey.CENTRALHH)
        {
            return Url_Base + CsvUrl_Timetable_CentralHH;
        }
        else if (key == FortuneFerryKey.NTKT)
        {
            return Url_Base + CsvUrl_Timetable_NTKT;
        }
        else
        {
            return Url_Base + CsvUrl_Timetable_TMTO;
        }
    }
    /// <summary>
    /// Same mapping as GetTimetableUrl but without the base, giving the embedded file name.
    /// </summary>
    private string GetTimetableFilename(FortuneFerryKey key)
    {
        if (key == FortuneFerryKey.CENTRALHH)
        {
            return CsvUrl_Timetable_CentralHH;
        }
        else if (key == FortuneFerryKey.NTKT)
        {
            return CsvUrl_Timetable_NTKT;
        }
        else
        {
            return CsvUrl_Timetable_TMTO;
        }
    }

    /// <summary>
    /// Passes the text through ASCII bytes, converts them to UTF-8 and decodes them again. Any
    /// character outside ASCII comes back as the question mark the ASCII encoder substitutes.
    /// </summary>
    public static string Encode(string text)
    {
        byte[] asciiBytes = System.Text.Encoding.ASCII.GetBytes(text);

        if (asciiBytes == null)
            return string.Empty;


        byte[] utf8Bytes = System.Text.Encoding.Convert(System.Text.Encoding.ASCII, System.Text.Encoding.UTF8, asciiBytes);

        if (utf8Bytes == null)
            return string.Empty;


        string result = System.Text.Encoding.UTF8.GetString(utf8Bytes);

        return result;
    }

    public async Task Read(ObservableCollection<UIText> result, FortuneFerryKey key, UICultureFlags flags, IRtThisRunner rtThisRunner)
    {
        RTRunner.Ins.GetUICulture();

        if (!IsLoadEmbeddedFile)
        {
            string s = await RTRunner.ReadUrlByteArrayToStringAsync(GetTimetableUrl(key), System.Text.Encoding.ASCII);

            this.Add(s, result, flags);
        }
        else
        {
            string x = GetTimetableFilename(key);

            string s = await ReadEmbeddedFile(x, rtThisRunner);

            this.Add(s, result, flags);
        }
    }

    private async Task<string> ReadEmbeddedFile(string filename, IRtThisRunner rtThisRunner)
    {
        return await CsvFileReaderBase.ReadEmbeddedFile(CsvFile_NameSpace, filename, rtThisRunner);
    }


    /// <summary>
    /// Needs at least two lines, because the first line is treated as a header and skipped. Lines
    /// that ParseOne rejects are dropped without notice.
    /// </summary>
    private void Add(string t, ObservableCollection<UIText> result, UICultureFlags flags)
    {
        if (string.IsNullOrWhiteSpace(t))
            return;

        List<string> list = StrUtils.ToListRemoveNoTextLine(t, true);


        if (CollectionHelper.IsNullOrEmpty(list))
            return;

        if (list.Count <= 1)
            return;


        int i = 0;
        foreach (var v in list)
        {
            if (i >= 1)
            {
                UIText? item = ParseOne(v, flags);
                if (item != null)
                    result.Add(item);
            }

            i++;
        }
    }

    /// <summary>
    /// Example with an English culture: the line A/B,C/D,E yields Text A,C,E, with Text2 A, Text3 C
    /// and Text4 E; under ZHHant or ZHHans the same line gives B,D,E. A first or second field
    /// without a slash fails the two-part check and rejects the line.
    /// </summary>
    private UIText? ParseOne(string v, UICultureFlags flags)
    {
        if (string.IsNullOrWhiteSpace(v))
            return null;

        string[] vsCurrent = v.Split(SplitChar);
        if (CollectionHelper.IsNullOrEmpty(vsCurrent))
            return null;

        if (vsCurrent.Length < SplitDataCount)
            return null;

        string wsCurrent = (string.Empty + vsCurrent[0]).Trim();
        string hsCurrent = (string.Empty + vsCurrent[1]).Trim();
        string fsCurrent = (string.Empty + vsCurrent[2]).Trim();

        if (string.IsNullOrWhiteSpace(wsCurrent))
            return null;

        if (string.IsNullOrWhiteSpace(hsCurrent))
            return null;

        if (string.IsNullOrWhiteSpace(fsCurrent))
            return null;


        string text1 = _.DefaultValue, text2 = _.DefaultValue, text3 = _.DefaultValue;
        // Position of each language inside a slash pair: English first, Chinese second.
        const int enIndex = 0;
        const int zhIndex = 1;

        string[] wsArr, hsArr, fsArr;
        switch (flags)
        {
            case UICultureFlags.ZHHant:
            case UICultureFlags.ZHHans:
                {
                    wsArr = wsCurrent.Split(SubSplitChar);
                    hsArr = hsCurrent.Split(SubSplitChar);
                    fsArr = fsCurrent.Split(SubSplitChar);

                    text1 = GetArrayString(wsArr, zhIndex, 2);
                    text2 = GetArrayString(hsArr, zhIndex, 2);
                    text3 = GetArrayString(fsArr);
                    break;
                }
            default:
                {
                    wsArr = wsCurrent.Split(SubSplitChar);
                    hsArr = hsCurrent.Split(SubSplitChar);
                    fsArr = fsCurrent.Split(SubSplitChar);

                    text1 = GetArrayString(wsArr, enIndex, 2);
                    text2 = GetArrayString(hsArr, enIndex, 2);
                    text3 = GetArrayString(fsArr);
                    break;
                }
        }

        if (string.IsNullOrWhiteSpace(text1))
            return null;

        if (string.IsNullOrWhiteSpace(text2))
            return null;

        if (string.IsNullOrWhiteSpace(text3))
            return null;

        UIText? item = new UIText();
        // Text joins the three chosen parts with commas; the same parts are also kept separately
        // in Text2 to Text4.
        item.Text = text1 + SplitChar + text2 + SplitChar + text3;
        item.Text2 = text1;
        item.Text3 = text2;
        item.Text4 = text3;

        return item;
    }

    /// <summary>
    /// Returns the trimmed part at langIndex only when the array has at least arrsLength parts and
    /// the index is at least 0 and below arrsLength. Otherwise it returns an empty string, which
    /// makes ParseOne reject the line.
    /// </summary>
    private static string GetArrayString(string[] arrs, int langIndex, int arrsLength)
    {
        string str = string.Empty;
        if (!CollectionHelper.IsNullOrEmpty(arrs) && arrs.Length >= arrsLength)
        {
            if (langIndex >= 0 && langIndex < arrsLength)
                str = RTRunner.Trim(arrs[langIndex]);
        }

        return str;
    }

    /// <summary>
    /// Takes the first slash part of the third field, so a value with no slash is used whole.
    /// </summary>
    private static string GetArrayString(string[] arrs)
    {
        string str = string.Empty;
        if (!CollectionHelper.IsNullOrEmpty(arrs) && arrs.Length >= 1)
        {
            str = RTRunner.Trim(arrs[0]);
        }

        return str;
    }
}
