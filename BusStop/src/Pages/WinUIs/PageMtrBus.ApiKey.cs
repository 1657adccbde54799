/*
 * Part of the PageMtrBus page that holds API-key and timing fields; its constructor loads the XAML
 * layout and then sets the page title.
 */
using Android.App;
using Android.OS;
using Android.Graphics;
using BusStop.Pages.AppUnits;
using Mapsui.Limiting;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Microsoft.Maui.Controls.PlatformConfiguration.WindowsSpecific;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics.Text;
using System.Text.Json;

namespace BusStop.Pages.WinUIs;

public partial class PageMtrBus
{

    //取得 APIKweyObj
    string tmpJSonKeyResult = "";
    XmlDoc_ApiKey? xmlDoc_ApiKeyClass = null;
    /// <summary>
    /// Both dates start at construction time, and Span starts at zero.
    /// </summary>
    DateTime StartDate = DateTime.Now;
    DateTime EndDate = DateTime.Now;
    TimeSpan Span = new TimeSpan(0);

    //判斷是否是手機及設定按鍵大小
    private bool isPhone = false;

    public PageMtrBus()
	{
        InitializeComponent();

        // The title text comes from the ResStr resource strings.
        this.Title = ResStr.PageMtrBusTitle;

    }
}
