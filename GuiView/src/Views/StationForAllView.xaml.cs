/*
 * Shows a label whose text comes from a resource lookup under the key "Route" or "Stop", with a
 * bindable font size. The parameterized constructor first builds the view, then queues the label
 * update on the UI main thread.
 */
using QLibUI.Utils.UIs;
using SRuntime.Runtimes;
using HKTrafficFaceLibs.FaceLibs;

namespace GuiView.Libs.Views
{
    public partial class StationForAllView : ContentView
    {
        /// <summary>
        /// The default font size is computed once, when the type is first initialized, and shared
        /// by every instance.
        /// </summary>
        public static readonly BindableProperty LabelFontSizeProperty =
            BindableProperty.CreateAttached(
                nameof(LabelFontSize), typeof(double), typeof(StationForAllView),
                SRunBase.SetFontSizeDefault(2d, true), BindingMode.OneWay);

        public double LabelFontSize
        {
            get => (double)GetValue(LabelFontSizeProperty);
            set => SetValue(LabelFontSizeProperty, value);
        }

        public StationForAllView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so LbStopOrRouteNumber exists before
        /// the queued update touches it.
        /// </summary>
        public StationForAllView(bool route, RTRes res) : this()
        {
            try
            {
                UIHelper.UIMainThread(async () =>
                {
                    // WhenAny over a single task waits for it to finish, but does not rethrow a
                    // fault from it.
                    await Task.WhenAny(SetStopOrRouteNumberLabel(route, res));
                });
            }
            catch
            { }
        }

        public async Task SetStopOrRouteNumberLabel(bool route, RTRes res)
        {
            await Task.WhenAny(UIHelper.UIAsync(() =>
            {
                // For example, route true sets the text from res.Get("Route"), and false sets it
                // from res.Get("Stop").
                if (route)
                {
                    LbStopOrRouteNumber.Text = res.Get("Route");
                }
                else
                {
                    LbStopOrRouteNumber.Text = res.Get("Stop");
                }
            }));
        }
    }
}
