/*
 * Builds a list of light-rail stations from the zone menu items of an ILrt and a location table
 * read from an embedded file. One background task first gathers zone labels and tags each menu
 * item with the label of its zone group. It then keeps each item whose Menu text equals a
 * location's EN value, turning the pair into a Station via Create. A second task, run only after
 * the first has finished, numbers the stations from 1. When skip is true the returned list is
 * emptied.
 */
using System.Collections.ObjectModel;
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using EvroLio.Utils;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.Controllers;
using STraffic.STrafficLibs.MtrLibs;
using STraffic.STrafficLibs.MtrLibs.LRT;

namespace IxraTec.ForAllLibs.MtrForAllLibs;

public class LrtMenuItem
{
    public string? ZoneText { get; set; }
    public ResMenuLRTs[]? ZoneMenu { get; set; }
}

public class LrtHelper : MtrLrtHelperBase
{
    public async Task<List<Station>> Search(bool skip, ILrt lrt, IRtThisRunner rtThisRunner, string fileNameSpace, string filename, bool configAwait)
    {
        List<Station> stations = new();
        await Task.WhenAny(Task.Run(async () =>
        {
            var zones = new ObservableCollection<TextItem>();
            // Zones 1 to 5 get labels from FormatTextItemText, and a sixth comes from
            // FormatTextItemTextA(5), so without skip the zones list holds six labels.
            for (int i = 1; i <= 5; i++)
            {
                if (skip) { break; }
                var tag = new TextItem { Text = lrt.FormatTextItemText(i) };
                zones.Add(tag);
            }
            var tag2 = new TextItem { Text = lrt.FormatTextItemTextA(5) };
            zones.Add(tag2);
            lrt.OnLoad();
            var items = new List<UIMenuText>();
            // Labels are matched to groups by position, so tagging happens only when ZoneItems has
            // exactly as many groups as there are labels; otherwise items stays empty and the
            // method returns no stations.
            if (zones.Count == lrt.ZoneItems.Count)
            {
                int nz = 0;
                foreach (var items2 in lrt.ZoneItems)
                {
                    if (skip) { break; }
                    foreach (var item2 in items2)
                    {
                        if (skip) { break; }
                        // nz moves in step with the groups, so every item in the third group gets
                        // zones[2].Text.
                        item2.Tag3 = zones[nz].Text;
                        items.Add(item2);
                    }
                    nz++;
                }
            }
            IList<UIMenuText> items3 = items;
            if (items3 != null)
            {
                if (items3.IsNullOrEmpty()) { return; }
                var locations = await lrt.Reader.ReadEmbeddedFileTo(fileNameSpace, filename, rtThisRunner);
                if (locations.IsNullOrEmpty()) { return; }
                foreach (var it in items3)
                {
                    if (skip) { break; }
                    foreach (var loc in locations)
                    {
                        if (skip) { break; }
                        // The first location whose EN equals the item's Menu text creates one
                        // station and ends the inner loop. An item is dropped if nothing matches
                        // or if Tag3 is not a string.
                        if (loc.EN == it.Menu.ToString())
                        {
                            var zone = it.Tag3 as string;
                            if (zone == null) { break; }
                            stations.Add(Create(it, loc, zone));
                            break;
                        }
                    }
                }
                stations.IsNullOrEmpty();
            }
            return;
        })).ConfigureAwait(configAwait);
        await Task.WhenAny(Task.Run(() =>
        {
            if (!skip)
            {
                int nz = 1;
                foreach (var sta in stations)
                {
                    if (skip) { break; }
                    // Stations are numbered 1, 2, 3 and so on in list order, and the same string
                    // goes into Index and Id; the third station gets "3" for both.
                    sta.Index = nz.ToString();
                    sta.Id = nz.ToString();
                    nz++;
                }
            }
            if (skip)
            {
                stations.Clear();
            }
            return;
        })).ConfigureAwait(configAwait);
        return stations;
    }
}
