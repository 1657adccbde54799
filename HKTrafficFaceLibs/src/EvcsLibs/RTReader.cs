/*
 * Loads EV charging stations from two sources and merges them into one StationArea. CLP XML
 * supplies the areas, their district lists and the first stations, and HKE CSV adds stations filed
 * under the Hong Kong Island area. Each source comes from the web when online, or from embedded
 * files through RTFiles when offline; on Android, XDocument fetches the online CLP XML itself.
 * ReadStations returns an empty result instead of throwing when fetching or parsing fails in its
 * guarded steps. ParseDistrict and ParseStations then filter that result for display, by area and
 * by district name.
 */
using HKTrafficFaceLibs.FaceLibs.Faces;
using Microsoft.Maui.Graphics;
using EvroLio.Utils;
using QLibUI.Utils.UIs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http.Json;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace HKTrafficFaceLibs.FaceLibs.EvcsLibs
{
    public class RTReader
    {
        /// <summary>
        /// Resource name prefix handed to RTFiles for every offline read.
        /// </summary>
        private string Evcs_EmbeddedFile_NameSpace { get; set; }
        private bool IsLog
        {
            get; set;
        } = true;
        private bool IsLogCsvClp
        {
            get;
        }

        public RTReader(string evcs_EmbeddedFile_NameSpace)
        {
            this.Evcs_EmbeddedFile_NameSpace = evcs_EmbeddedFile_NameSpace;
        }
        /// <summary>
        /// Wraps RTFiles so that the offline CLP and HKE reads share this reader's prefix.
        /// </summary>
        private async Task<string> ReadEvcs(EVFileType type, Faces.IRtThisRunner rtThisRunner, EvroLio.Utils.UICultureFlags uiCulture)
        {
            RTFiles.EmbeddedTextFile embeddedFile = new RTFiles.EmbeddedTextFile(Evcs_EmbeddedFile_NameSpace);
            return await embeddedFile.ReadEvcs(type, rtThisRunner, uiCulture);
        }

        /// <summary>
        /// The steps run in order. HKE text is fetched first, then the CLP XML. Areas come from
        /// CLP, and HKE district names are added to the Hong Kong Island area. CLP stations are
        /// listed, and HKE stations are appended after them. A failure while fetching either source
        /// returns the result as it stands then: an empty Areas list and a null Stations.
        /// </summary>
        public async Task<StationArea?> ReadStations(IRtThisRunner rtThisRunner, bool IsOnLine, EvroLio.Utils.UICultureFlags uiCulture)
        {
            // Areas starts empty so that early returns still give callers a list; Stations stays
            // null until the CLP query runs.
            StationArea resultStation = new StationArea() { Areas = new List<Area>() };
            string hkeCsv = string.Empty;
            // Computed once, then used both to find the area that receives HKE district names and
            // as every HKE station's District.
            string hkIsland = Evcs.ConvertTo(DistrictType.HongKongIsland, uiCulture);
            try
            {
                string hkeStationUrl = Evcs.Url_HKElectric(uiCulture);
                if (IsOnLine)
                {
                    hkeCsv = await GetWebStringAsync(hkeStationUrl);
                }
                else
                {
                    hkeCsv = await ReadEvcs(EVFileType.HKE, rtThisRunner, uiCulture);
                }
                // A null fetch ends the read before CLP is tried; an empty string goes on and only
                // skips the HKE steps later.
                if (hkeCsv == null) return resultStation;
            }
            catch
            {
                return resultStation;
            }

            XDocument? docClp;
            try
            {
                XDocument? tDocClp = null;
                // Android hands the CLP address straight to XDocument.Load when online instead of
                // fetching the text first.
                if (AppHelper.Platforms.Android)
                {
                    tDocClp = await ReadXDocumentAndroid(IsOnLine, rtThisRunner, uiCulture);
                }
                else
                {
                    tDocClp = await ReadXDocument(IsOnLine, rtThisRunner, uiCulture);
                }
                // Without a CLP document the read ends, so HKE data alone never yields stations.
                if (tDocClp == null) return resultStation;
                docClp = tDocClp;
            }
            catch { return resultStation; }
            if (docClp == null) return resultStation;
            
            try
            {
                if (IsLogCsvClp)
                {
                    var sb = new StringBuilder();
                    var settings = new XmlWriterSettings
                    {
                        OmitXmlDeclaration = true,
                        Indent = true,
                        Encoding = Encoding.UTF8
                    };
                    using (XmlWriter writer = XmlWriter.Create(sb, settings))
                    {
                        docClp.Save(writer);
                    }
                }
            }
            catch { }

            // Each CLP area element with a non-blank trimmed name becomes an Area, and its
            // district names come from the district elements under districtList.
            IEnumerable<XElement> ?areas = docClp.Descendants("area");
            if (areas != null)
            {
                foreach (var d in areas)
                {
                    Area? tArea = null;

                    string? name = null;
                    var dName = d.Element("name");
                    if (dName != null)
                    {
                        if (dName.Value != null)
                        {
                            // Prepending string.Empty turns a null into an empty string, so Trim
                            // never runs on null.
                            name = (string.Empty + dName.Value).Trim();
                            if (!string.IsNullOrWhiteSpace(name))
                            {
                                tArea = new Area() { Name = name };
                            }
                        }
                    }
                    if (tArea != null)
                    {
                        var dDistricts = d.Descendants("districtList");
                        if (!dDistricts.IsNullOrEmpty())
                        {
                            var dDistrict = dDistricts.Descendants("district");
                            if (!dDistrict.IsNullOrEmpty())
                            {
                                foreach (var dItem in dDistrict)
                                {
                                    var sName = dItem.Element("name");
                                    if (sName != null)
                                    {
                                        if (sName.Value != null)
                                        {
                                            var pStrName = (string.Empty + sName.Value).Trim();
                                            if (!string.IsNullOrWhiteSpace(pStrName))
                                            {
                                                tArea.DistrictNames.Add(pStrName);
                                            }
                                        }
                                    }
                                }
                                // An area is kept only when it has at least one district element,
                                // even if every district name is blank. Areas without a
                                // districtList are dropped.
                                resultStation.Areas.Add(tArea);
                            }
                        }
                    }
                }//end of loop
            }//end of is not null

            // First HKE pass: adds column 1 of each data row to the Hong Kong Island area's
            // district names, so that HKE districts appear in ParseDistrict.
            if (!string.IsNullOrWhiteSpace(hkeCsv))
            {
                string sHKE = (string.Empty + hkeCsv).Trim();
                await Task.Factory.StartNew(new Action(() => 
                {
                    List<string> lines = sHKE.ToListRemoveNoTextLine();
                    if (!lines.IsNullOrEmpty() && lines.Count >= 2)
                    {
                        Area? tArea = null;
                        // Matches by exact name with hkIsland; if CLP supplied no such area, the
                        // HKE districts are added nowhere.
                        foreach (Area a in resultStation.Areas)
                        {
                            if (a.Name == hkIsland)
                            {
                                tArea = a; break;
                            }
                        }
                        if (tArea != null && tArea.DistrictNames != null)
                        {
                            for (int i = 1; i < lines.Count; i++)
                            {
                                string[] strs;
                                // Chinese files are split on Evcs.HKESplit; English files are
                                // comma-separated with quoting, which SmartSplit handles.
                                if (uiCulture == EvroLio.Utils.UICultureFlags.TC
                                    || uiCulture == EvroLio.Utils.UICultureFlags.SC)
                                {
                                    strs = lines[i].Split(Evcs.HKESplit);
                                }
                                else
                                {
                                    strs = SmartSplit(lines[i]);
                                }
                                // Eight fields are required because the highest index read,
                                // Longitude, is 7.
                                if (!strs.IsNullOrEmpty() && strs.Length >= 8)
                                {
                                    tArea.DistrictNames.Add((string.Empty + strs[(int)HKEStationIndex.Area]).Trim());
                                }
                            }
                            // Removes repeats, including names that CLP already supplied for this
                            // area.
                            tArea.DistrictNames = tArea.DistrictNames.Distinct().ToList();
                        }
                    }
                }));
            }

            // Maps each CLP station element field by field: districtS becomes Area, which
            // ParseStations filters on, and districtL becomes District.
            resultStation.Stations = docClp.Descendants("station").
                Select(s => new Station()
                {
                    Num = (string.Empty + s.Element("no").Value).Trim(),
                    Name = (string.Empty + s.Element("location").Value).Trim(),
                    Area = (string.Empty + s.Element("districtS").Value).Trim(),
                    Address = (string.Empty + s.Element("address").Value).Trim(),
                    ParkingNo = (string.Empty + s.Element("parkingNo").Value).Trim(),
                    Type = (string.Empty + s.Element("type").Value).Trim(),
                    Latitude = (string.Empty + s.Element("lat").Value).Trim().ToDouble(),
                    Longitude = (string.Empty + s.Element("lng").Value).Trim().ToDouble(),
                    District = (string.Empty + s.Element("districtL").Value).Trim(),
                    Provider = (string.Empty + s.Element("provider").Value).Trim(),
                    Img = (string.Empty + s.Element("img").Value).Trim(),
                }
                ).ToList();

            // HKE stations are numbered after the CLP ones. With 250 CLP stations, data row i gets
            // Num 250 + i, so the first row gets 251. A row skipped for having too few fields
            // still uses up its number. With no CLP stations, the base is 300.
            int NumCount = 300;
            if (!resultStation.Stations.IsNullOrEmpty())
            {
                NumCount = resultStation.Stations.Count;
            }
            if (!string.IsNullOrWhiteSpace(hkeCsv))
            {
                string sHKE = (string.Empty + hkeCsv).Trim();
                await Task.Factory.StartNew(new Action(() => { 
                    // Second HKE pass: splits the text again, this time into Station objects that
                    // are appended to the CLP list.
                    List<string> lines = sHKE.ToList();
                    if (lines.IsNullOrEmpty()) return;
                    if (lines.Count < 2) return;
                    if (resultStation.Stations == null)  return;
                    for (int i = 1; i < lines.Count; i++)
                    {
                        string[] strs;
                        if (uiCulture == EvroLio.Utils.UICultureFlags.TC
                                    || uiCulture == EvroLio.Utils.UICultureFlags.SC)
                        {
                            strs = lines[i].Split(Evcs.HKESplit);
                        }
                        else
                        {
                            strs = SmartSplit(lines[i]);
                        }
                        if (!strs.IsNullOrEmpty() && strs.Length >= 8)
                        {
                            // Address joins column 2 and column 3 with a space; column 3 has no
                            // HKEStationIndex member.
                            Station t = new Station()
                            {
                                Name = Trim(strs[(int)HKEStationIndex.Name]),
                                Area = Trim(strs[(int)HKEStationIndex.Area]),
                                Address = Trim(strs[(int)HKEStationIndex.Address]) + ' ' + Trim(strs[3]),
                                ParkingNo = Trim(strs[(int)HKEStationIndex.ParkingNo]),
                                Type = Trim(strs[(int)HKEStationIndex.Type])
                            };
                            // A coordinate is set only when its text passes IsDecimal, so a bad
                            // value leaves that property at its default instead of dropping the
                            // row.
                            string coordinate = Trim(strs[(int)HKEStationIndex.Latitude]);
                            if (coordinate.IsDecimal())
                            {
                                t.Latitude = coordinate.ToDouble();
                            }
                            coordinate = Trim(strs[(int)HKEStationIndex.Longitude]);
                            if (coordinate.IsDecimal())
                            {
                                t.Longitude = coordinate.ToDouble();
                            }
                            t.Num = (NumCount + i).ToString();
                            // Every HKE station gets the Hong Kong Island name as District, the
                            // HKE provider name and no image.
                            t.District = hkIsland;
                            t.Provider = StationProviderType.HKE.ToString();
                            t.Img = null;
                            resultStation.Stations.Add(t);
                        }
                    }
                }));
                // Language and short type are applied only when HKE text was present. They run
                // after the merge, so they also cover the CLP stations.
                await Task.Factory.StartNew(new Action(() => {
                    resultStation.SetLanauges(uiCulture); }));
                await Task.Factory.StartNew(new Action(()=> {
                    resultStation.SetShortType(); }));
            }
            return resultStation;
        }

        /// <summary>
        /// Reads the CLP XML as text, from the web when onLine and from the embedded file
        /// otherwise, and parses it on a pool task. Blank text returns null. A parse error is not
        /// caught here; awaiting the task rethrows it to ReadStations, which then returns its empty
        /// result.
        /// </summary>
        private async Task<XDocument?> ReadXDocument(bool onLine, IRtThisRunner rtThisRunner, EvroLio.Utils.UICultureFlags uiCulture)
        {
            string? tDoc;
            string urlCLP = Evcs.Url_CLP(uiCulture);
            if (onLine)
            {
                tDoc = await GetWebStringAsync(urlCLP);
            }
            else
            {
                tDoc = await ReadEvcs(EVFileType.CLP, rtThisRunner, uiCulture);
            }

            if (string.IsNullOrWhiteSpace(tDoc)) return null;
            XDocument? doc = null;
            await Task.Factory.StartNew(new Action(() => {
                doc = XDocument.Parse(tDoc);
            }));
            return doc;
        }

        /// <summary>
        /// Offline, reads and parses the embedded CLP text just like ReadXDocument, and blank text
        /// returns null. Online, XDocument.Load fetches the CLP address itself on a pool task.
        /// </summary>
        protected async Task<XDocument?> ReadXDocumentAndroid(bool onLine, IRtThisRunner rtThisRunner, EvroLio.Utils.UICultureFlags uiCulture)
        {
            XDocument? doc = null;
            string clp = string.Empty;
            if (!onLine)
            {
                clp = await ReadEvcs(EVFileType.CLP, rtThisRunner, uiCulture); if (string.IsNullOrWhiteSpace(clp)) return doc;
            }
            await Task.Factory.StartNew(new Action(() => {
                if (onLine)
                {
                    doc = XDocument.Load(Evcs.Url_CLP(uiCulture));
                }
                else
                {
                    doc = XDocument.Parse(clp);
                }
            }));
            return doc;
        }

        /// <summary>
        /// Fetches text through WebUtils.ReadStringAsync; callers handle a null result.
        /// </summary>
        private static async Task<string?> GetWebStringAsync(string url)
        {
            if (AppHelper.Platforms.Android)
            {
                return await new EvroLio.Utils.Webs.WebUtils().ReadStringAsync(url);
            }
            return await new EvroLio.Utils.Webs.WebUtils().ReadStringAsync(url);
        }

        [Obsolete("not use", true)]
        protected async Task<XDocument?> ReadXDocumentCLP(EvroLio.Utils.UICultureFlags uiCulture)
        {
            XDocument? doc = null;
            await Task.Factory.StartNew(new Action(() => {
                doc = XDocument.Load(Evcs.Url_CLP(uiCulture));
            }));
            return doc;
        }

        /// <summary>
        /// Turns null into an empty string and trims it, so column values never come back null.
        /// </summary>
        private static string Trim(string src)
        {
            return (string.Empty + src).Trim();
        }

        /// <summary>
        /// Splits one CSV line while honouring double quotes. Separators inside quotes stay in the
        /// field, a doubled quote inside quotes becomes one quote, and the quote marks themselves
        /// are dropped. For example, a,"b,c","d""e" gives the fields [a], [b,c] and [d"e]. An empty
        /// line gives one empty field, and a trailing comma adds an empty last field.
        /// </summary>
        private static string[] SmartSplit(string line, char separator = ',')
        {
            bool inQuotes = false;
            string field = "";
            List<string> result = new List<string>();

            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];

                if (inQuotes)
                {
                    if (c == '"')
                    {
                        if (i < line.Length - 1 && line[i + 1] == '"')
                        {
                            // Escaped quote ("")
                            i++;
                            field += "\"";
                        }
                        else
                        {
                            inQuotes = false;
                        }
                    }
                    else
                    {
                        field += c;
                    }
                }
                else
                {
                    // A quote opens quoted mode even in the middle of a field, so the text before
                    // and after it ends up in one field.
                    if (c == '"')
                    {
                        inQuotes = true;
                    }
                    else if (c == separator)
                    {
                        result.Add(field);
                        field = "";
                    }
                    else
                    {
                        field += c;
                    }
                }
            }

            // The last field has no separator after it, so it is added once the loop ends.
            result.Add(field); // Add last field
            return result.ToArray();
        }

        [Obsolete("not used private to protected", true)]
        protected void SetColors(StationArea result)
        {
            if (!result.Stations.IsNullOrEmpty())
            {
                int i = 0;
                foreach (Station d in result.Stations)
                {
                    if (i % 2 == 0)
                    {
                        d.BackgroundColor = Colors.CornflowerBlue;
                    }
                    else
                    {
                        d.BackgroundColor = Colors.DarkCyan;
                    }
                    i ++;
                }
            }
        }

        /// <summary>
        /// Finds the Area whose name equals what ConvertTo gives for this district type and
        /// culture, and wraps each of its district names in a District. It returns an empty
        /// ObservableCollection when SArea is null, has no areas, or no area matches.
        /// DistrictType.None maps to an empty string and matches only an area with that name.
        /// </summary>
        public static IList<District> ParseDistrict(StationArea? SArea, DistrictType districtType, EvroLio.Utils.UICultureFlags uiCulture)
        {
            IList<District> result = new ObservableCollection<District>();
            if (SArea == null) return result;
            if (SArea.Areas.IsNullOrEmpty())
            {
                return result;
            }
            
            Area? tArea = null;
            string dName = Evcs.ConvertTo(districtType, uiCulture);
            foreach(Area a in SArea.Areas)
            {
                // Only the first area with a matching name is used.
                if (a.Name == dName)
                {
                    tArea = a; break;
                }
            }

            if (tArea != null)
            {
                    foreach (string d in tArea.DistrictNames)
                    {
                        result.Add(new District(d));
                    }
            }
            return result;
        }
        
        /// <summary>
        /// Returns the stations whose Area equals districtType exactly. Each is a new Station built
        /// from the original, with Provider replaced by res.GetProviderEvcs. A null res or SArea,
        /// an empty Areas or Stations list, or a blank districtType gives an empty collection. An
        /// empty Areas list does so even though the filter reads only Stations.
        /// </summary>
        public static IList<Station> ParseStations(StationArea SArea,string districtType, RTRes res)
        {
            IList<Station> result = new ObservableCollection<Station>();
            if (res == null)
            {
                return result;
            }
            if (SArea == null) return result;
            if (SArea.Areas.IsNullOrEmpty())
            {
                return result;
            }
            if (SArea.Stations.IsNullOrEmpty())
            {
                return result;
            }
            if (string.IsNullOrWhiteSpace(districtType)) return result;
            foreach (Station q in SArea.Stations)
            {
                // Stations with a blank Area never match; a blank districtType was already
                // rejected above.
                if(string.IsNullOrWhiteSpace(q.Area)) continue;
                if (districtType == q.Area)
                {
                    Station d = new Station(q);
                    d.Provider = res.GetProviderEvcs(d.Provider); 
                    result.Add(d);
                }
            }

            return result;
        }
    }
}
