/*
 * Builds metro station records from the line and station enums, fills their coordinates by
 * matching enum names against a table of latitude and longitude rows, and turns arrival-data
 * responses into display rows. The Search methods and SearchNoAsync take every LineFlags value and
 * pass them to GetMtrStations. GetMtrStations uses the static Add<T> to create one Station per
 * station enum value that has resource text. One of the SetLatLon variants then joins a list of
 * line items to the coordinate rows by English name and numbers the stations. A skip flag is
 * checked throughout; when it is set, loops stop early and the station paths return an empty list
 * or clear it. Compare<T> looks up an enum value from its display text, and the JsonResult Add
 * overloads build UIText rows per direction, optionally rewriting times through ToMinutesString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using HKTrafficFaceLibs.FaceLibs.MtrLibs.MTR;
using EvroLio.Utils;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.MtrLibs.MTR;

namespace IxraTec.ForAllLibs.MtrForAllLibs;

/// <summary>
/// Declares no fields of its own here; every method shown works only on its arguments and on
/// locals.
/// </summary>
public class MtrHelper : MtrLrtHelperBase
{
    /// <summary>
    /// Runs the station pipeline on a thread-pool task: all LineFlags values go through
    /// GetMtrStations, then the async SetLatLon fills coordinates from the embedded file named by
    /// fileNameSpace and filename. configAwait is handed to ConfigureAwait for both awaits. Returns
    /// an empty list when there are no line flags or skip is set.
    /// </summary>
    public async Task<List<Station>> Search(bool skip, bool IsLogMtr, RTRes res, IRtThisRunner rtThisRunner, string fileNameSpace, string filename, bool configAwait)
    {
        // The lambda reassigns this captured variable, and the method awaits the task before
        // reading it, so the list returned is the one GetMtrStations built.
        List<Station> result = new();
        // Task.WhenAny over a single task completes when that task finishes, whether it ran to
        // completion or faulted, and does not rethrow. An exception in the lambda therefore
        // reaches no caller, and result holds whatever was assigned before it.
        await Task.WhenAny(Task.Run(async () =>
        {
            var lineFlags = GetLineFlags();
            // With no flags there is nothing to build, and result stays the empty list created
            // above.
            if (lineFlags == null) { return; }
            if (lineFlags.Length <= 0) { return; }
            // GetMtrStations checks skip itself, so with skip set this assigns an empty list.
            result = GetMtrStations(skip, lineFlags, IsLogMtr, res);
            // Must come after GetMtrStations, because it writes coordinates, Index and Id into the
            // Station objects already in result.
            await SetLatLon(skip, result, res, rtThisRunner, fileNameSpace, filename);
        })).ConfigureAwait(configAwait);
        // Starts only after the first task has been awaited, so the clearing cannot overlap the
        // station building.
        await Task.WhenAny(Task.Run(() =>
        {
            if (skip)
            {
                result?.Clear();
            }

        })).ConfigureAwait(configAwait);
        return result;
    }

    /// <summary>
    /// The stations built by GetMtrStations are added to the list object passed in as result, so
    /// the caller sees them together with the coordinates filled in afterwards.
    /// </summary>
    public async Task SearchNoAsync(bool skip, List<Station> result, bool IsLogMtr, RTRes res, IRtThisRunner rtThisRunner, string fileNameSpace, string filename, bool configAwait)
    {
        // What SRunBase.UIAsync does with each lambda is defined outside this class. This method
        // only awaits the returned tasks through Task.WhenAny, which does not rethrow a faulted
        // task's exception to the caller.
        await Task.WhenAny(SRuntime.Runtimes.SRunBase.UIAsync(async () =>
        {
            var lineFlags = GetLineFlags();
            if (lineFlags == null) { return; }
            if (lineFlags.Length <= 0) { return; }
            await Task.WhenAny(SRuntime.Runtimes.SRunBase.UIAsync(async () =>
            {
                // Stations are appended, not assigned, so entries the caller already had in result
                // stay in front. They take part in the coordinate matching and numbering done by
                // SetLatLonAsync, and are cleared with the rest when skip is set and that method
                // reaches its end.
                result.AddRange(GetMtrStations(skip, lineFlags, IsLogMtr, res));
                await Task.WhenAny(SRuntime.Runtimes.SRunBase.UIAsync(async () =>
                {
                    // The coordinate pass works on the same list object the caller passed, so
                    // coordinates, numbering and any clearing are seen through the caller's
                    // reference.
                    await Task.WhenAny(SetLatLonAsync(skip, result, res, rtThisRunner, fileNameSpace, filename));
                }));
            }));
        }));
    }


    /// <summary>
    /// Returns the LineFlags values as an untyped Array from EnumHelper.GetEnums; callers test each
    /// element with an is LineFlags pattern instead of casting.
    /// </summary>
    public static Array GetLineFlags()
    {
        return EnumHelper.GetEnums(typeof(LineFlags));
    }

    /// <summary>
    /// Builds one selectable TextItem per line flag, with the resource text from res as Text and
    /// the flag itself as Tag. Because skip is a fixed parameter, a true value returns a new empty
    /// list on the first element.
    /// </summary>
    public static List<TextItem> LineFlagsToTextItemList(bool skip, Array lineFlags, RTRes res)
    {
        List<TextItem> items = new();
        foreach (var item in lineFlags)
        {
            if (skip) { return new(); }
            if (item is LineFlags flag)
            {
                // The default value, numerically zero, is left out, so a LineFlags member equal to
                // zero never becomes an entry.
                if (flag == default(LineFlags)) { continue; }

                string txt = res.Get(flag);
                TextItem h = new()
                {
                    Text = txt,
                    Tag = flag
                };
                items.Add(h);
            }
        }

        // Distinct uses TextItem's default equality comparer, so what counts as a duplicate
        // depends on how TextItem defines equality.
        return items.Distinct().ToList();
    }

    /// <summary>
    /// Maps each LineFlags value to its station enum and appends, through the static Add&lt;T&gt;,
    /// one Station per station value, tagged with the value and with the line in Tag2. Five lines
    /// are handled; any other flag, including the default value, reaches the default case and adds
    /// nothing. Stations come out grouped by line, in the order of lineFlags and then of each
    /// station array.
    /// </summary>
    public static List<Station> GetMtrStations(bool skip, Array lineFlags, bool IsLogMtr, RTRes res)
    {
        List<Station> result = new();
        foreach (var item in lineFlags)
        {
            // skip does not change inside the loop, so this either returns on the first element or
            // never fires.
            if (skip) { return new(); }
            if (item is LineFlags line)
            {
                switch (line)
                {
                    case LineFlags.AirportExpressLine:
                        // Each case passes the full value list of one station enum. The generic
                        // argument must match that enum type, since Add<T> skips elements that are
                        // not a T.
                        Add<AirportExpressSta>(EnumHelper.GetEnums(typeof(AirportExpressSta)), line, result, IsLogMtr, res);
                        break;
                    case LineFlags.TungChungLine:
                        Add<TungChungSta>(EnumHelper.GetEnums(typeof(TungChungSta)), line, result, IsLogMtr, res);
                        break;
                    case LineFlags.TseungKwanOLine:
                        Add<TseungKwanOSta>(EnumHelper.GetEnums(typeof(TseungKwanOSta)), line, result, IsLogMtr, res);
                        break;
                    case LineFlags.TuenMaLine:
                        Add<TuenMaLineSta>(EnumHelper.GetEnums(typeof(TuenMaLineSta)), line, result, IsLogMtr, res);
                        break;
                    case LineFlags.EastRailLine:
                        Add<EastRailSta>(EnumHelper.GetEnums(typeof(EastRailSta)), line, result, IsLogMtr, res);
                        break;
                    default:
                        // Inside a switch, continue applies to the enclosing foreach and moves on
                        // to the next flag.
                        continue;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Copies latitude and longitude into itemStas by a three-way join. Each TextItem from
    /// MtrReader.GetAllLine carries a station enum value in Tag. That value's name is looked up in
    /// the EN field of the rows read from the embedded file, and the first Station with the same
    /// Tag takes that row's coordinates. Afterwards every station is numbered from 1 in list order.
    /// </summary>
    public static async Task SetLatLon(bool skip, List<Station> itemStas, RTRes res, IRtThisRunner rtThisRunner, string fileNameSpace, string filename)
    {
        // A new MtrReader is created per call; both the line list and the coordinate rows come
        // from it.
        MtrReader reader = new();
        var lines = reader.GetAllLine(res);
        // Any early return here leaves itemStas neither numbered nor cleared, even when skip is
        // set.
        if (CollectionHelper.IsNullOrEmpty(lines))
        {
            return;
        }
        if (lines is null) { return; }
        var allLines = lines;
        if (CollectionHelper.IsNullOrEmpty(allLines))
        {
            return;
        }
        // The embedded file is read only after the line list has proved non-empty, so an empty
        // line list skips the read.
        var latLons = await reader.ReadEmbeddedFileTo(fileNameSpace, filename, rtThisRunner);
        if (CollectionHelper.IsNullOrEmpty(latLons))
        {
            return;
        }

        // Each line item is tested against six station enum types in turn; a Tag can match at most
        // one, since a value has a single runtime type.
        foreach (var item in allLines)
        {
            // With skip set, the loop exits before any coordinate is touched, and the list is
            // cleared at the end of the method.
            if (skip) { break; }
            // The first latLons row whose EN equals the enum member name is used. String == is
            // ordinal and case-sensitive, so a row whose EN differs only in letter case never
            // matches.
            if (item.Tag is AirportExpressSta air)
            {
                foreach (var item2 in latLons)
                {
                    if (skip) { break; }
                    if (item2.EN == air.ToString())
                    {
                        foreach (var item3 in itemStas)
                        {
                            if (skip) { break; }
                            if (item3.Tag is AirportExpressSta bySta)
                            {
                                if (bySta == air)
                                {
                                    item3.Latitude = item2.Latitude;
                                    item3.Longitude = item2.Longitude;
                                    // Only the first station with this tag is updated; a second
                                    // Station object with the same tag keeps its old coordinates.
                                    break;
                                }
                            }
                        }
                        // Leaves the row loop after the first row with this name, whether or not a
                        // station was found, so later rows with the same EN are never used.
                        break;
                    }
                }
            }
            // The remaining blocks repeat the same row-then-station lookup for the other station
            // enums. A line item whose Tag is none of the six types, or a station value without a
            // row, leaves coordinates unchanged.
            if (item.Tag is TungChungSta tung)
            {
                foreach (var item2 in latLons)
                {
                    if (skip) { break; }
                    if (item2.EN == tung.ToString())
                    {
                        foreach (var item3 in itemStas)
                        {
                            if (skip) { break; }
                            if (item3.Tag is TungChungSta bySta)
                            {
                                if (bySta == tung)
                                {
                                    item3.Latitude = item2.Latitude;
                                    item3.Longitude = item2.Longitude;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            if (item.Tag is WestRailSta west)
            {
                foreach (var item2 in latLons)
                {
                    if (skip) { break; }
                    if (item2.EN == west.ToString())
                    {
                        foreach (var item3 in itemStas)
                        {
                            if (skip) { break; }
                            if (item3.Tag is WestRailSta bySta)
                            {
                                if (bySta == west)
                                {
                                    item3.Latitude = item2.Latitude;
                                    item3.Longitude = item2.Longitude;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            if (item.Tag is TseungKwanOSta tseungO)
            {
                foreach (var item2 in latLons)
                {
                    if (skip) { break; }
                    if (item2.EN == tseungO.ToString())
                    {
                        foreach (var item3 in itemStas)
                        {
                            if (skip) { break; }
                            if (item3.Tag is TseungKwanOSta bySta)
                            {
                                if (bySta == tseungO)
                                {
                                    item3.Latitude = item2.Latitude;
                                    item3.Longitude = item2.Longitude;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            if (item.Tag is TuenMaLineSta tm)
            {
                foreach (var item2 in latLons)
                {
                    if (skip) { break; }
                    if (item2.EN == tm.ToString())
                    {
                        foreach (var item3 in itemStas)
                        {
                            if (skip) { break; }
                            if (item3.Tag is TuenMaLineSta bySta)
                            {
                                if (bySta == tm)
                                {
                                    item3.Latitude = item2.Latitude;
                                    item3.Longitude = item2.Longitude;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            if (item.Tag is EastRailSta en)
            {
                foreach (var item2 in latLons)
                {
                    if (skip) { break; }
                    if (item2.EN == en.ToString())
                    {
                        foreach (var item3 in itemStas)
                        {
                            if (skip) { break; }
                            if (item3.Tag is EastRailSta bySta)
                            {
                                if (bySta == en)
                                {
                                    item3.Latitude = item2.Latitude;
                                    item3.Longitude = item2.Longitude;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }

        }
        // With no stations there is nothing to number or clear.
        if (CollectionHelper.IsNullOrEmpty(itemStas))
        {
            return;
        }
        if (!skip)
        {
            // Index and Id both get the 1-based position as a string; for example, three stations
            // get "1", "2" and "3". This overwrites earlier values, including those of stations
            // that received no coordinates.
            int index = 1;
            foreach (var item in itemStas)
            {
                item.Index = index.ToString();
                item.Id = index.ToString();
                index++;
            }
        }
        if (skip)
        {
            // Clears the caller's list in place, so every reference to it sees it empty. This
            // happens only when the method gets this far.
            itemStas.Clear();
        }
    }

    /// <summary>
    /// Same pipeline as the other Search, but the line list and coordinate rows come from the
    /// caller. No MtrReader or embedded file is involved, and SetLatLon runs synchronously inside
    /// the task.
    /// </summary>
    public async Task<List<Station>> Search(bool skip, bool IsLogMtr, RTRes res, IList<TextItem> items, IList<TextLatLon> latLons, bool configAwait)
    {
        List<Station> result = new();
        await Task.WhenAny(Task.Run(() =>
        {
            var lineFlags = GetLineFlags();
            if (lineFlags == null) { return; }
            if (lineFlags.Length <= 0) { return; }
            result = GetMtrStations(skip, lineFlags, IsLogMtr, res);
            // items plays the part that the reader's line list plays in the async SetLatLon.
            SetLatLon(skip, result, items, latLons);
        })).ConfigureAwait(configAwait);
        await Task.WhenAny(Task.Run(() =>
        {
            if (skip)
            {
                result?.Clear();
            }

        })).ConfigureAwait(configAwait);
        return result;
    }

    /// <summary>
    /// Same join, numbering and skip clearing as the async SetLatLon, over caller-supplied lists.
    /// Returns before numbering when either list is empty, so stations then keep their existing
    /// Index and Id.
    /// </summary>
    static void SetLatLon(bool skip, List<Station> itemStas, IList<TextItem> allLines, IList<TextLatLon> latLons)
    {
        if (CollectionHelper.IsNullOrEmpty(allLines))
        {
            return;
        }
        if (CollectionHelper.IsNullOrEmpty(latLons))
        {
            return;
        }

        // allLines decides which stations can receive coordinates: a station whose tag appears in
        // no item here is passed over, even if latLons has a row for it.
        foreach (var item in allLines)
        {
            if (skip) { break; }
            if (item.Tag is AirportExpressSta air)
            {
                foreach (var item2 in latLons)
                {
                    if (skip) { break; }
                    if (item2.EN == air.ToString())
                    {
                        foreach (var item3 in itemStas)
                        {
                            if (skip) { break; }
                            if (item3.Tag is AirportExpressSta bySta)
                            {
                                if (bySta == air)
                                {
                                    item3.Latitude = item2.Latitude;
                                    item3.Longitude = item2.Longitude;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            if (item.Tag is TungChungSta tung)
            {
                foreach (var item2 in latLons)
                {
                    if (skip) { break; }
                    if (item2.EN == tung.ToString())
                    {
                        foreach (var item3 in itemStas)
                        {
                            if (skip) { break; }
                            if (item3.Tag is TungChungSta bySta)
                            {
                                if (bySta == tung)
                                {
                                    item3.Latitude = item2.Latitude;
                                    item3.Longitude = item2.Longitude;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            if (item.Tag is WestRailSta west)
            {
                foreach (var item2 in latLons)
                {
                    if (skip) { break; }
                    if (item2.EN == west.ToString())
                    {
                        foreach (var item3 in itemStas)
                        {
                            if (skip) { break; }
                            if (item3.Tag is WestRailSta bySta)
                            {
                                if (bySta == west)
                                {
                                    item3.Latitude = item2.Latitude;
                                    item3.Longitude = item2.Longitude;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            if (item.Tag is TseungKwanOSta tseungO)
            {
                foreach (var item2 in latLons)
                {
                    if (skip) { break; }
                    if (item2.EN == tseungO.ToString())
                    {
                        foreach (var item3 in itemStas)
                        {
                            if (skip) { break; }
                            if (item3.Tag is TseungKwanOSta bySta)
                            {
                                if (bySta == tseungO)
                                {
                                    item3.Latitude = item2.Latitude;
                                    item3.Longitude = item2.Longitude;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            if (item.Tag is TuenMaLineSta tm)
            {
                foreach (var item2 in latLons)
                {
                    if (skip) { break; }
                    if (item2.EN == tm.ToString())
                    {
                        foreach (var item3 in itemStas)
                        {
                            if (skip) { break; }
                            if (item3.Tag is TuenMaLineSta bySta)
                            {
                                if (bySta == tm)
                                {
                                    item3.Latitude = item2.Latitude;
                                    item3.Longitude = item2.Longitude;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
            if (item.Tag is EastRailSta en)
            {
                foreach (var item2 in latLons)
                {
                    if (skip) { break; }
                    if (item2.EN == en.ToString())
                    {
                        foreach (var item3 in itemStas)
                        {
                            if (skip) { break; }
                            if (item3.Tag is EastRailSta bySta)
                            {
                                if (bySta == en)
                                {
                                    item3.Latitude = item2.Latitude;
                                    item3.Longitude = item2.Longitude;
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
            }

        }
        if (CollectionHelper.IsNullOrEmpty(itemStas))
        {
            return;
        }
        if (!skip)
        {
            int index = 1;
            foreach (var item in itemStas)
            {
                item.Index = index.ToString();
                item.Id = index.ToString();
                index++;
            }
        }
        if (skip)
        {
            itemStas.Clear();
        }
    }

    /// <summary>
    /// Runs the same lookup as SetLatLon in three nested stages passed to SRunBase.UIAsync: reading
    /// the line list, reading the embedded coordinate file, and the join with numbering. Each stage
    /// is awaited through Task.WhenAny, so exceptions thrown inside do not reach the caller.
    /// </summary>
    public static async Task SetLatLonAsync(bool skip, List<Station> itemStas, RTRes res, IRtThisRunner rtThisRunner, string fileNameSpace, string filename)
    {
        await Task.WhenAny(SRuntime.Runtimes.SRunBase.UIAsync(async () =>
        {
            MtrReader reader = new();
            var lines = reader.GetAllLine(res);
            if (CollectionHelper.IsNullOrEmpty(lines))
            {
                return;
            }
            // Declared in the outer lambda so that the innermost stage can capture it after the
            // assignment below.
            IList<TextItem> allLines = new List<TextItem>();
            if (lines is null) { return; }
            allLines = lines;
            if (CollectionHelper.IsNullOrEmpty(allLines))
            {
                return;
            }
            await Task.WhenAny(SRuntime.Runtimes.SRunBase.UIAsync(async () =>
            {
                // Nullable result; the check below ends this stage when it is null or empty, and
                // the inner stage is created only after that check.
                IList<TextLatLon>? latLons = await reader.ReadEmbeddedFileTo(fileNameSpace, filename, rtThisRunner);
                if (CollectionHelper.IsNullOrEmpty(latLons))
                {
                    return;
                }
                await Task.WhenAny(SRuntime.Runtimes.SRunBase.UIAsync(() =>
                {
                    // From here on, the loops, the numbering and the skip clearing follow
                    // SetLatLon step for step.
                    foreach (var item in allLines)
                    {
                        if (skip) { break; }
                        if (item.Tag is AirportExpressSta air)
                        {
                            foreach (var item2 in latLons)
                            {
                                if (skip) { break; }
                                if (item2.EN == air.ToString())
                                {
                                    foreach (var item3 in itemStas)
                                    {
                                        if (skip) { break; }
                                        if (item3.Tag is AirportExpressSta bySta)
                                        {
                                            if (bySta == air)
                                            {
                                                item3.Latitude = item2.Latitude;
                                                item3.Longitude = item2.Longitude;
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        if (item.Tag is TungChungSta tung)
                        {
                            foreach (var item2 in latLons)
                            {
                                if (skip) { break; }
                                if (item2.EN == tung.ToString())
                                {
                                    foreach (var item3 in itemStas)
                                    {
                                        if (skip) { break; }
                                        if (item3.Tag is TungChungSta bySta)
                                        {
                                            if (bySta == tung)
                                            {
                                                item3.Latitude = item2.Latitude;
                                                item3.Longitude = item2.Longitude;
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        if (item.Tag is WestRailSta west)
                        {
                            foreach (var item2 in latLons)
                            {
                                if (skip) { break; }
                                if (item2.EN == west.ToString())
                                {
                                    foreach (var item3 in itemStas)
                                    {
                                        if (skip) { break; }
                                        if (item3.Tag is WestRailSta bySta)
                                        {
                                            if (bySta == west)
                                            {
                                                item3.Latitude = item2.Latitude;
                                                item3.Longitude = item2.Longitude;
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        if (item.Tag is TseungKwanOSta tseungO)
                        {
                            foreach (var item2 in latLons)
                            {
                                if (skip) { break; }
                                if (item2.EN == tseungO.ToString())
                                {
                                    foreach (var item3 in itemStas)
                                    {
                                        if (skip) { break; }
                                        if (item3.Tag is TseungKwanOSta bySta)
                                        {
                                            if (bySta == tseungO)
                                            {
                                                item3.Latitude = item2.Latitude;
                                                item3.Longitude = item2.Longitude;
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        if (item.Tag is TuenMaLineSta tm)
                        {
                            foreach (var item2 in latLons)
                            {
                                if (skip) { break; }
                                if (item2.EN == tm.ToString())
                                {
                                    foreach (var item3 in itemStas)
                                    {
                                        if (skip) { break; }
                                        if (item3.Tag is TuenMaLineSta bySta)
                                        {
                                            if (bySta == tm)
                                            {
                                                item3.Latitude = item2.Latitude;
                                                item3.Longitude = item2.Longitude;
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        if (item.Tag is EastRailSta en)
                        {
                            foreach (var item2 in latLons)
                            {
                                if (skip) { break; }
                                if (item2.EN == en.ToString())
                                {
                                    foreach (var item3 in itemStas)
                                    {
                                        if (skip) { break; }
                                        if (item3.Tag is EastRailSta bySta)
                                        {
                                            if (bySta == en)
                                            {
                                                item3.Latitude = item2.Latitude;
                                                item3.Longitude = item2.Longitude;
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    if (CollectionHelper.IsNullOrEmpty(itemStas))
                    {
                        return;
                    }
                    if (!skip)
                    {
                        int index = 1;
                        foreach (var item in itemStas)
                        {
                            item.Index = index.ToString();
                            item.Id = index.ToString();
                            index++;
                        }
                    }
                    if (skip)
                    {
                        itemStas.Clear();
                    }
                }));
            }));
        }));
    }

    /// <summary>
    /// Appends a TextItem for each element of arrs that is a T, with the resource text for the
    /// value's name as Text and the value as Tag. Both IsLog branches perform the same steps. The
    /// first value with blank resource text ends the whole method: entries already added stay and
    /// the rest are dropped. For example, if the third of five values has no text, only the first
    /// two are added.
    /// </summary>
    public void Add<T>(Array arrs, IList<TextItem> items, bool IsLog, RTRes res)
    {
        // RTRunner.IsError decides whether arrs is usable; when it reports an error, nothing is
        // added.
        if (RTRunner.IsError(arrs))
        {
            return;
        }

        if (IsLog)
        {
            foreach (var item in arrs)
            {
                if (item is T sta)
                {
                    string staText = res.Get(sta.ToString());
                    if (string.IsNullOrWhiteSpace(staText))
                    {
                        return;
                    }
                    items.Add(new TextItem()
                    {
                        Text = staText,
                        Tag = sta
                    });
                }
            }
        }
        else
        {
            foreach (var item in arrs)
            {
                if (item is T sta)
                {
                    string staText = res.Get(sta.ToString());
                    if (string.IsNullOrWhiteSpace(staText))
                    {
                        return;
                    }
                    items.Add(new TextItem()
                    {
                        Text = staText,
                        Tag = sta
                    });
                }
            }
        }
    }

    /// <summary>
    /// Station counterpart of the method above, used by GetMtrStations. Each value of type T
    /// becomes a Station with its resource text in Address, the value in Tag and the line in Tag2;
    /// elements of another type are passed over. The same stop-at-first-blank-text rule applies,
    /// and since GetMtrStations calls this once per line, a missing text cuts off only the rest of
    /// that line.
    /// </summary>
    public static void Add<T>(Array arrs, LineFlags line, IList<Station> result, bool IsLog, RTRes res)
    {
        if (RTRunner.IsError(arrs))
        {
            return;
        }

        if (IsLog)
        {
            foreach (var item in arrs)
            {
                if (item is T sta)
                {
                    string staText = res.Get(sta.ToString());
                    if (string.IsNullOrWhiteSpace(staText))
                    {
                        return;
                    }
                    result.Add(new Station()
                    {
                        Address = staText,
                        Tag = sta,
                        Tag2 = line
                    });
                }
            }
        }
        else
        {
            foreach (var item in arrs)
            {
                if (item is T sta)
                {
                    string staText = res.Get(sta.ToString());
                    if (string.IsNullOrWhiteSpace(staText))
                    {
                        return;
                    }
                    result.Add(new Station()
                    {
                        Address = staText,
                        Tag = sta,
                        Tag2 = line
                    });
                }
            }
        }

    }

    /// <summary>
    /// Looks up an enum value from its display text. Returns the first T in arrs whose resource
    /// text equals text exactly, boxed as object. Returns null when text is blank, when IsError
    /// reports arrs, when nothing matches, or when a value with blank resource text comes before
    /// any match.
    /// </summary>
    public static object? Compare<T>(Array arrs, string text, RTRes res)
    {
        object? obj = null;
        if (RTRunner.IsError(arrs))
        {
            return obj;
        }
        if (string.IsNullOrWhiteSpace(text))
        {
            return obj;
        }

        foreach (var item in arrs)
        {
            if (item is T sta)
            {
                string staText = res.Get(sta.ToString());
                if (string.IsNullOrWhiteSpace(staText))
                {
                    return obj;
                }
                if (text == staText)
                {
                    obj = sta;
                    break;
                }
            }
        }

        return obj;
    }

    /// <summary>
    /// Turns a successful response into display rows appended to items, UP entries first and then
    /// DOWN entries. Within each direction, the first row carries origStation and a visible title,
    /// while later rows have an empty origStation and a hidden title, giving one heading per
    /// direction. An error status or null Data adds nothing.
    /// </summary>
    public static void Add(JsonResult jsonResult, string origStation, IList<UIText> items, object sta, LineFlags MTRLine, bool IsSplitTime, IRtThisRunner runner)
    {
        /*成功*/
        if (!jsonResult.IsErrorStatus)
        {
            if (jsonResult.Data is null) { return; }
            if (!CollectionHelper.IsNullOrEmpty(jsonResult.Data.UP))
            {
                int up = 0;
                foreach (var item in jsonResult.Data.UP)
                {
                    UIText uIText = new(item);
                    // The counter only separates the first row from the rest; it starts at 0 and
                    // only grows, so the else-if branch covers every later row.
                    if (up == 0)
                    {
                        uIText.OrigStation = origStation;
                        uIText.IsTitleVisable = true;
                    }
                    else if (up > 0)
                    {
                        uIText.OrigStation = string.Empty;
                        uIText.IsTitleVisable = false;
                    }
                    uIText.IsUp = true;

                    // Direction is passed as 0 here and as UpDownFlag.Down in the DOWN loop. The
                    // time rewrite below reads uIText.Time after these three calls, so it sees
                    // whatever they leave there.
                    uIText.SetUpOrDown(sta, 0, runner.Res);
                    uIText.DelayToYesOrNo(jsonResult, runner.Res);
                    uIText.DestToUICulture(MTRLine, item.Dest, runner.Res);
                    // With IsSplitTime set, the raw time is replaced only when ToMinutesString
                    // yields non-blank text; otherwise the value from the response stays.
                    if (IsSplitTime)
                    {
                        string timeText = ToMinutesString(uIText.Time, runner, uIText);
                        if (!string.IsNullOrWhiteSpace(timeText))
                        {
                            uIText.Time = timeText;
                        }
                    }
                    items.Add(uIText);
                    up++;
                }
            }
            // DOWN is handled independently of UP with its own counter, so a response with only
            // DOWN entries still gets its own heading row.
            if (!CollectionHelper.IsNullOrEmpty(jsonResult.Data.DOWN))
            {
                int down = 0;
                foreach (var item in jsonResult.Data.DOWN)
                {
                    UIText uIText = new(item);
                    if (down == 0)
                    {
                        uIText.OrigStation = origStation;
                        uIText.IsTitleVisable = true;
                    }
                    else if (down > 0)
                    {
                        uIText.OrigStation = string.Empty;
                        uIText.IsTitleVisable = false;
                    }
                    uIText.IsUp = false;

                    uIText.SetUpOrDown(sta, UpDownFlag.Down, runner.Res);
                    uIText.DelayToYesOrNo(jsonResult, runner.Res);
                    uIText.DestToUICulture(MTRLine, item.Dest, runner.Res);
                    if (IsSplitTime)
                    {
                        string timeText = ToMinutesString(uIText.Time, runner, uIText);
                        if (!string.IsNullOrWhiteSpace(timeText))
                        {
                            uIText.Time = timeText;
                        }
                    }
                    items.Add(uIText);
                    down++;
                }
            }

        }
    }

    /// <summary>
    /// Single-direction variant, with isUp choosing UP or DOWN. Besides what the two-direction
    /// method sets, it fills the direction-specific origin and destination fields from UpOrDown and
    /// Dest, but only when they are still blank, so values already present on the UIText are kept.
    /// </summary>
    public static void Add(JsonResult jsonResult, bool isUp, string origStation, IList<UIText> items, object sta, LineFlags MTRLine, bool IsSplitTime, IRtThisRunner runner)
    {
        /*成功*/
        if (!jsonResult.IsErrorStatus)
        {
            if (jsonResult.Data is null) { return; }
            if (isUp)
            {
                if (!CollectionHelper.IsNullOrEmpty(jsonResult.Data.UP))
                {
                    int up = 0;
                    foreach (var item in jsonResult.Data.UP)
                    {
                        UIText uIText = new(item);
                        if (up == 0)
                        {
                            uIText.OrigStation = origStation;
                            uIText.IsTitleVisable = true;
                        }
                        else if (up > 0)
                        {
                            uIText.OrigStation = string.Empty;
                            uIText.IsTitleVisable = false;
                        }
                        uIText.IsUp = true;

                        uIText.SetUpOrDown(sta, 0, runner.Res);
                        uIText.DelayToYesOrNo(jsonResult, runner.Res);
                        uIText.DestToUICulture(MTRLine, item.Dest, runner.Res);

                        // Runs after SetUpOrDown and DestToUICulture, so the fallbacks copy
                        // UpOrDown and Dest as those calls left them.
                        if (string.IsNullOrWhiteSpace(uIText.OrigStationUp))
                        {
                            uIText.OrigStationUp = uIText.UpOrDown;
                        }
                        if (string.IsNullOrWhiteSpace(uIText.DestStationUp))
                        {
                            uIText.DestStationUp = uIText.Dest;
                        }

                        if (IsSplitTime)
                        {
                            string timeText = ToMinutesString(uIText.Time, runner, uIText);
                            if (!string.IsNullOrWhiteSpace(timeText))
                            {
                                uIText.Time = timeText;
                            }
                        }

                        items.Add(uIText);
                        up++;
                    }
                }
            }
            else
            {
                // Same steps for the DOWN entries, using UpDownFlag.Down and the Down-specific
                // fields.
                if (!CollectionHelper.IsNullOrEmpty(jsonResult.Data.DOWN))
                {
                    int down = 0;
                    foreach (var item in jsonResult.Data.DOWN)
                    {
                        UIText uIText = new(item);
                        if (down == 0)
                        {
                            uIText.OrigStation = origStation;
                            uIText.IsTitleVisable = true;
                        }
                        else if (down > 0)
                        {
                            uIText.OrigStation = string.Empty;
                            uIText.IsTitleVisable = false;
                        }
                        uIText.IsUp = false;

                        uIText.SetUpOrDown(sta, UpDownFlag.Down, runner.Res);
                        uIText.DelayToYesOrNo(jsonResult, runner.Res);
                        uIText.DestToUICulture(MTRLine, item.Dest, runner.Res);
                        if (string.IsNullOrWhiteSpace(uIText.OrigStationDown))
                        {
                            uIText.OrigStationDown = uIText.UpOrDown;
                        }
                        if (string.IsNullOrWhiteSpace(uIText.DestStationDown))
                        {
                            uIText.DestStationDown = uIText.Dest;
                        }

                        if (IsSplitTime)
                        {
                            string timeText = ToMinutesString(uIText.Time, runner, uIText);
                            if (!string.IsNullOrWhiteSpace(timeText))
                            {
                                uIText.Time = timeText;
                            }
                        }

                        items.Add(uIText);
                        down++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Produces the display time for one row. The trimmed time string, with hyphens replaced by
    /// slashes, goes to runner.EtaToMinuteString, and the seconds part comes from runner.SplitTime
    /// applied to uiText.SplitTime's output. With a TimeSpanner the two are joined by
    /// ConcatMinutesString; without one, the seconds text alone is returned. An empty result makes
    /// the callers keep the original Time.
    /// </summary>
    static string ToMinutesString(string timeOrg, IRtThisRunner runner, UIText uiText)
    {
        string result = string.Empty;
        // Concatenating with string.Empty turns a null timeOrg into an empty string before Trim,
        // so a null time does not throw here.
        string timeString = (string.Empty + timeOrg).Trim();
        // Every hyphen becomes a slash, so hyphen-separated parts reach EtaToMinuteString and
        // SplitTime separated by slashes.
        timeString = timeString.Replace("-", "/");

        /*分鐘計*/
        TimeSpanner? ts = runner.EtaToMinuteString(timeString, true);/*分鐘計*/

        // Computed before the null test because both branches use it.
        string timeSecondString = runner.SplitTime(uiText.SplitTime(timeString));
        if (ts is not null)
        {
            /*帶有進度計數的，就要帶有秒數扣除*/
            result = runner.ConcatMinutesString(ts, timeSecondString);
        }
        else
        {
            result = timeSecondString;
        }
        return result;
    }
}
