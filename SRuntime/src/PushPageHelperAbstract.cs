/*
 * Forwards page lookups and pushes to the base helper, choosing the navigation stack from the
 * derived class's IsNavigationPage setting, so callers never pass a stack type themselves.
 */
using QLibUI.Utils.UIs;
using System;

namespace SRuntime.Runtimes;

public abstract class PushPageHelperAbstract : PushPageBase
{
    public abstract bool IsNavigationPage { get; set; }

    /// <summary>
    /// True selects NavigationStackAsync and false selects NavigationStack. The value is read again
    /// on every call, so changing IsNavigationPage affects later pushes.
    /// </summary>
    protected DefineLibs.EnumDefines.NavigationStackType TypeNavigationStack
    {
        get
        {
            if (IsNavigationPage)
                return DefineLibs.EnumDefines.NavigationStackType.NavigationStackAsync;
            else
                return DefineLibs.EnumDefines.NavigationStackType.NavigationStack;
        }
    }

    public Microsoft.Maui.Controls.Page GetCurrentPage()
    {
        return GetCurrentPage(TypeNavigationStack);
    }

    public bool PushPage(Microsoft.Maui.Controls.ContentPage pageType, params Object[] pageConstructorParam)
    {
        // IsNavigationPage is passed along with the stack type it chose, so both arguments always
        // agree.
        return PushPage(TypeNavigationStack, IsNavigationPage, pageType, pageConstructorParam);
    }

    public async System.Threading.Tasks.Task<bool> PushPageAsync(Microsoft.Maui.Controls.ContentPage pageType, params Object[] pageConstructorParam)
    {
        return await base.PushPageAsync(TypeNavigationStack, IsNavigationPage, pageType, pageConstructorParam);
    }

}
