/*
 * Builds label-based views whose label font size is read through
 * ResourcesReseterBase.GetResourceDictionaryOnIdiomDouble under the given resource key.
 */
using GuiView.Libs.Views;

namespace GuiView.Libs.Runtimes
{
    internal class RtHelper
    {
        internal static TextItemLabelTapped CreateTextItemLabelTapped(
            string resFontSize,
            double labelMinimumWidthRequest = 0)
        {
            // The declared type is TextItemLabelTapped, but the object created is a
            // GridTextItemWinUI.TextItemView.
            TextItemLabelTapped textItem = new GridTextItemWinUI.TextItemView();
            double size = QLibUI.Utils.UIs.ResourcesReseterBase
                .GetResourceDictionaryOnIdiomDouble(resFontSize);
            // A size of 0 or below leaves both the font size and the minimum width at the view's
            // defaults, so a minimum width is applied only together with a font size.
            if (size > 0)
            {
                textItem.LabelFontSize = size;
                if(labelMinimumWidthRequest > 0)
                {
                    textItem.LabelMinimumWidthRequest = labelMinimumWidthRequest;
                }
            }
            return textItem;
        }
        /// <summary>
        /// Follows the same steps and the same size rule as CreateTextItemLabelTapped, but produces
        /// a DistrictView.
        /// </summary>
        public static DistrictView CreateDistrictView(
            string resFontSize,
            double labelMinimumWidthRequest = 0)
        {
            DistrictView textItem = new DistrictView();
            double size = QLibUI.Utils.UIs.ResourcesReseterBase
                .GetResourceDictionaryOnIdiomDouble(resFontSize);
            if (size > 0)
            {
                textItem.LabelFontSize = size;
                if (labelMinimumWidthRequest > 0)
                {
                    textItem.LabelMinimumWidthRequest = labelMinimumWidthRequest;
                }
            }
            return textItem;
        }
    }
}
