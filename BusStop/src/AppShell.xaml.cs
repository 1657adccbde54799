/*
 * Registers a route for MainPage and intercepts shell item switches aimed at a listed absolute
 * route, cancelling each one and navigating again to the same location with "//" removed, so the
 * new target is no longer absolute.
 */
namespace BusStop
{
    public partial class AppShell : Shell
    {
        /// <summary>
        /// Each entry is "//" plus the type's full name from Type.ToString(), matched exactly
        /// against the target's original string.
        /// </summary>
        readonly string[] PageNames = new string[] { "//" + typeof(MainPage) };
        public AppShell()
        {
            InitializeComponent();
            // Registration errors, such as a duplicate route, are swallowed.
            try
            {
                Routing.RegisterRoute(nameof(MainPage), typeof(MainPage));
            }
            catch { }
        }
        protected override void OnNavigating(ShellNavigatingEventArgs args)
        {
            base.OnNavigating(args);
            // Navigations with no current location pass through uncancelled.
            if (args.Current == null)
                return;
            if (args.Source != ShellNavigationSource.ShellItemChanged)
                return;
            var _Target = args.Target;
            if (_Target == null)
                return;
            var _TargetLocation = _Target.Location;
            if (_TargetLocation == null)
                return;
            foreach (var item in PageNames)
            {
                if (_TargetLocation.OriginalString == item)
                {
                    args.Cancel();
                    // The replacement navigation runs on the main thread, separate from the
                    // cancelled one.
                    QLibUI.Utils.UIs.UIHelper.UIMainThread(async () =>
                    {
                        var _location = string.Empty + _TargetLocation.OriginalString;
                        _location = _location.Trim();
                        _location = _location.Replace("//", string.Empty);
                        await Shell.Current.GoToAsync(_location);
                    });
                }
            }
        }
    }
}
