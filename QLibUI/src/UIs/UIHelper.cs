/*
 * Static helpers for MAUI apps that queue work onto the UI thread and change controls from any
 * thread. The dispatch route depends on the WinUI platform flag and on two static switches,
 * UseAppDispatch and UseBeginInvokeOnMainThread, which every UIThread and UIAsync overload reads
 * at call time. The text, color, visibility and enabled setters all go through UIThread, so they
 * return before the change is applied. Other helpers choose navigation bar and back button
 * settings by device idiom, attach tap recognizers, read the visual tree and reflected properties,
 * open URLs per platform, and close the app.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using DefineLibs.IFaceDefines;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using EvroLio.Utils;
using AppHelper = QLibUI.Utils.UIs.AppHelper;

namespace QLibUI.Utils.UIs;

public class UIHelper
{
    /// <summary>
    /// When true, off WinUI, work goes to the Application or control Dispatcher. When false, it
    /// goes through the MainThread class instead.
    /// </summary>
    public static bool UseAppDispatch { get; set; } = true;
    /// <summary>
    /// Read only by UIAsync, and only when UseAppDispatch is false. It picks fire-and-forget
    /// BeginInvokeOnMainThread over awaitable InvokeOnMainThreadAsync.
    /// </summary>
    public static bool UseBeginInvokeOnMainThread { get; set; }

    /// <summary>
    /// A private constructor, so the class is used only through its static members.
    /// </summary>
    private UIHelper()
    {

    }

    public static void UIMainThread(Action action)
    {
        // On WinUI, Application.Current and its Dispatcher are dereferenced without checks, so a
        // null throws. The other branch uses null-conditionals, so a missing application means the
        // action never runs.
        if (AppHelper.Platforms.WinUI)
        {
            Application.Current.Dispatcher.Dispatch(action);
        }
        else
        {
            if (UseAppDispatch)
            {
                Application.Current?.Dispatcher?.Dispatch(action);
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(action);
            }
        }
    }
    public static void UIThread(VisualElement? ctrl, Action action)
    {
        if (AppHelper.Platforms.WinUI)
        {
            // On WinUI a null ctrl throws here. With UseAppDispatch on, a null ctrl silently drops
            // the action. With it off, ctrl is ignored and the app's main thread is used.
            ctrl!.Dispatcher.Dispatch(action);
        }
        else
        {
            if (UseAppDispatch)
            {
                ctrl?.Dispatcher?.Dispatch(action);
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(action);
            }
        }
    }

    public static void UIThread(Element? ctrl, Action action)
    {
        if (AppHelper.Platforms.WinUI)
        {
            // Unlike the VisualElement overload, both dispatcher branches tolerate a null ctrl or
            // Dispatcher by skipping the action.
            ctrl?.Dispatcher?.Dispatch(action);
        }
        else
        {
            if (UseAppDispatch)
            {
                ctrl?.Dispatcher?.Dispatch(action);
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(action);
            }
        }
    }
    /// <summary>
    /// Dispatch and BeginInvokeOnMainThread only queue the action, so those paths complete once it
    /// is queued, not once it has run. Only the InvokeOnMainThreadAsync path waits for the action
    /// to finish.
    /// </summary>
    public static async Task UIAsync(Action action)
    {
        if (AppHelper.Platforms.WinUI)
        {
            await Task.Run(() => Application.Current.Dispatcher.Dispatch(action));
        }
        else
        {
            if (UseAppDispatch)
            {
                // WhenAny over one task completes with that task and does not rethrow its
                // exception, so failures from the queuing step are not surfaced to the caller.
                await Task.WhenAny(Task.Run(() => Application.Current?.Dispatcher?.Dispatch(action)));
            }
            else
            {
                if (UseBeginInvokeOnMainThread)
                {
                    await Task.Run(() => MainThread.BeginInvokeOnMainThread(action));
                }
                else
                {
                    await MainThread.InvokeOnMainThreadAsync(action);
                }
            }
        }
    }
    /// <summary>
    /// The token only governs whether Task.Run starts. An action already queued is not withdrawn.
    /// The WinUI branch does not pass the token at all.
    /// </summary>
    public static async Task UIAsync(Action action, System.Threading.CancellationToken token)
    {
        if (AppHelper.Platforms.WinUI)
        {
            await Task.Run(() => Application.Current?.Dispatcher?.Dispatch(action));
        }
        else
        {
            if (UseAppDispatch)
            {
                // If the token is already cancelled, Task.Run yields a cancelled task. WhenAny
                // absorbs that cancellation, while the other branches' awaits throw
                // TaskCanceledException.
                await Task.WhenAny(Task.Run(() => Application.Current?.Dispatcher?.Dispatch(action), token));
            }
            else
            {
                if (UseBeginInvokeOnMainThread)
                {
                    await Task.Run(() => MainThread.BeginInvokeOnMainThread(action), token);
                }
                else
                {
                    await Task.Run(async () => await MainThread.InvokeOnMainThreadAsync(action), token);
                }
            }
        }
    }
    /// <summary>
    /// The WinUI and app-dispatch paths read token.Token directly, so they need a non-null source.
    /// A null source is handled only on the MainThread paths below.
    /// </summary>
    public static async Task UIAsync(Action action, System.Threading.CancellationTokenSource token)
    {
        if (AppHelper.Platforms.WinUI)
        {
            await Task.Run(() => Application.Current.Dispatcher.Dispatch(action), token.Token);
        }
        else
        {
            if (UseAppDispatch)
            {
                await Task.WhenAny(Task.Run(() => Application.Current?.Dispatcher?.Dispatch(action), token.Token));
            }
            else
            {
                if (UseBeginInvokeOnMainThread)
                {
                    if (token == null)
                    {
                        await Task.Run(() => MainThread.BeginInvokeOnMainThread(action));
                    }
                    else
                    {
                        await Task.Run(() => MainThread.BeginInvokeOnMainThread(action), token.Token);
                    }
                }
                else
                {
                    if (token == null)
                    {
                        await Task.Run(async () => await MainThread.InvokeOnMainThreadAsync(action));
                    }
                    else
                    {
                        await Task.Run(async () => await MainThread.InvokeOnMainThreadAsync(action), token.Token);
                    }
                }
            }
        }
    }
    public static async Task UIAsync(VisualElement? ctrl, Action action)
    {
        if (AppHelper.Platforms.WinUI)
        {
            // Like the parameterless UIAsync, except the control's own Dispatcher is used. A null
            // ctrl or Dispatcher completes without running the action.
            await Task.Run(() => ctrl?.Dispatcher?.Dispatch(action));
        }
        else
        {
            if (UseAppDispatch)
            {
                await Task.WhenAny(Task.Run(() => ctrl?.Dispatcher?.Dispatch(action)));
            }
            else
            {
                // On this path ctrl plays no part; the action goes to the app's main thread.
                if (UseBeginInvokeOnMainThread)
                {
                    await Task.Run(() => MainThread.BeginInvokeOnMainThread(action));
                }
                else
                {
                    await MainThread.InvokeOnMainThreadAsync(action);
                }
            }
        }
    }

    public static async Task UIAsync(Element? ctrl, Action action)
    {
        if (AppHelper.Platforms.WinUI)
        {
            // The same routing as the VisualElement overload, for Elements that are not visual,
            // such as cells or gesture recognizers.
            await Task.Run(() => ctrl?.Dispatcher?.Dispatch(action));
        }
        else
        {
            if (UseAppDispatch)
            {
                await Task.WhenAny(Task.Run(() => ctrl?.Dispatcher?.Dispatch(action)));
            }
            else
            {
                if (UseBeginInvokeOnMainThread)
                {
                    await Task.Run(() => MainThread.BeginInvokeOnMainThread(action));
                }
                else
                {
                    await MainThread.InvokeOnMainThreadAsync(action);
                }

            }
        }
    }

    public static void ClearItems(Picker ctrl)
    {
        // Runs on the calling thread, not through UIThread. Count assumes ItemsSource is a
        // non-null IList. An already empty source is left in place rather than set to null.
        if (ctrl.ItemsSource != null && ctrl.ItemsSource.Count > 0)
        {
            ctrl.ItemsSource = null;
        }
    }
    public static void ClearItems(ItemsView<Cell> ctrl)
    {
        // Queued through the control's dispatcher, so the source is still set when this method
        // returns.
        UIThread(ctrl, () =>
        {
            if (ctrl.ItemsSource != null)
            {
                ctrl.ItemsSource = null;
            }
        });
    }

    /// <summary>
    /// The check runs on the calling thread before isEmpty is returned, so call it from the UI
    /// thread.
    /// </summary>
    public static bool IsItemsEmpty(Picker ctrl)
    {
        bool isEmpty = false;
        Action check = () =>
        {
            if (ctrl.Items == null)
            {
                isEmpty = true;
            }
            // The isEmpty guard skips the Count read when Items was null. A list with zero items
            // is also reported empty.
            if (!isEmpty && ctrl.Items.Count <= 0)
            {
                isEmpty = true;
            }
        };
        check();
        return isEmpty;
    }

    /// <summary>
    /// A null control is ignored, and the assignment happens later on the UI thread. The same
    /// pattern holds for each setter below.
    /// </summary>
    public static void SetText(Entry ctrl, string src)
    {
        if (ctrl != null)
        {
            UIThread(ctrl, () =>
            {
                // Concatenating with "" turns a null src into an empty string, so Text is never
                // set to null here.
                ctrl!.Text = "" + src;
            });
        }
    }
    public static void SetText(Label ctrl, string src)
    {
        if (ctrl != null)
        {
            UIThread(ctrl, () =>
            {
                ctrl!.Text = "" + src;
            });
        }
    }
    public static void SetText(Button ctrl, string src)
    {
        if (ctrl != null)
        {
            UIThread(ctrl, () =>
            {
                ctrl!.Text = "" + src;
            });
        }
    }
    /// <summary>
    /// The visible value is captured now and applied when the queued action runs.
    /// </summary>
    public static void SetVisible(View ctrl, bool visible)
    {
        if (ctrl != null)
        {
            UIThread(ctrl, () =>
            {
                ctrl!.IsVisible = visible;
            });
        }
    }
    public static void SetTextColor(Label ctrl, Color color)
    {
        if (ctrl != null)
        {
            UIThread(ctrl, () =>
            {
                ctrl!.TextColor = color;
            });
        }
    }
    public static void SetTextColor(Entry ctrl, Color color)
    {
        if (ctrl != null)
        {
            UIThread(ctrl, () =>
            {
                ctrl!.TextColor = color;
            });
        }
    }

    /// <summary>
    /// The current Text is read inside the queued action, so the append builds on the text as it is
    /// when the action runs, not at call time. Example: Text "ab" and src null give "ab".
    /// </summary>
    public static void AppendText(Entry ctrl, string src)
    {
        if (ctrl != null)
        {
            UIThread(ctrl, () =>
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(ctrl!.Text ?? "");
                sb.Append(src ?? "");
                ctrl!.Text = sb.ToString();
            });
        }
    }

    public static void AppendText(Label ctrl, string src)
    {
        if (ctrl != null)
        {
            UIThread(ctrl, () =>
            {

                StringBuilder sb = new StringBuilder();
                sb.Append(ctrl!.Text ?? "");
                sb.Append(src ?? "");
                ctrl!.Text = sb.ToString();
            });
        }
    }

    public static void SetEnabled(View ctrl, bool enable)
    {
        if (ctrl != null)
        {
            UIThread(ctrl, () =>
            {
                ctrl.IsEnabled = enable;
            });
        }
    }

    /// <summary>
    /// Does the same as SetTextColor(Label, Color).
    /// </summary>
    public static void TextColor(Label ctrl, Color color)
    {
        if (ctrl != null)
        {
            UIThread(ctrl, () =>
            {
                ctrl!.TextColor = color;
            });
        }
    }
    public static async Task<bool> OpenUrlAndroid(string link)
    {
        // new Uri throws UriFormatException for a relative or malformed link before any browser
        // opens. The system-preferred browser opens with its title hidden and the toolbar and
        // controls set to the given color.
        return await Browser.OpenAsync(new Uri(link), new BrowserLaunchOptions
        {
            LaunchMode = BrowserLaunchMode.SystemPreferred,
            TitleMode = BrowserTitleMode.Hide,
            PreferredToolbarColor = Color.FromArgb("#2D2D30"),
            PreferredControlColor = Color.FromArgb("#2D2D30")
        });
    }
    /// <summary>
    /// A null method gives false. Otherwise the launch and its result are up to the IWndMethods
    /// implementation.
    /// </summary>
    public static async Task<bool> OpenUrlWnd(IWndMethods method,string url)
    {
        if (method==null)
        {
            return false;
        }
        return await method.LaunchBrowserAsync(url);
    }
    /// <summary>
    /// Android uses MAUI's Browser, and WinUI uses the supplied IWndMethods. Every other platform
    /// gets false, and no browser opens.
    /// </summary>
    public static async Task<bool> OpenUrl(IWndMethods method, string url)
    {
        if (AppHelper.Platforms.Android)
        {
            return await OpenUrlAndroid(url);
        }
        else if (AppHelper.Platforms.WinUI)
        {
            return await OpenUrlWnd(method, url);
        }
        return false;
    }

    /// <summary>
    /// Sets NavigationPage's attached property on the page. It takes effect only when the page sits
    /// inside a NavigationPage.
    /// </summary>
    public static void SetHasNavigationBar(BindableObject page, bool value)
    {
        Microsoft.Maui.Controls.NavigationPage.SetHasNavigationBar(page, value);
    }
    public static void SetHasBackButton(Page page, bool value)
    {
        Microsoft.Maui.Controls.NavigationPage.SetHasBackButton(page, value);
    }
    public static double SliderStep(double newValue, double step = 1)
    {
        // Snaps to the nearest multiple of step. Example: 7.3 with step 0.5 gives 14.6, rounded to
        // 15, then 7.5. Math.Round rounds halves to even, so 1.25 with step 0.5 gives 2.5, rounded
        // to 2, then 1.0.
        return Math.Round(newValue / step) * step;
    }
    public static Element GetViewParent(Element layout)
    {
        if (layout == null)
        {
            return null;
        }
        return layout.Parent;
    }
    /// <summary>
    /// The binding path "." binds CommandParameter to the recognizer's binding context. That
    /// context flows down from the view, so inside a template the handler can reach the tapped
    /// item. The same view is modified and returned. Each call adds one more recognizer.
    /// </summary>
    public static ContentView CreateDataTemplate(ContentView view, EventHandler<TappedEventArgs> tappedHandler,int numberOfTaps = 1)
    {
        //https://stackoverflow.com/questions/48513635/xamarin-gesture-recognizer-inside-datatemplate
        TapGestureRecognizer recognizer = new TapGestureRecognizer()
        {
            NumberOfTapsRequired = numberOfTaps
        };
        recognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
        recognizer.Tapped += tappedHandler;
        view.GestureRecognizers.Add(recognizer);
        return view;
    }
    public static void MainPageOnConstructor(Page mainPage,AppTheme theme, bool hasNavigationBar)
    {
        // Sets the theme for the whole application, so Application.Current must exist.
        Application.Current.UserAppTheme = theme;
        SetHasNavigationBar(mainPage, hasNavigationBar);
        // The back button is turned on for tablets or WinUI. On other devices the page's back
        // button setting is left unchanged.
        if (AppHelper.Idioms.Tablet)
        {
            SetHasBackButton(mainPage, true);
        }

        if (DeviceInfo.Platform == DevicePlatform.WinUI)
        {
            SetHasBackButton(mainPage, true);
        }
    }
    public static void OnMainPageConstructor(Page mainPage, AppTheme theme)
    {
        // Every branch applies the Dark theme. Only the watch idiom hides the navigation bar.
        if (AppHelper.Idioms.Watch)
        {
            MainPageOnConstructor(mainPage, AppTheme.Dark, false);
        }
        else if (AppHelper.Idioms.Desktop || AppHelper.Idioms.Phone || AppHelper.Idioms.Tablet || AppHelper.Idioms.TV)
        {
            MainPageOnConstructor(mainPage, AppTheme.Dark, true);
        }
        else
        {
            MainPageOnConstructor(mainPage, AppTheme.Dark, true);
        }
    }
    public static PropertyInfo? GetPropertyObject(View view, string propertyName, bool isLog = false)
    {
        if (view == null)
        {
            return null;
        }
        // A null name becomes "" and is trimmed, so whitespace-only names give null. The match
        // below is exact and case-sensitive, and the first match wins.
        string pName = ("" + propertyName).Trim();
        if (string.IsNullOrWhiteSpace(pName))
        {
            return null;
        }
        // GetRuntimeProperties also lists inherited and non-public properties. This lets
        // GetCellViews read TemplatedItems by name.
        var properties = view.GetType().GetRuntimeProperties();
        if (CollectionHelper.IsNullOrEmpty(properties))
        {
            return null;
        }
        return properties.FirstOrDefault(info => info.Name == pName);
    }
    /// <summary>
    /// Always returns a list, which is empty when the view, the property or its items are missing.
    /// Only ViewCells with a non-null View contribute, in TemplatedItems order.
    /// </summary>
    public static IEnumerable<View?> GetCellViews(ItemsView<Cell> view)
    {
        List<View?> views = new List<View?>();
        if (view != null)
        {
            PropertyInfo? propertyInfo = GetPropertyObject(view!, "TemplatedItems", false);
            if (propertyInfo != null)
            {
                object? objValue = propertyInfo.GetValue(view);
                if (objValue != null && objValue is ITemplatedItemsList<Cell> tempItems)
                {
                    foreach (Cell cell in tempItems)
                    {
                        if (cell != null && cell is ViewCell vCell)
                        {
                            if (vCell.View != null)
                            {
                                views.Add(vCell.View);
                            }
                        }
                    }
                }
            }
        }
        return views;
    }
    public static IEnumerable<Element?> GetViews(ItemsView views)
    {
        List<Element?> result = new List<Element?>();
        if (views != null)
        {
            // Only direct visual children are returned, not deeper descendants. Children that are
            // not Views are skipped.
            var childrens = ((IVisualTreeElement)views).GetVisualChildren();
            if (!CollectionHelper.IsNullOrEmpty(childrens))
            {
                foreach (var visualElement in childrens!)
                {
                    if (visualElement != null && visualElement is View view)
                    {
                        result.Add(view);
                    }
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Works like CreateDataTemplate, including the "." CommandParameter binding, but returns
    /// nothing.
    /// </summary>
    public static void SetTapGestureRecognizer(View view, EventHandler<TappedEventArgs> tapped, int tapsCount = 1)
    {
        //Create the TapGestureRecognizer in C# code
        TapGestureRecognizer recognizer = new TapGestureRecognizer()
        {
            NumberOfTapsRequired = tapsCount
        };
        recognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

        recognizer.Tapped += tapped;
        view.GestureRecognizers.Add(recognizer);
    }
    public static void SetPageHasNavigationBar(BindableObject page, bool watchHasNavBar=false)
    {
        // The bar is hidden only when watchHasNavBar is false, none of the Desktop, Phone, Tablet
        // or TV flags is set, and Watch is set. Every other case shows it.
        if (!watchHasNavBar)
        {
            if (AppHelper.Idioms.Desktop || AppHelper.Idioms.Phone || AppHelper.Idioms.Tablet || AppHelper.Idioms.TV)
            {
                SetHasNavigationBar(page, true);
            }
            else if (AppHelper.Idioms.Watch)
            {
                SetHasNavigationBar(page, false);
            }
            else
            {
                SetHasNavigationBar(page, true);
            }
        }
        else
        {
            // With watchHasNavBar true, both branches show the bar, so every idiom gets one.
            if (AppHelper.Idioms.Watch || AppHelper.Idioms.Desktop || AppHelper.Idioms.Phone || AppHelper.Idioms.Tablet || AppHelper.Idioms.TV)
            {
                SetHasNavigationBar(page, true);
            }
            else
            {
                SetHasNavigationBar(page, true);
            }
        }
    }
    /// <summary>
    /// The navigation bar follows the idiom rules above, and the back button is always shown.
    /// </summary>
    public static void SetPageBackButtonNavigationBar(Page page, bool watchHasNavBar = false)
    {
        SetPageHasNavigationBar(page, watchHasNavBar);
        SetHasBackButton(page, true);
    }
    public static void OnMainPageBackButtonPressed(Action? onBackButtonPressed, Action? androidCleanUp = null, Action? uwpCleanUp = null)
    {
        // The caller's handler runs first, then the platform cleanup, and only then does the app
        // close.
        if (onBackButtonPressed != null)
        {
            onBackButtonPressed();
        }
        if (AppHelper.Platforms.Android)
        {
            if (androidCleanUp != null)
            {
                androidCleanUp();
            }
            // The Android close is delegated to whichever IAndroidMethods is registered with
            // DependencyService. If none is registered, nothing closes.
            IAndroidMethods? method = DependencyService.Get<IAndroidMethods>();
            method?.CloseApp(true);
        }
        else
        {
            if (uwpCleanUp != null)
            {
                uwpCleanUp();
            }
            // Off Android, this asks the process's main window to close, then releases the Process
            // component.
            System.Diagnostics.Process.GetCurrentProcess().CloseMainWindow();
            System.Diagnostics.Process.GetCurrentProcess().Close();
        }
    }

    /// <summary>
    /// Matches the compatibility Layout type and its subclasses. Climbs
    /// recursively and returns null at the root.
    /// </summary>
    public static Element? FindLayoutParent(Element src)
    {
        Element? result;
        if (src.Parent != null)
        {
            if (src.Parent is Microsoft.Maui.Controls.Compatibility.Layout)
            {
                result = src.Parent;
            }
            else
            {
                result = FindLayoutParent(src.Parent);
            }
        }
        else
        {
            result = null;
        }
        return result;
    }
    public static async Task ImageButtonAnimation( ImageButton view, uint length = 100)
    {

        await Task.Run(() =>
        {
        });
    }
    public static async Task ViewAnimation(object ctrl, uint length = 100)
    {
        await Task.Run(() =>
        {
        });
    }
    public static async Task ViewAnimation(View ctrl, uint length = 100)
    {
        await Task.Run(() =>
        {
        });
    }
    /// <summary>
    /// Unlike SetTapGestureRecognizer, the recognizer is returned unattached, so the caller must
    /// add it to a view's GestureRecognizers.
    /// </summary>
    public static TapGestureRecognizer CreateTapGestureRecognizer(EventHandler<TappedEventArgs> tapHandler,int numberOfTapsRequired)
    {
        TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer()
        {
            NumberOfTapsRequired = numberOfTapsRequired
        };
        tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
        tapGestureRecognizer.Tapped += tapHandler;
        return tapGestureRecognizer;
    }
    /// <summary>
    /// Walks the tree depth-first: each VisualElement child is followed by all its descendants. A
    /// child that is not a VisualElement is skipped along with its whole subtree. A null src gives
    /// an empty list.
    /// </summary>
    public static IReadOnlyList<IVisualTreeElement> GetAllVisualChildrens(VisualElement src)
    {
        List<IVisualTreeElement> lstSrc = new List<IVisualTreeElement>();
        if (src == null)
        {
            return lstSrc;
        }
        IReadOnlyList<IVisualTreeElement> visualChildrens = ((IVisualTreeElement)src).GetVisualChildren();
        if (CollectionHelper.IsNullOrEmpty(visualChildrens))
        {
            return lstSrc;
        }
        foreach (var ele in visualChildrens)
        {
            if (ele is VisualElement vEle)
            {
                lstSrc.Add(vEle);
                IReadOnlyList<IVisualTreeElement> visualChildrens2 = GetAllVisualChildrens(vEle);
                if (!CollectionHelper.IsNullOrEmpty(visualChildrens2))
                {
                    lstSrc.AddRange(visualChildrens2);
                }
            }
        }
        return lstSrc;
    }
    /// <summary>
    /// Text is assigned after the initializer. The item is returned without being added to any
    /// page's ToolbarItems.
    /// </summary>
    public static ToolbarItem CreateToolbarItem(ToolbarItemOrder order,int priority,string text)
    {
        ToolbarItem item = new ToolbarItem
        {
            Priority = priority,
            Order = order,
        };
        item.Text = text;
        return item;
    }
}
