/*
 * Works out how tall a list or collection view should be from the Height values of its child views
 * and stores the result in the base-class values ChiViewsValue, EngViewsValue, ChiValue and
 * EngValue. The static SetHeight overloads check the items source, create a helper and run Count,
 * and they return the helper only when Count succeeds and IsValueOK holds. The instance SetHeight
 * then applies ChiValue and EngValue to a GridViewSet2, so Count must run before it. Count, Count2
 * and CountContentViews measure through GetViewsHeight, GetViewsHeight2 and
 * GetContentViewsHeightOrWidths, which walk nested layouts and pass every size through the
 * inherited SureHeight.
 */
using Microsoft.Maui.Controls.Compatibility;
using EvroLio.Utils;
using QLibUI;
using QLibUI.Utils.UIs;
using STraffic.STrafficLibs;
using SRuntime.Runtimes;
using GuiView.Libs.Views;

namespace GuiView.Libs.Runtimes
{
    public class
        CountHeightHelper
        : CountHeightHelperBase
    {
        /// <summary>
        /// This is the second SureHeight argument for single view heights and for per-item totals.
        /// Layout sums pass 2 instead, and GetViewsHeight2 walks Layout&lt;View&gt; items with 1.
        /// </summary>
        private int Unit { get; } = 3;
        public CountHeightHelper()
        {
        }

        /// <summary>
        /// Takes the items from the view's own ItemsSource. A null view, or a source that is not an
        /// IList&lt;T&gt;, gives null before anything is measured.
        /// </summary>
        public static CountHeightHelper?
            SetHeight<T>(CollectionView view, int chiSpan, int engSpan, View? otherUI)
        {
            if (view is null)
            {
                return null;
            }
            var source = view.ItemsSource as IList<T>;
            if (source is null)
            {
                return null;
            }
            return SetHeight(source, view, chiSpan, engSpan, otherUI);
        }
        /// <summary>
        /// Only items.Count reaches the calculation, yet the view's ItemsSource must still be an
        /// IList&lt;T&gt; or the result is null. The culture comes from RTRunner.Ins.UICulture. The
        /// new helper is returned only when Count measured a positive total and IsValueOK then
        /// holds; otherwise it is dropped and null is returned.
        /// </summary>
        public static CountHeightHelper?
            SetHeight<T>(IList<T>? items, CollectionView view, int chiSpan, int engSpan, View? otherUI)
        {
            if (items is null)
            {
                return null;
            }
            if (!(view.ItemsSource is IList<T>))
            {
                return null;
            }
            CountHeightHelper result = new CountHeightHelper();
            if (result.Count(view, STraffic.STrafficLibs.RTRunner.Ins.UICulture, items.Count, chiSpan, engSpan, otherUI))
            {
                if (result.IsValueOK)
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// ListView version of the CollectionView overload above, with the same null results.
        /// </summary>
        public static CountHeightHelper?
            SetHeight<T>(ListView view, int chiSpan, int engSpan, View? otherUI)
        {
            if (view is null)
            {
                return null;
            }
            var source = view.ItemsSource as IList<T>;
            if (source is null)
            {
                return null;
            }
            return SetHeight(source, view, chiSpan, engSpan, otherUI);
        }
        /// <summary>
        /// Makes the same checks and follows the same return rule as the CollectionView overload,
        /// but Count measures the ListView's cell views.
        /// </summary>
        public static CountHeightHelper?
            SetHeight<T>(IList<T>? items, ListView view, int chiSpan, int engSpan, View? otherUI)
        {
            if (items is null)
            {
                return null;
            }
            if (!(view.ItemsSource is IList<T>))
            {
                return null;
            }
            CountHeightHelper result = new CountHeightHelper();
            if (result.Count(view, STraffic.STrafficLibs.RTRunner.Ins.UICulture, items.Count, chiSpan, engSpan, otherUI))
            {
                if (result.IsValueOK)
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Measures the set's DataView and counts its Title as the extra view whose height is added
        /// to both totals. A null set gives false and leaves the values untouched.
        /// </summary>
        public bool Count(GridViewSet2 view, UICultureFlags uiCulture, int itemsCount, int chiSpan, int engSpan)
        {
            if (view is null)
            {
                return false;
            }
            return Count(view.DataView, uiCulture, itemsCount, chiSpan, engSpan, view.Title);
        }
        /// <summary>
        /// Applies the values from an earlier Count. Before a successful Count, or while IsValueOK
        /// is false, the layout is left as it is.
        /// </summary>
        public void SetHeight(GridViewSet2 view, UICultureFlags uiCulture)
        {
            if(view is null)
            {
                return;
            }
            if (IsValueOK)
            {
                view.SetLayoutHeight(ChiValue, EngValue, uiCulture);
            }
        }
        /// <summary>
        /// Sums the cell heights, then for each culture divides the sum by its span and adds an
        /// average item height when the count is odd, plus OffsetHeight. For example, cells
        /// totalling 600 over 5 items, with chiSpan 2 and engSpan 0, on a device that is not a
        /// watch, add 600/5 = 120. That gives ChiViewsValue = 300 + 120 + 90 = 510 and
        /// EngViewsValue = 600 + 120 + 90 = 810. ChiValue and EngValue then add the other view's
        /// height. A total of 0 returns false and keeps the previous values.
        /// </summary>
        public bool Count(ListView view, UICultureFlags uiCulture, int itemsCount, int chiSpan, int engSpan, View? otherUI)
        {
            var result = GetViewsHeight(view);
            if (result>0)
            {
                double otherUIHeight = 0;
                // The extra view is measured only when one is given; otherwise nothing is added to
                // ChiValue or EngValue.
                if (!(otherUI is null))
                {
                    otherUIHeight = SureHeight(otherUI, 2);
                }
                double _offsetHeight = OffsetHeight(uiCulture);
                double offsetHeight3 = 0;
                // Only an odd, positive count adds the average item height. An even count or zero
                // adds nothing, which also keeps a zero count from being used as a divisor.
                if (itemsCount > 0 && (itemsCount % 2) > 0)
                {
                    offsetHeight3 = (result) / itemsCount;
                }
                // A span of zero or below falls back to 1, so the full total is used instead of
                // dividing by zero or by a negative number.
                int chiSpan2 = 1;
                int engSpan2 = 1;
                if (chiSpan > 0)
                {
                    chiSpan2 = chiSpan;
                }
                if (engSpan > 0)
                {
                    engSpan2 = engSpan;
                }
                ChiViewsValue = result / (chiSpan2) + offsetHeight3 + _offsetHeight;
                EngViewsValue = result / (engSpan2) + offsetHeight3 + _offsetHeight;
                ChiValue = ChiViewsValue + otherUIHeight;
                EngValue = EngViewsValue + otherUIHeight;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Uses the same arithmetic as the ListView overload. Only the measuring differs: for a
        /// collection view, GetViewsHeight sums whole compatibility layouts through
        /// GetLayoutRecursiveHeight.
        /// </summary>
        public bool Count(CollectionView view, UICultureFlags uiCulture, int itemsCount, int chiSpan, int engSpan, View? otherUI)
        {
            var result = GetViewsHeight(view);
            if (result > 0)
            {
                double otherUIHeight = 0;
                if (!(otherUI is null))
                {
                    otherUIHeight = SureHeight(otherUI, 2);
                }
                double _offsetHeight = OffsetHeight(uiCulture);
                double offsetHeight3 = 0;
                if (itemsCount>0&&(itemsCount%2)>0)
                {
                    offsetHeight3 = (result) / itemsCount;
                }
                int chiSpan2 = 1;
                int engSpan2 = 1;
                if (chiSpan > 0)
                {
                    chiSpan2 = chiSpan;
                }
                if (engSpan > 0)
                {
                    engSpan2 = engSpan;
                }
                ChiViewsValue = result / (chiSpan2) + offsetHeight3 + _offsetHeight;
                EngViewsValue = result / (engSpan2) + offsetHeight3 + _offsetHeight;
                ChiValue = ChiViewsValue + otherUIHeight;
                EngValue = EngViewsValue + otherUIHeight;
                return true;
            }
            return false;

        }
        /// <summary>
        /// Uses the same arithmetic as Count for a collection view, but measures through
        /// GetViewsHeight2, which also walks Layout&lt;View&gt; items with
        /// GetLayoutViewsRecursiveHeight.
        /// </summary>
        public bool Count2(CollectionView view, UICultureFlags uiCulture, int itemsCount, int chiSpan, int engSpan, View? otherUI)
        {
            var result = GetViewsHeight2(view);
            if (result > 0)
            {
                double otherUIHeight = 0;
                if (!(otherUI is null))
                {
                    otherUIHeight = SureHeight(otherUI, 2);
                }
                double _offsetHeight = OffsetHeight(uiCulture);
                double offsetHeight3 = 0;
                if (itemsCount > 0 && (itemsCount % 2) > 0)
                {
                    offsetHeight3 = (result) / itemsCount;
                }
                int chiSpan2 = 1;
                int engSpan2 = 1;
                if (chiSpan > 0)
                {
                    chiSpan2 = chiSpan;
                }
                if (engSpan > 0)
                {
                    engSpan2 = engSpan;
                }
                ChiViewsValue = result / (chiSpan2) + offsetHeight3 + _offsetHeight;
                EngViewsValue = result / (engSpan2) + offsetHeight3 + _offsetHeight;
                ChiValue = ChiViewsValue + otherUIHeight;
                EngValue = EngViewsValue + otherUIHeight;
                return true;
            }
            return false;

        }

        /// <summary>
        /// Flattens the layout into its non-layout views in depth-first order. Direct views are
        /// added, a child layout's own views are added in place, and each layout one level deeper
        /// goes through a recursive call whose list is appended. A null layout gives an empty list,
        /// and null children are skipped.
        /// </summary>
        public List<View> GetLayoutViewsRecursive(Layout<View>? layout)
        {
            List<View> list = new List<View>();
            if (layout is null)
            {
                return list;
            }
            foreach (var item in layout.Children)
            {
                if(item is Layout<View> layout1)
                {
                    foreach (var item2 in layout1.Children)
                    {
                        if(item2 is Layout<View> layout2)
                        {
                            if(layout1.Children!=null&&layout1.Children.Count>0)
                            {
                                var views = GetLayoutViewsRecursive(layout2);
                                if(views is not null&&CollectionHelper.GetCount(views)>0)
                                {
                                    list.AddRange(views);
                                }
                            }
                            continue;
                        }
                        else if(item2 is not Layout<View> && !(item2 is null))
                        {
                            list.Add(item2);
                            continue;
                        }
                    }
                    continue;
                }
                else if (!(item is null))
                {
                    list.Add(item);
                    continue;
                }
            }
            return list;
        }
        /// <summary>
        /// Returns the views that are not layouts, from the layout itself and from its nested
        /// layouts.
        /// </summary>
        public List<View> GetLayoutRecursive(Microsoft.Maui.Controls.Compatibility.Layout? layout)
        {
            List<View> list = new List<View>();
            if (layout is null)
            {
                return list;
            }
            // Children are Elements here, so at the top level only Views are kept, while a child
            // layout's non-layout children are added as they are.
            foreach (var item in layout.Children)
            {
                if (item is Layout<View> layout1)
                {
                    foreach (var item2 in layout1.Children)
                    {
                        if (item2 is Layout<View> layout2)
                        {
                            if (layout1.Children != null && layout1.Children.Count > 0)
                            {
                                var views = GetLayoutRecursive(layout2);
                                if (views is not null && CollectionHelper.GetCount(views) > 0)
                                {
                                    list.AddRange(views);
                                }
                            }
                            continue;
                        }
                        else if (item2 is not Layout<View> && !(item2 is null))
                        {
                            list.Add(item2);
                            continue;
                        }
                    }
                    continue;
                }
                else if (item is View view)
                {
                    list.Add(view);
                }
            }
            return list;
        }
        /// <summary>
        /// For each non-layout view, at the top level and inside child layouts, adds
        /// SureHeight(Height, unit). For each layout one level deeper, adds a recursive call with
        /// unit 1 and the same offset. That call's result already includes its own offset and can
        /// be -1.
        /// </summary>
        public double GetLayoutViewsRecursiveHeight(Layout<View>? layout, int unit, int offset)
        {
            if (layout is null)
            {
                return 0;
            }
            double height = 0;
            foreach (var item in layout.Children)
            {
                if (item is Layout<View> layout1)
                {
                    foreach (var item2 in layout1.Children)
                    {
                        if (item2 is Layout<View> layout2)
                        {
                            if (layout1.Children != null && layout1.Children.Count > 0)
                            {
                                height += GetLayoutViewsRecursiveHeight(layout2, 1, offset);
                            }
                            continue;
                        }
                        else if (item2 is not Layout<View> && !(item2 is null))
                        {
                            height += SureHeight(item2.Height, unit);
                            continue;
                        }
                    }
                    continue;
                }
                else if (!(item is null))
                {
                    height += SureHeight(item.Height, unit);
                    continue;
                }
            }
            // A negative offset is treated as 0, so an offset of -5 adds nothing and cannot shrink
            // the total.
            int offset2 = offset;
            if (offset < 0)
            {
                offset2 = 0;
            }
            var heightAll = SureHeight(height + offset2, 2);
            // A zero total becomes -1, which sets it apart from the 0 returned for a null layout.
            if (heightAll == 0)
            {
                heightAll = -1;
            }
            return heightAll;
        }
        /// <summary>
        /// Sums the heights of the views that are not layouts, in the layout itself and in its
        /// nested layouts.
        /// </summary>
        public double GetLayoutRecursiveHeight(Microsoft.Maui.Controls.Compatibility.Layout? layout)
        {
            if (layout is null)
            {
                return 0;
            }
            // Each view height goes through SureHeight with Unit, and each nested layout adds its
            // own recursive total, already passed through SureHeight with 2. A null layout gives
            // 0, and unlike GetLayoutViewsRecursiveHeight, no -1 is put in for an empty one.
            double height = 0;
            foreach (var item in layout.Children)
            {
                if (item is Layout<View> layout1)
                {
                    foreach (var item2 in layout1.Children)
                    {
                        if (item2 is Layout<View> layout2)
                        {
                            if (layout1.Children != null && layout1.Children.Count > 0)
                            {
                                height += GetLayoutRecursiveHeight(layout2);
                            }
                            continue;
                        }
                        else if (item2 is not Layout<View> && !(item2 is null))
                        {
                            height += SureHeight(item2.Height, Unit);
                            continue;
                        }
                    }
                }
                else if (item is View view)
                {
                    height += SureHeight(view.Height, Unit);
                }
            }
            return SureHeight(height, 2);
        }
        /// <summary>
        /// Sums SureHeight(Height, Unit) over the cell views that UIHelper.GetCellViews returns,
        /// skipping nulls. No cells give 0, which makes Count return false.
        /// </summary>
        protected double GetViewsHeight(ListView view)
        {
            double height = 0;
            var views = UIHelper.GetCellViews(view);
            if (!CollectionHelper.IsNullOrEmpty(views))
            {
                foreach (var item in views)
                {
                    if (!(item is null))
                    {
                        height += SureHeight(item.Height, Unit);
                    }
                }
            }
            return height;
        }
        /// <summary>
        /// Sums the views that UIHelper.GetViews returns. A compatibility Layout adds its recursive
        /// child total, and any other View adds its own Height; each value is passed again through
        /// SureHeight with Unit. Items that are null or not Views add nothing.
        /// </summary>
        protected double GetViewsHeight(CollectionView view)
        {
            double height = 0;
            var views = UIHelper.GetViews(view);
            if (!CollectionHelper.IsNullOrEmpty(views))
            {
                foreach (var item in views)
                {
                    if (!(item is null))
                    {
                        if(item is View view2)
                        {
                            if(item is Microsoft.Maui.Controls.Compatibility.Layout layout)
                            {
                                var heightAll = GetLayoutRecursiveHeight(layout);
                                height += SureHeight(heightAll, Unit);
                            }
                            else
                            {
                                height += SureHeight(view2.Height, Unit);
                            }
                        }
                    }
                }
            }
            return height;
        }
        /// <summary>
        /// Works like GetViewsHeight, except that a Layout&lt;View&gt; item is measured with
        /// GetLayoutViewsRecursiveHeight(layout, 1, 0). An item that measures nothing therefore
        /// adds SureHeight(-1, Unit) rather than a zero total.
        /// </summary>
        protected double GetViewsHeight2(CollectionView view)
        {
            double height = 0;
            var views = UIHelper.GetViews(view);
            if (!CollectionHelper.IsNullOrEmpty(views))
            {
                foreach (var item in views)
                {
                    if (!(item is null))
                    {
                        if (item is View view2)
                        {
                            // Layout<View> derives from the compatibility Layout, so it must be
                            // tested first; otherwise the next branch would take it.
                            if (item is Layout<View> layout)
                            {
                                var heightAll = GetLayoutViewsRecursiveHeight(layout,1, 0);
                                height += SureHeight(heightAll, Unit);
                            }
                            else if (item is Microsoft.Maui.Controls.Compatibility.Layout layout2)
                            {
                                var heightAll = GetLayoutRecursiveHeight(layout2);
                                height += SureHeight(heightAll, Unit);
                            }
                            else
                            {
                                height += SureHeight(view2.Height, Unit);
                            }
                        } 
                    }
                }
            }
            return height;
        }
        /// <summary>
        /// Sums the heights of the elements, or their widths when getWidth is set, and derives the
        /// four values as Count does. It has no odd-count term, adds OffsetHeight2 only when
        /// useOffset is set, and takes the extra size as a number that counts only when positive.
        /// For example, widths totalling 400 with chiSpan 2, engSpan 0, useOffset set and otherUI 0
        /// give ChiViewsValue 200 + 60 = 260 and EngViewsValue 400 + 60 = 460. A total of 0 returns
        /// false.
        /// </summary>
        public bool CountContentViews(IList<Element> elements, bool getWidth, UICultureFlags uiCulture, int chiSpan, int engSpan, bool useOffset, double otherUI)
        {
            var result = GetContentViewsHeightOrWidths(elements, getWidth);
            if (result > 0)
            {
                double otherUIHeight = 0;
                if (otherUI > 0)
                {
                    otherUIHeight = SureHeight(otherUI, 2);
                }
                double _offsetHeight = 0;
                if (useOffset)
                {
                    _offsetHeight = OffsetHeight2(uiCulture);
                }
                int chiSpan2 = 1;
                int engSpan2 = 1;
                if (chiSpan > 0)
                {
                    chiSpan2 = chiSpan;
                }
                if (engSpan > 0)
                {
                    engSpan2 = engSpan;
                }
                ChiViewsValue = result / (chiSpan2) + _offsetHeight;
                EngViewsValue = result / (engSpan2) + _offsetHeight;
                ChiValue = ChiViewsValue + otherUIHeight;
                EngValue = EngViewsValue + otherUIHeight;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Adds SureHeight(Width, Unit) or SureHeight(Height, Unit) for each non-null element that
        /// is a View. A ContentView is summed the same way, and elements that are not Views add
        /// nothing.
        /// </summary>
        private double GetValueForeach(IList<Element> elements, bool getWidth)
        {
            double ds = 0;
            if(getWidth)
            {
                foreach (var element in elements)
                {
                    if (!(element is null))
                    {
                        if (element is ContentView contentView)
                        {
                            var eleHeight = SureHeight(contentView.Width, Unit);
                            ds += eleHeight;
                        }
                        else if (element is View view)
                        {
                            ds += SureHeight(view.Width, Unit);
                        }
                    }
                }
            }
            else
            {
                foreach (var element in elements)
                {
                    if (!(element is null))
                    {
                        if (element is ContentView contentView)
                        {
                            var eleHeight = SureHeight(contentView.Height, Unit);
                            ds += eleHeight;
                        }
                        else if (element is View view)
                        {
                            ds += SureHeight(view.Height, Unit);
                        }
                    }
                }
            }
            return ds;
        }
        protected double GetContentViewsHeightOrWidths(IList<Element> elements, bool getWidth)
        {
            double height = 0;
            // A null or empty list gives 0 without iterating, which CountContentViews then reports
            // as false.
            if (!CollectionHelper.IsNullOrEmpty(elements))
            {
                height = GetValueForeach(elements, getWidth);
            }
            return height;
        }
        /// <summary>
        /// Gives the fixed padding added to each culture's total: 70 when AppHelper.Idioms.Watch is
        /// set and 90 otherwise, whatever the culture.
        /// </summary>
        protected static double OffsetHeight(UICultureFlags uiCulture)
        {
            bool h = false;
            switch (uiCulture)
            {
                case UICultureFlags.Traditional:
                case UICultureFlags.Simplified:
                    if (AppHelper.Idioms.Watch)
                    {
                        return 70;
                    }
                    if (h)
                    {
                        return 120;
                    }
                    return 90;
                default:
                    if (AppHelper.Idioms.Watch)
                    {
                        return 70;
                    }
                    if (h)
                    {
                        return 120;
                    }
                    return 90;
            }
        }
        /// <summary>
        /// Gives the padding for CountContentViews, which is 60 for any culture and idiom.
        /// Traditional and Simplified check for a watch through DeviceInfo.Idiom, and other
        /// cultures through AppHelper.Idioms.Watch.
        /// </summary>
        protected static double OffsetHeight2(UICultureFlags uiCulture)
        {
            bool h = false;
            switch (uiCulture)
            {
                case UICultureFlags.Traditional:
                case UICultureFlags.Simplified:
                    if (Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Watch)
                    {
                        return 60;
                    }
                    if (h)
                    {
                        return 90;
                    }
                    return 60;
                default:
                    if (AppHelper.Idioms.Watch)
                    {
                        return 60;
                    }
                    if (h)
                    {
                        return 90;
                    }
                    return 60;
            }
        }
    }
}
