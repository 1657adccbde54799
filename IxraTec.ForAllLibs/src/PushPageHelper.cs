/*
 * Pushes and pops pages on the current application's main-page navigation, choosing the navigation
 * stack or the modal stack by IsNavigationPage. The shared instance Ins is the one callers use.
 * The current navigation is read fresh from Application.Current on every access, so nothing is
 * cached between calls. Each push first asks PageHelper.CanPush with the main page, the chosen
 * stack type and the page. The Async methods await the operation directly. The void methods queue
 * it through UIHelper.UIMainThread and return before it runs.
 */
using DefineLibs.EnumDefines;
using Microsoft.Maui.Controls;
using EvroLio.Utils;
using QLibUI.Utils.UIs;

namespace IxraTec.ForAllLibs;

public class PushPageHelper
{
    private static PushPageHelper IIns { get; } = new PushPageHelper();

    /// <summary>
    /// Ins is set from IIns during type initialization, so both expose the same single instance.
    /// </summary>
    public static PushPageHelper Ins { get; } = IIns;

    /// <summary>
    /// The flag selects the stack for every count, push and pop. True, the default, means
    /// NavigationStack. False means ModalStack.
    /// </summary>
    public bool IsNavigationPage { get; set; } = true;

    protected NavigationStackType TypeNavigationStack
    {
        get
        {
            if (IsNavigationPage)
            {
                return NavigationStackType.Navigation;
            }
            return NavigationStackType.Modal;
        }
    }

    private static Application? CurrentApp
    {
        get { return Application.Current; }
    }

    private static Page? CurrentMainPage
    {
        get { return CurrentApp?.MainPage; }
    }

    private static INavigation? CurrentNavigation
    {
        get
        {
            return CurrentMainPage?.Navigation;
        }
    }

    /// <summary>
    /// Returns 0 when there is no application, main page or navigation object, or when the chosen
    /// stack is null.
    /// </summary>
    public int GetNavigationCount()
    {
        int count = 0;
        if (IsNavigationPage)
        {
            if ((CurrentNavigation != null) &&
                 (CurrentNavigation.NavigationStack != null))
            {
                count = CurrentNavigation.NavigationStack.Count;
            }
        }
        else
        {
            if ((CurrentNavigation != null) &&
                (CurrentNavigation.ModalStack != null))
            {
                count = CurrentNavigation.ModalStack.Count;
            }
        }
        return count;
    }

    public bool CanPush(Page page)
    {
        return PageHelper.CanPush(CurrentMainPage, TypeNavigationStack, page);
    }

    /// <summary>
    /// Nothing happens when CanPush refuses the page. Otherwise the page goes onto the stack that
    /// IsNavigationPage selects.
    /// </summary>
    public async Task PushPageAsync(Page page, bool animated = false)
    {
        if (PageHelper.CanPush(CurrentMainPage, TypeNavigationStack, page))
        {
            if (IsNavigationPage)
            {
                await CurrentNavigation?.PushAsync(page, animated);
                return;
            }
            await CurrentNavigation?.PushModalAsync(page, animated);
            return;
        }
    }

    /// <summary>
    /// Returns right after queuing, so the caller cannot tell when, or whether, the push has
    /// finished.
    /// </summary>
    public void PushPage(Page page, bool animated = false)
    {
        if (PageHelper.CanPush(CurrentMainPage, TypeNavigationStack, page))
        {
            if (IsNavigationPage)
            {
                UIHelper.UIMainThread(async () =>
                {
                    await CurrentNavigation?.PushAsync(page, animated);
                });
                return;
            }
            UIHelper.UIMainThread(async () =>
            {
                await CurrentNavigation?.PushModalAsync(page, animated);
            });
            return;
        }
    }

    public async Task PushPageAsync(ContentPage page, bool animated = false)
    {
        if (PageHelper.CanPush(CurrentMainPage, TypeNavigationStack, page))
        {
            if (IsNavigationPage)
            {
                await CurrentNavigation?.PushAsync(page, animated);
                return;
            }
            await CurrentNavigation?.PushModalAsync(page, animated);
            return;
        }
    }

    public void PushPage(ContentPage page, bool animated = false)
    {
        if (PageHelper.CanPush(CurrentMainPage, TypeNavigationStack, page))
        {
            if (IsNavigationPage)
            {
                UIHelper.UIMainThread(async () =>
                {
                    await CurrentNavigation?.PushAsync(page, animated);
                });
                return;
            }
            UIHelper.UIMainThread(async () =>
            {
                await CurrentNavigation?.PushModalAsync(page, animated);
            });
            return;
        }
    }

    /// <summary>
    /// Animation is always off here, whatever the caller passes in param.
    /// </summary>
    public async Task PushPageAsync(ContentPage page, params object[] param)
    {
        bool animated = false;
        if (PageHelper.CanPush(CurrentMainPage, TypeNavigationStack, page))
        {
            if (IsNavigationPage)
            {
                await CurrentNavigation?.PushAsync(page, animated);
                return;
            }
            await CurrentNavigation?.PushModalAsync(page, animated);
            return;
        }
    }

    public void PushPage(ContentPage page, params object[] param)
    {
        bool animated = false;
        if (PageHelper.CanPush(CurrentMainPage, TypeNavigationStack, page))
        {
            if (IsNavigationPage)
            {
                UIHelper.UIMainThread(async () =>
                {
                    await CurrentNavigation?.PushAsync(page, animated);
                });
                return;
            }
            UIHelper.UIMainThread(async () =>
            {
                await CurrentNavigation?.PushModalAsync(page, animated);
            });
            return;
        }
    }

    /// <summary>
    /// Pops from whichever stack IsNavigationPage selects. No CanPush-style check is made first.
    /// </summary>
    public async Task PopAsync()
    {
        if (IsNavigationPage)
        {
            await CurrentNavigation?.PopAsync();
            return;
        }
        await CurrentNavigation?.PopModalAsync();
    }

    /// <summary>
    /// Same as PopAsync, but queued onto the main thread without waiting.
    /// </summary>
    public void Pop()
    {
        if (IsNavigationPage)
        {
            UIHelper.UIMainThread(async () =>
            {
                await CurrentNavigation?.PopAsync();
            });
            return;
        }
        UIHelper.UIMainThread(async () =>
        {
            await CurrentNavigation?.PopModalAsync();
        });
    }

    private static string GetCurrentPageFullName()
    {
        return string.Empty + CurrentMainPage?.ToString();
    }

    /// <summary>
    /// Returns the main page itself, not the top page of either stack.
    /// </summary>
    public static Page? GetCurrentPage()
    {
        return CurrentMainPage;
    }

    /// <summary>
    /// Takes the last dot-separated segment of the main page's ToString text, trimmed. For example,
    /// "A.B.MainPage" gives "MainPage", and no main page gives "".
    /// </summary>
    public static string GetCurrentPageName()
    {
        string[] v = (string.Empty + GetCurrentPageFullName()).Split('.');
        if (CollectionHelper.IsNullOrEmpty(v))
        {
            return string.Empty;
        }
        string s = (string.Empty + v[v.Length - 1]).Trim();
        return s;
    }

    /// <summary>
    /// Checks the actual main page type, independent of the IsNavigationPage flag.
    /// </summary>
    public static bool IsNavPage()
    {
        return (CurrentMainPage is NavigationPage);
    }

    /// <summary>
    /// Read once from Ins during static initialization, after Ins is set. Later changes to
    /// IsNavigationPage do not update it.
    /// </summary>
    public static bool IsNavigationPageS { get; } = Ins.IsNavigationPage;
}
