/*
 * Shows one stop or route entry as a MAUI content view whose string values and label font size
 * live in bindable properties, read and written through the CLR wrappers below. The constructor
 * that takes a flag and a resource object first builds the XAML tree, then queues a main-thread
 * update that sets LbStopOrRouteNumber to either the "Route" or the "Stop" resource text.
 * SetBindingAll ties each string property to the same-named path on whatever BindingContext the
 * view receives.
 */
using System.Threading.Tasks;
using HKTrafficFaceLibs.FaceLibs;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;

namespace GuiView.Libs.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StationForAllView2 : ContentView
{
    /// <summary>
    /// These are registered as attached properties but are used here as ordinary instance
    /// properties through the wrappers. Each defaults to an empty string and has a TwoWay default
    /// mode, so a plain binding also writes changes back to its source.
    /// </summary>
    public static readonly BindableProperty IndexProperty
    = BindableProperty.CreateAttached("Index",
                                      typeof(string),
                                      typeof(StationForAllView2),
                                      string.Empty,
                                      BindingMode.TwoWay);

    public static readonly BindableProperty NumProperty
    = BindableProperty.CreateAttached("Num",
                                      typeof(string),
                                      typeof(StationForAllView2),
                                      string.Empty,
                                      BindingMode.TwoWay);

    public static readonly BindableProperty OrigProperty
   = BindableProperty.CreateAttached("Orig",
                                     typeof(string),
                                     typeof(StationForAllView2),
                                     string.Empty,
                                     BindingMode.TwoWay);

    public static readonly BindableProperty DestProperty
   = BindableProperty.CreateAttached("Dest",
                                     typeof(string),
                                     typeof(StationForAllView2),
                                     string.Empty,
                                     BindingMode.TwoWay);

    public static readonly BindableProperty AddressProperty
   = BindableProperty.CreateAttached("Address",
                                     typeof(string),
                                     typeof(StationForAllView2),
                                     string.Empty,
                                     BindingMode.TwoWay);

    public static readonly BindableProperty DescriptionProperty
   = BindableProperty.CreateAttached("Description",
                                     typeof(string),
                                     typeof(StationForAllView2),
                                     string.Empty,
                                     BindingMode.TwoWay);

    public static readonly BindableProperty DistanceProperty
   = BindableProperty.CreateAttached("Distance",
                                     typeof(string),
                                     typeof(StationForAllView2),
                                     string.Empty,
                                     BindingMode.TwoWay);

    /// <summary>
    /// The default is computed once, when the class is first initialised, from
    /// SRunBase.SetFontSizeDefault(2, true). No binding mode is given, so the default mode applies.
    /// </summary>
    public static readonly BindableProperty LabelFontSizeProperty
   = BindableProperty.CreateAttached("LabelFontSize",
                                     typeof(double),
                                     typeof(StationForAllView2),
                                     SRunBase.SetFontSizeDefault(2, true));

    public StationForAllView2()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Chaining to this() runs InitializeComponent first, so LbStopOrRouteNumber exists before the
    /// queued update touches it.
    /// </summary>
    public StationForAllView2(bool route, RTRes res)
        : this()
    {
        // The empty catch discards any exception raised while the update is being queued, so
        // construction still completes.
        try
        {
            // Task.WhenAny over a single task finishes when that task finishes, so the lambda
            // waits for the label update to end.
            UIHelper
            .UIMainThread(async ()
                          => await Task.WhenAny(SetStopOrRouteNumberLabel(route,
                                                                          res)));
        }
        catch
        {
        }
    }


    public string Index
    {
        get => (string)GetValue(IndexProperty);
        set => SetValue(IndexProperty, value);
    }

    public string Num
    {
        get => (string)GetValue(NumProperty);
        set => SetValue(NumProperty, value);
    }

    public string Orig
    {
        get => (string)GetValue(OrigProperty);
        set => SetValue(OrigProperty, value);
    }

    public string Dest
    {
        get => (string)GetValue(DestProperty);
        set => SetValue(DestProperty, value);
    }

    public string Address
    {
        get => (string)GetValue(AddressProperty);
        set => SetValue(AddressProperty, value);
    }

    public string Description
    {
        get => (string)GetValue(DescriptionProperty);
        set => SetValue(DescriptionProperty, value);
    }

    public string Distance
    {
        get => (string)GetValue(DistanceProperty);
        set => SetValue(DistanceProperty, value);
    }

    /// <summary>
    /// Each binding uses the property's own name as its source path. For example, Num reads
    /// BindingContext.Num and, because the mode is TwoWay, pushes edits made on the view back to
    /// it.
    /// </summary>
    public void SetBindingAll()
    {
        this.SetBinding(IndexProperty, nameof(Index), BindingMode.TwoWay);
        this.SetBinding(NumProperty, nameof(Num), BindingMode.TwoWay);
        this.SetBinding(OrigProperty, nameof(Orig), BindingMode.TwoWay);
        this.SetBinding(DestProperty, nameof(Dest), BindingMode.TwoWay);
        this.SetBinding(AddressProperty, nameof(Address), BindingMode.TwoWay);
        this.SetBinding(DescriptionProperty, nameof(Description), BindingMode.TwoWay);
        this.SetBinding(DistanceProperty, nameof(Distance), BindingMode.TwoWay);
    }

    public double LabelFontSize
    {
        get => (double)GetValue(LabelFontSizeProperty);
        set => SetValue(LabelFontSizeProperty, value);
    }

    /// <summary>
    /// The label assignment runs inside UIHelper.UIAsync, and this method awaits it through a
    /// single-task WhenAny. For example, route = true sets the text to res.Get("Route"), while
    /// false sets it to res.Get("Stop").
    /// </summary>
    public async Task SetStopOrRouteNumberLabel(bool route, RTRes res)
    {
        await Task.WhenAny(UIHelper.UIAsync(() =>
        {
            if (route)
            {
                LbStopOrRouteNumber.Text = res.Get("Route");
                // Returning here keeps the Stop text from overwriting the Route text.
                return;
            }
            LbStopOrRouteNumber.Text = res.Get("Stop");
        }));
    }
}
