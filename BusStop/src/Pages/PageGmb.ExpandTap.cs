/*
 * Runs ExpandButtonClicked for Views4 on the UI path that Rt.Ins.UIAsync provides when the expand
 * control is tapped.
 */
using Microsoft.Maui.Controls.Shapes;
using Newtonsoft.Json.Linq;
using STraffic.STrafficLibs;
using STraffic.STrafficLibs.GmbLibs;
using SNM = System.Numerics;
using IxraTec.ForAllLibs.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Graphics;
using BusStop.HKTrafficLibs;
using SRuntime;
using System.Threading.Tasks;
namespace BusStop.Pages;

public partial class PageGmb : PageNormalBase, IxraTec.ForAllLibs.ViewModels.IGmbPage
{
    async void ExpandCollectionView(object sender, TappedEventArgs e)
    {
        async void sync()
        {
            // Task.WhenAny over one task finishes when that task does without rethrowing its
            // exception.
            await Task.WhenAny(ExpandButtonClicked(sender, Views4));
        }
        await Task.WhenAny(Rt.Ins.UIAsync(this, sync));
    }

}
