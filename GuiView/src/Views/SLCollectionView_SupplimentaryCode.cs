/*
 * A wrapper around the CollectionView and title Label declared in this control's XAML, exposing
 * them through bindable properties and helper methods. The ItemsSource, ItemTemplateX and
 * SelectedItem properties are stored on this control and copied to the inner CollectionView
 * whenever they are set or read. The layout helpers build a vertical grid layout with a given
 * span, and pick a height for the current UI culture. The SetHeight overloads get Chinese and
 * English heights from CountHeightHelper and store the one for the given culture in
 * HeightRequestCulture.
 */
using GuiView.Libs.Runtimes;
using HKTrafficFaceLibs.FaceLibs;
using Microsoft.Maui.Controls;
using EvroLio.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GuiView.Libs.Views
{
    public partial class SLCollectionView : ContentView
    {
        private static readonly Type SelfType = typeof(SLCollectionView);
        /// <summary>
        /// The default of -1.0 is kept until SetLayoutHeight or a binding assigns a height.
        /// </summary>
        public static readonly BindableProperty HeightRequestCultureProperty = BindableProperty.Create("HeightRequestCulture", typeof(double), SelfType, -1.0, BindingMode.TwoWay);
        public static readonly BindableProperty ColorLayoutProperty = BindableProperty.Create("ColorLayout", typeof(Microsoft.Maui.Graphics.Color), SelfType, Colors.Blue, BindingMode.TwoWay);
        public static readonly BindableProperty ColorLabelProperty = BindableProperty.Create("ColorLabel", typeof(Microsoft.Maui.Graphics.Color), SelfType, Colors.Black, BindingMode.TwoWay);
        /// <summary>
        /// This default is read once, when the type is first initialised; the constructor reads
        /// TitleControlColor again for each instance.
        /// </summary>
        public static readonly BindableProperty LabelTextColorProperty = BindableProperty.Create("LabelTextColor", typeof(Microsoft.Maui.Graphics.Color), SelfType, SRun.Ins.TitleControlColor, BindingMode.TwoWay);
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create("LabelText", typeof(String), SelfType, string.Empty, BindingMode.TwoWay);
        public static readonly BindableProperty IsVisibleLabelProperty = BindableProperty.Create("IsVisibleLabel", typeof(Boolean), SelfType, true, BindingMode.TwoWay);
        public static readonly BindableProperty LabelFontAttributesProperty = BindableProperty.Create("LabelFontAttributes", typeof(FontAttributes), SelfType, FontAttributes.Bold, BindingMode.TwoWay);
        /// <summary>
        /// Setting the bindable value, for example by a binding, pushes the new collection straight
        /// into the inner CollectionView.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), SelfType, defaultValue: null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SLCollectionView)b).DataView.ItemsSource = (IEnumerable)n);
        /// <summary>
        /// Registered under the name "ItemTemplateX" so it matches the CLR property below, not
        /// CollectionView's own ItemTemplate.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplateX", typeof(DataTemplate), SelfType, defaultValue: null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SLCollectionView)b).DataView.ItemTemplate = (DataTemplate)n);
        /// <summary>
        /// Unlike ItemsSource and ItemTemplateX, this has no propertyChanged callback, so a bound
        /// value reaches DataView only when the SelectedItem accessor runs.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create("SelectedItem", typeof(Object), SelfType, defaultValue: null, BindingMode.TwoWay);
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create("IsBusy", typeof(Boolean), SelfType, false, BindingMode.TwoWay);

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public double HeightRequestCulture
        {
            get { return (Double)GetValue(HeightRequestCultureProperty); }
            set { SetValue(HeightRequestCultureProperty, value); }
        }

        public Microsoft.Maui.Graphics.Color ColorLayout
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(ColorLayoutProperty); }
            set { SetValue(ColorLayoutProperty, value); }
        }

        public Microsoft.Maui.Graphics.Color ColorLabel
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(ColorLabelProperty); }
            set { SetValue(ColorLabelProperty, value); }
        }

        public Microsoft.Maui.Graphics.Color LabelTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(LabelTextColorProperty); }
            set { SetValue(LabelTextColorProperty, value); }
        }

        public String LabelText
        {
            get { return (String)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        public Boolean IsVisibleLabel
        {
            get { return (Boolean)GetValue(IsVisibleLabelProperty); }
            set { SetValue(IsVisibleLabelProperty, value); }
        }

        public FontAttributes LabelFontAttributes
        {
            get { return (FontAttributes)GetValue(LabelFontAttributesProperty); }
            set { SetValue(LabelFontAttributesProperty, value); }
        }


        /// <summary>
        /// 顥示DataView
        /// </summary>
        public CollectionView DataView
        {
            // CollView is created by InitializeComponent, so this returns null until the
            // constructor has called it.
            get { return this.CollView; }
        }



        /// <summary>
        /// Title的面板
        /// </summary>
        public Microsoft.Maui.Controls.Label Title
        {
            get { return this.lbTitle; }
        }

        /// <summary>
        /// 來源資料
        /// </summary>
        public IEnumerable ItemsSource
        {
            get
            {
                // Each read copies the bindable value back into DataView, so both hold the same
                // collection whenever the property is read.
                this.DataView.ItemsSource = (IEnumerable)GetValue(ItemsSourceProperty);
                return this.DataView.ItemsSource;
            }

            set
            {
                // DataView is assigned directly, and SetValue then assigns it again through the
                // propertyChanged callback.
                this.DataView.ItemsSource = value;
                SetValue(SLCollectionView.ItemsSourceProperty, value);
                OnPropertyChanged("ItemsSource");
            }
        }

        /// <summary>
        /// Not backed by a bindable property; the layout is held only by DataView, so it cannot be
        /// set from a binding.
        /// </summary>
        public IItemsLayout ItemsLayout
        {
            get
            {
              return   this.DataView.ItemsLayout;
            }

            set
            {
                this.DataView.ItemsLayout =value;
                OnPropertyChanged("ItemsLayout");
            }
        }

        /// <summary>
        /// 選取項目
        /// </summary>
        public object SelectedItem
        {
            get
            {
                // Copies the bound value into DataView on every read, which is how a bound
                // selection reaches the inner view.
                this.DataView.SelectedItem = GetValue(SelectedItemProperty);
                return this.DataView.SelectedItem;
            }

            set
            {
                this.DataView.SelectedItem = value;
                SetValue(SLCollectionView.SelectedItemProperty, value);
                OnPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// 項目範本
        /// </summary>
        public DataTemplate ItemTemplateX
        {
            get
            {
                // Same sync on read as ItemsSource, keeping DataView's template equal to the
                // stored value.
                this.DataView.ItemTemplate = (DataTemplate)GetValue(ItemTemplateProperty);
                return this.DataView.ItemTemplate;
            }

            set
            {
                this.DataView.ItemTemplate = value;
                SetValue(SLCollectionView.ItemTemplateProperty, value);
                OnPropertyChanged("ItemTemplateX");
            }
        }












        public SLCollectionView()
        {
            // Must run first, because SetItemsLayout writes to DataView, which is the CollView
            // created here.
            InitializeComponent();
            // Any exception from these two steps is discarded, and the control keeps its XAML and
            // property defaults.
            try
            {
                // A span of 1 gives a single-column vertical list.
                this.SetItemsLayout(1);
                this.LabelTextColor = SRun.Ins.TitleControlColor;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds a vertical GridItemsLayout with span columns, for example span 3 gives three
        /// items per row, snapping each scroll to the start of an item.
        /// </summary>
        public void SetItemsLayout(int span)
        {
                GridItemsLayout gridItemsLayout = new GridItemsLayout(span, ItemsLayoutOrientation.Vertical)
                {
                    SnapPointsAlignment = SnapPointsAlignment.Start,
                    SnapPointsType = SnapPointsType.Mandatory
                };
                this.ItemsLayout = gridItemsLayout;
        }


        /// <summary>
        /// Chooses between the two heights by culture: SetLayoutHeight(300, 240,
        /// UICultureFlags.ChineseTW) sets 300, while any culture other than Chinese or ChineseTW,
        /// including the English default, sets 240.
        /// </summary>
        public void SetLayoutHeight(double chiHeight, double engHeight, UICultureFlags uiCulture = UICultureFlags.English)
        {
            switch(uiCulture)
            {
                case UICultureFlags.Chinese:
                case UICultureFlags.ChineseTW:
                    this.HeightRequestCulture =chiHeight;
                    break;

                case UICultureFlags.English:
                default:
                    this.HeightRequestCulture = engHeight;
                    break;
            }
        }

        /// <summary>
        /// Passes DataView, the two spans and the title Label to CountHeightHelper, and applies its
        /// ChiValue and EngValue through SetLayoutHeight.
        /// </summary>
        public async Task<bool> SetHeight<T>(int chiSpan, int engSpan, UICultureFlags uiCulture)
        {
            // Set only inside the delegate given to UIAsync, and only when the helper returns a
            // result, so false means no height was applied.
            bool isOk = false;
           await SRuntime.Runtimes.SRunBase.UIAsync(this,()=>
            {
                CountHeightHelper helper = CountHeightHelper.SetHeight<T>(this.DataView, chiSpan, engSpan, this.Title);
                if(helper != null)
                {
                    this.SetLayoutHeight(helper.ChiValue, helper.EngValue, uiCulture);
                    isOk = true;
                }
            });

            return isOk;
        }

        /// <summary>
        /// Same as the overload above, but it also passes the items list to the helper.
        /// </summary>
        public async Task<bool> SetHeight<T>(IList<T> items, int chiSpan, int engSpan, UICultureFlags uiCulture)
        {
            bool isOk = false;
            await SRuntime.Runtimes.SRunBase.UIAsync(this, () =>
            {
                CountHeightHelper helper = CountHeightHelper.SetHeight<T>(items,this.DataView, chiSpan, engSpan, this.Title);
                if (helper != null)
                {
                    this.SetLayoutHeight(helper.ChiValue, helper.EngValue, uiCulture);
                    isOk = true;
                }
            });
            return isOk;
        }
    }
}
