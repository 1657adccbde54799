/*
 * Wraps a compatibility ListView, exposed as DataView, in a control whose bindable properties
 * forward items and a template to that list. Each tap moves a Selected visual state from the
 * previously tapped cell's layout to the new one, keeping it in a field between calls, and can
 * pulse a label inside it. Helpers set or clear size requests, choosing the list height by UI
 * culture.
 */
using Microsoft.Maui.Controls.Compatibility;
using EvroLio.Utils;
using System.Collections;

namespace GuiView.Libs.Views;

public partial class OneListView
{
    /// <summary>
    /// The layout last put in the Selected state, kept so the next tap can return it to UnSelected;
    /// it stays null until a tap matches the expected cell shape.
    /// </summary>
    private Layout<View>? lastSelected2;
    
    public OneListView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Dataview Control
    /// </summary>
    public ListView DataView => this.CollView;

    /// <summary>
    /// Self Type
    /// </summary>
    private static readonly Type SelfType = typeof(OneListView);

    #region "DataViewItemsSource bindable property"

    /// <summary>
    /// The backing store for the <see cref="ItemsSource"/> bindable property.
    /// </summary>
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
        nameof(ItemsSource),
        typeof(IEnumerable),
        SelfType,
        propertyChanged: (b, o, n) => ((OneListView)b).DataView.ItemsSource = (IEnumerable)n);

    /// <summary>
    /// DataViewItemsSource. This is a bindable property.
    /// </summary>
    public IEnumerable DataViewItemsSource
    {
        // Only this control's stored value is returned; this property has no change callback, so
        // setting it does not reach DataView.
        get => (IEnumerable)GetValue(DataViewItemsSourceProperty);

        set
        {
            SetValue(DataViewItemsSourceProperty, value);
            OnPropertyChanged(nameof(DataViewItemsSource));
        }
    }
    #endregion

    #region "ItemSource bindable property"
    /// <summary>
    /// The backing store for the <see cref="DataViewItemsSource"/> bindable property.
    /// </summary>
    public static readonly BindableProperty DataViewItemsSourceProperty = BindableProperty.Create(
        nameof(DataViewItemsSource),
        typeof(IEnumerable),
        SelfType);

    /// <summary>
    /// ItemsSource. This is a bindable property.
    /// </summary>
    public IEnumerable ItemsSource
    {
        get
        {
            // The getter reads from the inner list, so a value assigned directly on DataView is
            // returned here as well.
            return DataView.ItemsSource;
        }

        set
        {
            DataView.ItemsSource = value;
            // When the stored value changes, SetValue also runs the ItemsSourceProperty callback,
            // which assigns the same value to DataView again.
            SetValue(ItemsSourceProperty, value);
            OnPropertyChanged(nameof(ItemsSource));
        }
    }
    #endregion

    #region "ItemTemplate bindable property"

    /// <summary>
    /// The backing store for the <see cref="ItemTemplate"/> bindable property.
    /// </summary>
    public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
    nameof(ItemTemplate),
    typeof(DataTemplate),
    SelfType,
    propertyChanged: (b, o, n) => ((OneListView)b).DataView.ItemTemplate = (DataTemplate)n);

    /// <summary>
    /// ItemTemplate. This is a bindable property.
    /// </summary>
    public DataTemplate ItemTemplate
    {
        get
        {
            return DataView.ItemTemplate;
        }

        set
        {
            DataView.ItemTemplate = value;
            SetValue(ItemTemplateProperty, value);
            OnPropertyChanged(nameof(ItemTemplate));
        }
    }

    #endregion

    public void SetBindingItemsSource(string nameofObject, BindingMode mode = BindingMode.TwoWay)
    {
        // Binds the inner list's ItemsSource to a path on its own binding context, without going
        // through this control's ItemsSource property.
        DataView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameofObject, mode: mode);
    }

    /// <summary>
    /// OnTapped This
    /// </summary>
    private Layout<View>? OnTappedThis(object sender)
    {
        // Unselecting the previous layout first keeps a single layout selected across taps.
        if (lastSelected2 is not null)
        {
            VisualStateManager.GoToState(lastSelected2, "UnSelected");
        }

        // Only a ViewCell whose View is a ContentView holding a Layout<View> qualifies. For any
        // other sender, the earlier layout is unselected but still stored and returned.
        if (sender is ViewCell cell)
        {
            if (cell.View is ContentView content)
            {
                if (content.Content is Layout<View> view)
                {
                    VisualStateManager.GoToState(view, "Selected");
                    lastSelected2 = view;
                }
            }
        }
        return lastSelected2;
    }

    /// <summary>
    /// OnTapped
    /// </summary>
    public async Task OnTapped(object sender, bool effect = false)
    {
        var view = OnTappedThis(sender);
        if (effect && view != null)
        {
            // WhenAny over one task waits for the fade to finish and returns that task without
            // rethrowing its exception.
            await Task.WhenAny
            (
                LabelEffect(view)
            );
        }
    }

    /// <summary>
    /// LabelEffect
    /// </summary>
    private static async Task LabelEffect(object sender)
    {
        if (sender is Layout<View> layout)
        {
            // Looks up LbText in the layout's name scope; if it is missing or not a Label, nothing
            // animates.
            var view = layout.FindByName("LbText");
            if (view is Label label)
            {
                // Dims to 0.7 opacity over 100 ms, then restores full opacity over 100 ms, about
                // 200 ms in total.
                await label.FadeTo(0.7, 100);
                await label.FadeTo(1, 100);
            }
        }
    }

    /// <summary>
    /// Sets the list height by UI culture
    /// </summary>
    /// <param name="chiHeight"></param>
    /// <param name="engHeight"></param>
    /// <param name="uiCulture"></param>
    public void SetListViewHeight(double chiHeight, double engHeight, UICultureFlags uiCulture = default)
    {
        // CHT and CHS use chiHeight; any other value, such as SetListViewHeight(300, 250, x) with
        // another culture x, sets 250.
        switch (uiCulture)
        {
            case UICultureFlags.CHT:
            case UICultureFlags.CHS:
                this.DataView.HeightRequest = chiHeight;
                break;
                
            default:
                this.DataView.HeightRequest = engHeight;
                break;
        }
    }

    public void ResetAllWidthHeightRequest()
    {
        // A value of -1 clears the explicit size requests, so layout sizes this control and the
        // list again.
        this.HeightRequest = -1;
        this.WidthRequest = -1;
        this.DataView.HeightRequest = -1;
        this.DataView.WidthRequest = -1;
    }
}
