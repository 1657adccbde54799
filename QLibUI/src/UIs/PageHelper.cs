/*
 * Pushes MAUI pages onto an element's modal or navigation stack, but refuses a page whose runtime
 * type matches the page already on top. CanPush holds that duplicate test plus null checks. The
 * push methods call it first and then push either directly and awaited (AwaitPushPageAsync) or
 * inside a UIHelper callback (AwaitPushPage, AwaitPushPageOld). The instance AwaitPushPage serves
 * IPageHelper by type-testing untyped arguments and forwarding them to the static overload.
 */
using DefineLibs.EnumDefines;
using DefineLibs.IFaceDefines;
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;


namespace QLibUI.Utils.UIs
{
    public class PageHelper : IPageHelper
    {
        /// <summary>
        /// Applies the same top-of-stack rule as CanPush, but without its null checks on element
        /// and page.
        /// </summary>
        public static bool PushPageNoDuplicateOld(NavigableElement element, NavigationStackType stackType, Page page)
        {
            switch (stackType)
            {
                case NavigationStackType.Modal:
                    if (element.Navigation.ModalStack.Count > 0)
                    {
                        // Exact runtime types are compared, so a subclass of the top page's type
                        // counts as different and may be pushed.
                        if (element.Navigation.ModalStack[element.Navigation.ModalStack.Count - 1].GetType() != page.GetType())
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                    break;
                case NavigationStackType.Navigation:
                    if (element.Navigation.NavigationStack.Count > 0)
                    {
                        if (element.Navigation.NavigationStack[element.Navigation.NavigationStack.Count - 1].GetType() != page.GetType())
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                    break;
            }
            // Reached when the top page has the same type, or for a stack type other than Modal
            // and Navigation.
            return false;
        }

        /// <summary>
        /// The push runs inside UIHelper.UIAsync on the element and that call is awaited. Nothing
        /// is returned, so a refused push gives the caller no signal.
        /// </summary>
        public static async Task AwaitPushPageOld(NavigableElement element, NavigationStackType stackType, Page page)
        {
            if (CanPush(element, stackType, page))
            {
                switch (stackType)
                {
                    case NavigationStackType.Modal:
                        await UIHelper.UIAsync(element, async () =>
                        {
                            await element.Navigation.PushModalAsync(page);
                        });
                        break;
                    case NavigationStackType.Navigation:
                        await UIHelper.UIAsync(element, async () =>
                        {
                            await element.Navigation.PushAsync(page);
                        });
                        break;
                }
            }
        }

        /// <summary>
        /// Returns true when the chosen stack is empty or its top page has a different runtime
        /// type. A null element or page, or a stack type other than Modal and Navigation, gives
        /// false. With a page of type A on top, another A is refused and a page of type B is
        /// allowed.
        /// </summary>
        public static bool CanPush(NavigableElement element, NavigationStackType stackType, Page page)
        {
            if (element == null)
            {
                return false;
            }

            if (page == null)
            {
                return false;
            }

            switch (stackType)
            {
                case NavigationStackType.Modal:
                    {
                        if (element.Navigation.ModalStack.Count > 0)
                        {
                            if (element.Navigation.ModalStack[element.Navigation.ModalStack.Count - 1].GetType() != page.GetType())
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                    break;
                case NavigationStackType.Navigation:
                    {
                        if (element.Navigation.NavigationStack.Count > 0)
                        {
                            if (element.Navigation.NavigationStack[element.Navigation.NavigationStack.Count - 1].GetType() != page.GetType())
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return true;
                        }
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// When isNavigationPage is true the page goes on the navigation stack through PushAsync;
        /// otherwise it goes on the modal stack through PushModalAsync.
        /// </summary>
        private static async Task Push(bool isNavigationPage, NavigableElement element, Page page)
        {
            if (isNavigationPage)
            {
                await element.Navigation.PushAsync(page);
            }
            else
            {
                await element.Navigation.PushModalAsync(page);
            }
        }

        /// <summary>
        /// The push is handed to UIHelper.UIMainThread and is not awaited here. result becomes true
        /// only through the assignment inside that callback.
        /// </summary>
        public static bool AwaitPushPage(NavigableElement element, NavigationStackType stackType, Page page)
        {
            var result = false;

            if (CanPush(element, stackType, page))
            {
                switch (stackType)
                {
                    case NavigationStackType.Modal:
                        UIHelper.UIMainThread(async () =>
                        {
                            // result is set before the push runs, so it reports that a push was
                            // started, not that it finished.
                            result = true;
                            await Push(false, element, page);
                        });
                        break;
                    case NavigationStackType.Navigation:
                        UIHelper.UIMainThread(async () =>
                        {
                            result = true;
                            await Push(true, element, page);
                        });
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Awaits the push directly on the caller's context, without UIHelper. It returns true
        /// after a non-duplicate push completes, and an exception from the push propagates instead.
        /// </summary>
        public static async Task<bool> AwaitPushPageAsync(NavigableElement element, NavigationStackType stackType, Page page)
        {
            var result = false;

            if (CanPush(element, stackType, page))
            {
                switch (stackType)
                {
                    case NavigationStackType.Modal:
                        result = true;
                        await Push(false, element, page);
                        break;
                    case NavigationStackType.Navigation:
                        result = true;
                        await Push(true, element, page);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// This IPageHelper entry point needs a NavigableElement and a Page; for any other argument
        /// types it returns false without pushing.
        /// </summary>
        public bool AwaitPushPage(NavigationStackType stackType, object element, object page)
        {
            if (element is NavigableElement element2 && page is Page page2)
            {
                return AwaitPushPage(element2, stackType, page2);
            }

            return false;
        }
    }
}
