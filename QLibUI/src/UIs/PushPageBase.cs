/*
 * Pushes an already-built ContentPage onto the modal or navigation stack of the application's main
 * page, and reads the top page of either stack. PushPage and PushPageAsync pick
 * Application.Current.MainPage by the isNavigationPage flag and hand it to PushPageProcess or
 * PushPageProcessAsync. Those call PageHelper to do the push and, when it reports success, let
 * CreateCurrentMainPage decide whether the pushed page becomes the new main page. Every member
 * reads or writes the shared Application.Current.MainPage, so an application with a main page must
 * exist. The members marked Obsolete with true as the second argument fail to compile when called.
 */
using DefineLibs.EnumDefines;
using EvroLio.Utils;
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;


namespace QLibUI.Utils.UIs
{
    public class PushPageBase
    {
        /// <summary>
        /// Set from DebugGeter.Get once per instance, when the object is constructed.
        /// </summary>
        protected Debuger DB { get; } = DebugGeter.Get;

        public PushPageBase()
        { }

        /// <summary>
        /// Defaults to treating the main page as a NavigationPage.
        /// </summary>
        protected static Page GetCurrentPage(NavigationStackType typeNavigationStack)
        {
            return GetCurrentPage(typeNavigationStack, true);
        }

        /// <summary>
        /// When isNavigationPage is true for Modal, or false for Navigation, only a NavigationPage
        /// main page is read; in the other cases any Page is accepted.
        /// </summary>
        protected static Page GetCurrentPage(NavigationStackType typeNavigationStack, bool isNavigationPage)
        {
            // Only the Navigation cases assign page. The Modal cases return directly, so a Modal
            // request whose main page has the wrong type falls through to the break and returns
            // this null.
            Page page = null;

            // Any stack type other than Modal or Navigation reaches the default case and yields
            // null.
            switch (typeNavigationStack)
            {
                case NavigationStackType.Modal:
                    if (!isNavigationPage)
                    {
                        // Every NavigationPage is also a Page, so this branch accepts either kind
                        // of main page. A null MainPage fails the pattern and also ends in null.
                        if (Application.Current.MainPage is Page page2)
                        {
                            if (page2.Navigation == null)
                            {
                                // A null Navigation ends the lookup with null instead of being
                                // dereferenced.
                                return null;
                            }

                            // Indexing Count - 1 is preceded by a count check, so an empty stack
                            // yields null.
                            return page2.Navigation.ModalStack.Count > 0 ? page2.Navigation.ModalStack[page2.Navigation.ModalStack.Count - 1] : null;
                        }
                    }
                    else if (Application.Current.MainPage is NavigationPage page3)
                    {
                        if (page3.Navigation == null)
                        {
                            return null;
                        }

                        return page3.Navigation.ModalStack.Count > 0 ? page3.Navigation.ModalStack[page3.Navigation.ModalStack.Count - 1] : null;
                    }
                    // Reached when the main page did not match the type the flag required, so the
                    // method returns null.
                    break;
                case NavigationStackType.Navigation:
                    if (isNavigationPage)
                    {
                        if (Application.Current.MainPage is Page page2)
                        {
                            if (page2.Navigation == null)
                            {
                                return null;
                            }

                            // Unlike the Modal reads there is no count check here, so this relies
                            // on the navigation stack holding at least one page.
                            page = page2.Navigation.NavigationStack[page2.Navigation.NavigationStack.Count - 1];
                        }
                    }
                    else if (Application.Current.MainPage is NavigationPage page3)
                    {
                        if (page3.Navigation == null)
                        {
                            return null;
                        }

                        page = page3.Navigation.NavigationStack[page3.Navigation.NavigationStack.Count - 1];
                    }
                    break;
                default:
                    page = null;
                    break;
            }

            return page;
        }

        /// <summary>
        /// When isNavigationPage is true and the main page is not a NavigationPage, nothing is
        /// pushed and false is returned.
        /// </summary>
        protected bool PushPage(NavigationStackType typeNavigationStack, bool isNavigationPage, ContentPage newPage, params object[] pageConstructorParam)
        {
            // False accepts any Page as the push target. A null MainPage matches neither pattern,
            // so nothing is pushed and false is returned.
            if (!isNavigationPage)
            {
                if (Application.Current.MainPage is Page page)
                {
                    return PushPageProcess(page, isNavigationPage, typeNavigationStack, newPage, pageConstructorParam);
                }
            }
            else if (Application.Current.MainPage is NavigationPage page2)
            {
                return PushPageProcess(page2, isNavigationPage, typeNavigationStack, newPage, pageConstructorParam);
            }

            return false;
        }

        /// <summary>
        /// Matches the main page exactly as PushPage does. When nothing matches, false comes back
        /// without awaiting anything.
        /// </summary>
        protected async Task<bool> PushPageAsync(NavigationStackType typeNavigationStack, bool isNavigationPage, ContentPage newPage, params object[] pageConstructorParam)
        {
            if (!isNavigationPage)
            {
                if (Application.Current.MainPage is Page page)
                {
                    return await PushPageProcessAsync(page, isNavigationPage, typeNavigationStack, newPage, pageConstructorParam);
                }
            }
            else if (Application.Current.MainPage is NavigationPage page2)
            {
                return await PushPageProcessAsync(page2, isNavigationPage, typeNavigationStack, newPage, pageConstructorParam);
            }

            return false;
        }

        /// <summary>
        /// Error codes: 0 marks a push attempt, 1 a null page; neither currently has any effect.
        /// </summary>
        private void ErrorPushPage(int error)
        {
            switch (error)
            {
                case 0:
                    break;
                case 1:
                    break;
            }
        }

        /// <summary>
        /// The pageConstructorParam branches behave the same; the parameters are never passed on,
        /// because the page is already built.
        /// </summary>
        protected bool PushPageProcess(NavigableElement element, bool isNavigationPage, NavigationStackType stackType, ContentPage newPage, params object[] pageConstructorParam)
        {
            // Stays false unless the push reports success, so a null newPage and a refused push
            // both give false.
            var result = false;
            // A params array is null only when null is passed explicitly. A call with no extra
            // arguments gets an empty array and takes the else branch.
            if (pageConstructorParam == null)
            {
                if (newPage != null)
                {
                    var page = newPage;
                    {
                        ErrorPushPage(0);
                        // The push targets the element chosen by PushPage, normally the main page,
                        // and stackType selects the modal or the navigation stack.
                        if (PageHelper.AwaitPushPage(element, stackType, page))
                        {
                            // Runs only after a push reported success, so a duplicate-type page
                            // never replaces the main page.
                            CreateCurrentMainPage(isNavigationPage, page);

                            result = true;
                        }
                    }
                }
                else
                {
                    ErrorPushPage(1);
                }
            }
            else if (newPage != null)
            {
                var page = newPage;
                {
                    ErrorPushPage(0);

                    if (PageHelper.AwaitPushPage(element, stackType, page))
                    {
                        CreateCurrentMainPage(isNavigationPage, page);

                        result = true;
                    }
                }
            }
            else
            {
                ErrorPushPage(1);
            }
            return result;
        }

        /// <summary>
        /// Mirrors PushPageProcess step for step. The only difference is that the asynchronous push
        /// is awaited, so CreateCurrentMainPage runs after the push has completed and reported its
        /// result.
        /// </summary>
        protected async Task<bool> PushPageProcessAsync(NavigableElement element, bool isNavigationPage, NavigationStackType stackType, ContentPage newPage, params object[] pageConstructorParam)
        {
            var result = false;

            if (pageConstructorParam == null)
            {
                if (newPage != null)
                {
                    var page = newPage;
                    {
                        ErrorPushPage(0);
                        // Awaiting here keeps the main-page swap from happening before the push
                        // result is known.
                        if (await PageHelper.AwaitPushPageAsync(element, stackType, page))
                        {
                            CreateCurrentMainPage(isNavigationPage, page);

                            result = true;
                        }
                    }
                }
                else
                {
                    ErrorPushPage(1);
                }
            }
            else if (newPage != null)
            {
                var page = newPage;
                {
                    ErrorPushPage(0);
                    if (await PageHelper.AwaitPushPageAsync(element, stackType, page))
                    {
                        CreateCurrentMainPage(isNavigationPage, page);

                        result = true;
                    }
                }
            }
            else
            {
                ErrorPushPage(1);
            }
            return result;
        }

        /// <summary>
        /// Only on Android and only for non-navigation pushes is the pushed page made the new main
        /// page; other platforms keep the main page unchanged.
        /// </summary>
        private static void CreateCurrentMainPage(bool isNavigationPage, ContentPage page)
        {
            if (isNavigationPage == false)
            {
                if (AppHelper.Platforms.Android)
                {
                    // The pushed page becomes the root, so later GetCurrentPage calls read the
                    // stacks of this page rather than those of the previous main page.
                    Application.Current.MainPage = page;
                }
            }
        }

        /// <summary>
        /// Unlike PushPageProcess, this builds the page itself from pageType and replaces MainPage
        /// after every successful push. When isNavigationPage is true the page is wrapped in a new
        /// NavigationPage, and on any platform.
        /// </summary>
        [Obsolete("Maui not used", true)]
        protected bool PushPageProcessBackup(NavigableElement element, bool isNavigationPage, NavigationStackType stackType, Type pageType, params object[] pageConstructorParam)
        {
            var result = false;

            if (pageConstructorParam == null)
            {
                // A created object that is not a ContentPage fails the pattern and takes the
                // error-1 path. A type without a parameterless constructor makes CreateInstance
                // throw before the check.
                if (Activator.CreateInstance(pageType) is ContentPage page)
                {
                    ErrorPushPage(0);
                    if (PageHelper.AwaitPushPage(element, stackType, page))
                    {
                        if (isNavigationPage)
                        {
                            Application.Current.MainPage = new NavigationPage(page);
                        }
                        else
                        {
                            Application.Current.MainPage = page;
                        }

                        result = true;
                    }
                }
                else
                {
                    ErrorPushPage(1);
                }
            }
            else if (Activator.CreateInstance(pageType, pageConstructorParam) is ContentPage page)
            {
                ErrorPushPage(0);
                if (PageHelper.AwaitPushPage(element, stackType, page))
                {
                    if (isNavigationPage)
                    {
                        Application.Current.MainPage = new NavigationPage(page);
                    }
                    else
                    {
                        Application.Current.MainPage = page;
                    }

                    result = true;
                }
            }
            else
            {
                ErrorPushPage(1);
            }
            return result;
        }

        /// <summary>
        /// Returns true as soon as AwaitPushPageOld completes, without reading any result from it,
        /// and leaves MainPage untouched.
        /// </summary>
        [Obsolete("Maui not used", true)]
        protected async Task<bool> PushPageProcessOld(NavigableElement element, NavigationStackType stackType, Type pageType, params object[] pageConstructorParam)
        {
            if (pageConstructorParam == null)
            {
                if (Activator.CreateInstance(pageType) is ContentPage page)
                {
                    ErrorPushPage(0);
                    await PageHelper.AwaitPushPageOld(element, stackType, page);
                    return true;
                }

                // Reached only when the parameterless-constructor instance is not a ContentPage.
                // It falls out of the if to return false.
                ErrorPushPage(1);
            }
            else if (Activator.CreateInstance(pageType, pageConstructorParam) is ContentPage page)
            {
                ErrorPushPage(0);
                await PageHelper.AwaitPushPageOld(element, stackType, page);
                return true;
            }
            else
            {
                ErrorPushPage(1);
            }

            return false;
        }
    }
}
