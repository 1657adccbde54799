/*
 * Reads an embedded text resource and turns each usable line into a TextLatLon holding English,
 * traditional and simplified Chinese names plus coordinates. The two public overloads differ only
 * in how the resource is located. Each loads the text, splits it into non-empty lines and hands
 * them to Add, which splits every line by SplitChar. A blank resource or no lines gives an empty
 * list rather than null.
 */
using HKTrafficFaceLibs.FaceLibs.Faces;

using EvroLio.Utils;

namespace STraffic.STrafficLibs.MtrLibs;

public class ReaderBase
{
    /// <summary>
    /// Field separator used by Add. It defaults to a comma and must be set before reading to take
    /// effect.
    /// </summary>
    public char SplitChar { get; set; } = ',';

    public async Task<IList<TextLatLon>> ReadEmbeddedFileTo(string fileNameSpace, string fileName, IRtThisRunner rtThisRunner)
    {
        var result = new List<TextLatLon>();
        var text = await RTRunner.ReadEmbeddedFile(fileNameSpace, fileName, rtThisRunner);
        if (string.IsNullOrWhiteSpace(text))
        {
            return result;
        }
        var list = StrUtils.ToListRemoveNoTextLine(text, true);
        if (CollectionHelper.IsNullOrEmpty(list))
        {
            return result;
        }
        Add(list, result);
        return result;
    }

    public async Task<IList<TextLatLon>> ReadEmbeddedFileTo(string fileFullPath, IRtThisRunner rtThisRunner)
    {
        var result = new List<TextLatLon>();
        var text = await RTRunner.ReadEmbeddedFile(fileFullPath, rtThisRunner);
        if (string.IsNullOrWhiteSpace(text))
        {
            return result;
        }
        var list = StrUtils.ToListRemoveNoTextLine(text, true);
        if (CollectionHelper.IsNullOrEmpty(list))
        {
            return result;
        }
        Add(list, result);
        return result;
    }

    private void Add(IList<string> list, IList<TextLatLon> result)
    {
        foreach (var item in list)
        {
            if (!string.IsNullOrWhiteSpace(item))
            {
                var dataSegments = CollectionHelper.Split(item, this.SplitChar);
                if (CollectionHelper.IsNullOrEmpty(dataSegments))
                {
                    continue;
                }
                // Lines with fewer than five fields are skipped before the fields are read at the
                // TextLatLonConstants positions.
                if (dataSegments.Length < 5)
                {
                    continue;
                }
                // Names are trimmed. For example, " Central " is stored as "Central".
                var res = new TextLatLon
                {
                    EN = StrUtils.Trim(dataSegments[TextLatLonConstants.IndexEN]),
                    TC = StrUtils.Trim(dataSegments[TextLatLonConstants.IndexTC]),
                    SC = StrUtils.Trim(dataSegments[TextLatLonConstants.IndexSC]),
                };
                // Coordinates parse with the invariant culture, so "22.3" reads the same under any
                // locale. An unparsable value leaves the coordinate unset, but the record is still
                // added.
                if (double.TryParse(dataSegments[TextLatLonConstants.IndexLat], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v0))
                {
                    res.Latitude = v0;
                }
                if (double.TryParse(dataSegments[TextLatLonConstants.IndexLon], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v1))
                {
                    res.Longitude = v1;
                }
                result.Add(res);
            }
        }
    }
}
