/*
 * Base for helpers that push a page and then make it the application's main page. Subclasses
 * supply IsNavigationPage, which decides whether that main page is wrapped in a NavigationPage,
 * and TypeNavigationStack, which is the stack used by the parameterless GetCurrentPage and by the
 * PushPageAsync overloads that take no stack type. Every PushPageAsync overload goes through
 * PushPageProcessAsync1, which pushes via AwaitPushPageAsync only when NoDuplicate finds a
 * different page type on top, then replaces Application.Current.MainPage. GetCurrentPage reads the
 * top of the chosen stack of the current main page.
 */
using DefineLibs.EnumDefines;
using System.Threading.Tasks;
using System;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.UIs
{
    public abstract class PushPageHelperBase
    {
        /// <summary>
        /// When true, PushPageProcessAsync1 installs the pushed page wrapped in a new
        /// NavigationPage as the main page; when false, it installs the page itself.
        /// </summary>
        public abstract bool IsNavigationPage { get; protected set; }

        /// <summary>
        /// The stack used by GetCurrentPage() and by the PushPageAsync overloads that take no stack
        /// type.
        /// </summary>
        protected abstract NavigationStackType TypeNavigationStack { get; set; }

        public PushPageHelperBase()
        { }

        public Page GetCurrentPage()
        {
            return GetCurrentPage(TypeNavigationStack);
        }

        /// <summary>
        /// Returns null when there is no current main page, when its navigation or chosen stack is
        /// null or empty, or when the stack type is neither Modal nor Navigation. Otherwise it
        /// returns the last, topmost page of that stack.
        /// </summary>
        protected static Page GetCurrentPage(NavigationStackType typeNavigationStack)
        {
            Page page = null;

            switch (typeNavigationStack)
            {
                case NavigationStackType.Modal:
                    if (Application.Current.MainPage is Page page2)
                    {
                        if (page2.Navigation == null)
                        {
                            return null;
                        }

                        if (page2.Navigation.ModalStack == null)
                        {
                            return null;
                        }

                        if (page2.Navigation.ModalStack.Count <= 0)
                        {
                            return null;
                        }

                        return page2.Navigation.ModalStack[page2.Navigation.ModalStack.Count - 1];
                    }
                    break;
                case NavigationStackType.Navigation:
                    if (Application.Current.MainPage is Page page3)
                    {
                        if (page3.Navigation == null)
                        {
                            return null;
                        }

                        if (page3.Navigation.NavigationStack == null)
                        {
                            return null;
                        }

                        if (page3.Navigation.NavigationStack.Count <= 0)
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
        /// The obsolete attribute's error flag makes every call a compile error, and the app
        /// argument is not read.
        /// </summary>
        [Obsolete("Maui 改用沒有 Application app 參數的同名函數", true)]
        public static NavigationPage CreateMainPageNavigation(Application app, Type typeofMainPage)
        {
            if (Activator.CreateInstance(typeofMainPage) is Page page)
            {
                return new NavigationPage(page);
            }

            return null;
        }

        /// <summary>
        /// Activator.CreateInstance needs a constructor it can call without arguments. An instance
        /// that is not a Page yields null instead of a NavigationPage.
        /// </summary>
        public static NavigationPage CreateMainPageNavigation(Type typeofMainPage)
        {
            if (Activator.CreateInstance(typeofMainPage) is Page page)
            {
                return new NavigationPage(page);
            }

            return null;
        }

        /// <summary>
        /// Applies the same top-of-stack type rule as PageHelper.CanPush, directly on an
        /// INavigation and without null checks. An empty stack always allows the push.
        /// </summary>
        private static bool NoDuplicate(INavigation element, Page page, NavigationStackType type)
        {
            switch (type)
            {
                case NavigationStackType.Modal:
                    if (element.ModalStack.Count > 0)
                    {
                        if (element.ModalStack[element.ModalStack.Count - 1].GetType() != page.GetType())
                        {
                            return true;
                        }
                    }
                    else if (element.ModalStack.Count <= 0)
                    {
                        return true;
                    }
                    break;
                case NavigationStackType.Navigation:
                    if (element.NavigationStack.Count > 0)
                    {
                        if (element.NavigationStack[element.NavigationStack.Count - 1].GetType() != page.GetType())
                        {
                            return true;
                        }
                    }
                    else if (element.NavigationStack.Count <= 0)
                    {
                        return true;
                    }
                    break;
            }

            return false;
        }

        public static bool NoDuplicateModalStack(INavigation element, Page page)
        {
            return NoDuplicate(element, page, NavigationStackType.Modal);
        }

        public static bool NoDuplicateNavigationStack(INavigation element, Page page)
        {
            return NoDuplicate(element, page, NavigationStackType.Navigation);
        }

        /// <summary>
        /// Pushes only when NoDuplicate passes, and an exception from the push propagates to the
        /// caller.
        /// </summary>
        public static async Task<bool> AwaitPushPageAsync(INavigation element, Page page, NavigationStackType type)
        {
            var result = false;

            if (NoDuplicate(element, page, type))

            {
                switch (type)
                {
                    case NavigationStackType.Modal:
                        await element.PushModalAsync(page);
                        break;
                    case NavigationStackType.Navigation:
                        result = true;
                        await element.PushAsync(page);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// A null newPage gives false with nothing pushed. The main page is replaced only after the
        /// awaited AwaitPushPageAsync returns true, so the new page is already on the stack when it
        /// becomes Application.Current.MainPage.
        /// </summary>
        protected async Task<bool> PushPageProcessAsync1(INavigation element, Page newPage, NavigationStackType type, params object[] pageConstructorParam)
        {
            var result = false;

            if (pageConstructorParam == null)
            {
                if (newPage != null)
                {
                    var page = newPage;
                    {
                        if (await AwaitPushPageAsync(element, page, type))
                        {
                            if (IsNavigationPage)
                            {
                                // A new NavigationPage is created on each call, so its navigation
                                // stack starts with just this page rather than carrying over the
                                // previous main page's stack.
                                Application.Current.MainPage = new NavigationPage(page);
                            }
                            else
                            {
                                Application.Current.MainPage = page;
                            }

                            result = true;
                        }
                    }
                }
            }
            else if (newPage != null)
            {
                var page = newPage;
                {
                    if (await AwaitPushPageAsync(element, page, type))
                    {
                        if (IsNavigationPage)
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
            }
            return result;
        }

        /// <summary>
        /// Returns the result of PushPageProcessAsync1 unchanged and forwards pageParams as given.
        /// </summary>
        public async Task<bool> PushPageAsync(INavigation element, Page page, NavigationStackType type, params object[] pageParams)
        {
            if (await PushPageProcessAsync1(element, page, type, pageParams))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Passes a null parameter array explicitly, which PushPageProcessAsync1 takes through its
        /// null branch.
        /// </summary>
        public async Task<bool> PushPageAsync(INavigation element, Page page, NavigationStackType type)
        {
            if (await PushPageProcessAsync1(element, page, type, null))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The stack comes from the subclass's TypeNavigationStack instead of an argument.
        /// </summary>
        public async Task<bool> PushPageAsync(INavigation element, Page page, params object[] pageParams)
        {
            if (await PushPageProcessAsync1(element, page, TypeNavigationStack, pageParams))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the subclass's stack type with a null parameter array; this is the overload reached
        /// with only an element and a page.
        /// </summary>
        public async Task<bool> PushPageAsync(INavigation element, Page page)
        {
            if (await PushPageProcessAsync1(element, page, TypeNavigationStack, null))
            {
                return true;
            }

            return false;
        }
    }
}
