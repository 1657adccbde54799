/*
 * Static helpers for clearing Picker and ListView items, for colouring a Label from a resource,
 * and for comparing text ordinally without regard to case.
 */
using System.Collections;
using System.Text;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

using HKTrafficFaceLibs.FaceLibs;

using QLibUI.Utils.UIs;

namespace GuiView.Libs.Runtimes
{
    public class
        ForAllStatic
    {
        /// <summary>
        /// Returns a negative, zero or positive number; a null other sorts before any non-null
        /// self.
        /// </summary>
        internal static int CompareText(string self, string? other)
            => string.Compare(self, other, StringComparison.OrdinalIgnoreCase);




        public static void ClearItems(Picker ctrl, EventHandler SelectedIndexChanged)
        {
            // The handler is detached while ItemsSource is cleared, so any selection change caused
            // by the clearing does not reach it; it is then attached again.
            ctrl.SelectedIndexChanged -= SelectedIndexChanged;
            ctrl.ItemsSource = default(IList);
            UIHelper.ClearItems(ctrl);
            ctrl.SelectedIndexChanged += SelectedIndexChanged;
        }

        public static void ClearItems(Picker ctrl)
        {
            ctrl.ItemsSource = default(IList);
            UIHelper.ClearItems(ctrl);
        }

        public static void ClearItems(ListView ctrl)
        {
            ctrl.ItemsSource = default(IEnumerable);
            UIHelper.ClearItems(ctrl);
        }

        public static void SetTextColor(Label view, ResText res)
        {
            // The resource key is res converted to text. A null colour leaves TextColor unchanged.
            Color color = AppHelper
               .GetResource<Color>(new StringBuilder()
               .Append(string.Empty)
               .Append(res)
               .ToString());
            if (color is not null)
            {
                view.TextColor = color;
            }
        }
    }
}
