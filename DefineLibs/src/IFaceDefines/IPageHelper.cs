/*
 * Declares pushing a page onto a chosen navigation stack, returning bool.
 */
using DefineLibs.EnumDefines;

namespace DefineLibs.IFaceDefines;

public interface IPageHelper
{
    bool AwaitPushPage(NavigationStackType stackType, object NavigableElement, object page);
}
