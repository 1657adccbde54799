/*
 * Loads the traffic snapshot camera list as TrafficSnapshotImage records, either by downloading
 * the camera-location file from data.gov.hk or by reading a bundled copy from embedded resources.
 * Both paths pick the En, Tc or Sc file by the current UI culture, which Read refreshes before
 * either path reads it. The text goes through ParseAndAddItem, which splits it into non-empty
 * lines, and then ParseOneFor, which splits each line on tabs and validates nine fields. Lines
 * that fail are dropped, so the result can be empty but is not null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using EvroLio.Utils;

using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;

using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils.Webs;

namespace STraffic.STrafficLibs.SnapshotImagesLibs
{
    public class Reader
    {

        /// <summary>
        /// The namespace is prepended directly to the resource key. For example, "X.Data." with Tc
        /// gives "X.Data.Traffic_Camera_Locations_Tc.csv".
        /// </summary>
        public Reader(string embeddedFile_NameSpace)
        {
            EmbeddedFile_NameSpace = embeddedFile_NameSpace;
        }

        private string UrlBase { get; } = "https://static.data.gov.hk/td/traffic-snapshot-images/code/Traffic_Camera_Locations_";
        private string Dot { get; } = ".";
        private string Csv { get; } = "csv";
        private string En { get; } = "En";
        private string Tc { get; } = "Tc";
        private string Sc { get; } = "Sc";
        private string EmbeddedFile_NameSpace { get; set; }
        /// <summary>
        /// Although the file is named .csv, its fields are separated by tabs.
        /// </summary>
        private char SplitChar { get; } = '\t';
        /// <summary>
        /// A line needs at least nine tab-separated fields; any fields past the ninth are ignored.
        /// </summary>
        private int SplitedDataCount { get; } = 9;

        public async Task<List<TrafficSnapshotImage>> Read(IRtThisRunner rtThisRunner, bool IsOnLine)
        {
            // Refreshes RTRunner.Ins.UICulture before either branch uses it to choose the language
            // file.
            RTRunner.Ins.GetUICulture();
            var result = new List<TrafficSnapshotImage>();
            if (IsOnLine)
            {
                var url = this.UrlBase;
                // Tc and Sc select their own files and any other culture falls back to En. For
                // example, Sc yields ".../Traffic_Camera_Locations_Sc.csv".
                var file =
                    RTRunner.Ins.UICulture == UICultureFlags.Tc
                    ? Tc : RTRunner.Ins.UICulture == UICultureFlags.Sc
                    ? Sc : En;
                url = url + file + Dot + Csv;
                var text = await new WebUtils().ReadStringAsync(url);
                // A blank download makes ParseAndAddItem return without adding anything.
                ParseAndAddItem(text, result);
            }
            else
            {
                var lines = await ReadCameraLocationsFile(rtThisRunner);
                ParseAndAddItem(lines, result);
            }
            return result;
        }

        private async Task<string> ReadCameraLocationsFile(IRtThisRunner rtThisRunner)
        {
            var key = this.EmbeddedFile_NameSpace + "Traffic_Camera_Locations_";
            var file =
                RTRunner.Ins.UICulture == UICultureFlags.Tc
                ? Tc : RTRunner.Ins.UICulture == UICultureFlags.Sc
                ? Sc : En;
            key = key + file + Dot + Csv;
            // The key must match the embedded resource name exactly, including the namespace
            // prefix and the language suffix.
            return await rtThisRunner.GetEmbeddedFileText(key);
        }

        private void ParseAndAddItem(string t, List<TrafficSnapshotImage> result)
        {
            if (string.IsNullOrWhiteSpace(t))
            {
                return;
            }
            var list = StrUtils.ToListRemoveNoTextLine(t, true);
            if (CollectionHelper.IsNullOrEmpty(list))
            {
                return;
            }
            // Text with only one non-empty line yields no records.
            if (list.Count <= 1)
            {
                return;
            }
            var k = 1;
            foreach (var item in list)
            {
                if (k >= 1)
                {
                    // A rejected line is skipped and the loop continues with the next one.
                    var r = ParseOneFor(item);
                    if (r is null)
                    {
                        continue;
                    }
                    result.Add(r);
                }
                k++;
            }
        }

        private TrafficSnapshotImage? ParseOneFor(string v)
        {
            if (string.IsNullOrWhiteSpace(v))
            {
                return null;
            }
            var fields = v.Split(SplitChar);
            if (CollectionHelper.IsNullOrEmpty(fields))
            {
                return null;
            }
            if (fields.Length < SplitedDataCount)
            {
                return null;
            }
            // Concatenating with string.Empty turns a null into "" before Trim, so Trim never
            // receives null.
            var key = (string.Empty + fields[0]).Trim();
            var region = (string.Empty + fields[1]).Trim();
            var district = (string.Empty + fields[2]).Trim();
            var description = (string.Empty + fields[3]).Trim();
            var easting = (string.Empty + fields[4]).Trim();
            var northing = (string.Empty + fields[5]).Trim();
            var latitude = (string.Empty + fields[6]).Trim();
            var longitude = (string.Empty + fields[7]).Trim();


            var url = (string.Empty + fields[8]).Trim();
            // Each of the nine fields must be non-blank after trimming, or the whole line is
            // rejected.
            if (string.IsNullOrWhiteSpace(key))
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(region))
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(district))
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(description))
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(easting))
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(northing))
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(latitude))
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(longitude))
            {
                return null;
            }
            if (string.IsNullOrWhiteSpace(url))
            {
                return null;
            }
            // The numbers are parsed with the invariant culture, so a dot is always read as the
            // decimal separator.
            if (!double.TryParse(easting, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var veasting))
            {
                return null;
            }
            // AllowThousands accepts grouping commas, so "836,000.5" parses as 836000.5. Any
            // failed parse rejects the whole line.
            if (!double.TryParse(northing, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var vnorthing))
            {
                return null;
            }
            if (!double.TryParse(latitude, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var vlatitude))
            {
                return null;
            }
            if (!double.TryParse(longitude, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var vlongitude))
            {
                return null;
            }
            // Text fields keep their trimmed values, and the four coordinates are stored as the
            // parsed doubles.
            return new TrafficSnapshotImage
            {
                Key = key,
                Region = region,
                District = district,
                Description = description,
                Easting = veasting,
                Northing = vnorthing,
                Latitude = vlatitude,
                Longitude = vlongitude,
                Url = url
            };
        }
    }
}
