/*
 * Lets elements, pickers and image buttons call three UIHelper methods as extension methods,
 * forwarding every argument and returning UIHelper's result unchanged.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

namespace QLibUI.Utils.UIs
{
    /// <summary> UIHelper 的延伸方法形式 </summary>
    public static class UIHelperExtensions
    {
        public static Task UIAsync(this Element? ctrl, Action action) => UIHelper.UIAsync(ctrl, action);

        public static bool IsItemsEmpty(this Picker ctrl) => UIHelper.IsItemsEmpty(ctrl);

        public static Task ImageButtonAnimation(this ImageButton view, uint length = 100) => UIHelper.ImageButtonAnimation(view, length);
    }
}
