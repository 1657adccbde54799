/*
 * A header-and-body control that can collapse. Tapping the header or its image button flips
 * IsExpanded, shows or hides the body view with a fade, and switches the button image between two
 * dynamic resource keys. The body content is built from BodyViewTemplate each time that property
 * changes. The title labels can be bound by path name to the BindingContext. The constructor
 * queues the collapsed starting state through the UI helpers, and later calls that change the
 * arrow keys only take effect at the next toggle.
 */
using SRuntime.Runtimes;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Windows.Input;
using static QLibUI.Utils.UIs.UIHelper;

namespace ControlExLibs.ControlEx.Views;

public partial class ExpanderView2 : ExpanderViewBase
{
    #region Attributes & Consts & ReadOnlys

    /// <summary>
    /// The ImageClicked getter creates this on first use and keeps it, so the button reuses one
    /// Command instance.
    /// </summary>
    ICommand imageClicked;
    private string _expandIcon;
    /// <summary>
    /// These default resource keys are read only when SetDynamicResource is called. Changing them
    /// later does not change the image already shown.
    /// </summary>
    string image_ArrowUp = "Image_ArrowUp";
    string image_ArrowDown = "Image_ArrowDown";

    #endregion

    private static readonly Type SelfType = typeof(ExpanderView2);

    public static readonly BindableProperty LayoutColorProperty = BindableProperty.CreateAttached(
        nameof(LayoutColor),
        typeof(Color),
        SelfType,
        Colors.Black,
        BindingMode.OneWay);

    public static readonly BindableProperty BoxViewColorProperty = BindableProperty.CreateAttached(
        nameof(BoxViewColor),
        typeof(Color),
        SelfType,
        Colors.Green,
        BindingMode.OneWay);

    /// <summary>
    /// TwoWay binding mode. The change callback rebuilds the body content from the new template.
    /// </summary>
    public static readonly BindableProperty BodyViewTemplateProperty = BindableProperty.CreateAttached(
        nameof(BodyViewTemplate),
        typeof(DataTemplate),
        SelfType,
        null,
        BindingMode.TwoWay,
        propertyChanged: BodyViewTemplatePropertyChanged);

    public static readonly BindableProperty TitleIndexProperty = BindableProperty.CreateAttached(
     nameof(TitleIndex),
     typeof(string),
     SelfType,
     string.Empty,
     BindingMode.OneWay);

    public static readonly BindableProperty TitleProperty = BindableProperty.CreateAttached(
     nameof(Title),
     typeof(string),
     SelfType,
     string.Empty,
     BindingMode.OneWay);

    public static readonly BindableProperty TitleFontSizeProperty = BindableProperty.CreateAttached(
     nameof(TitleFontSize),
     typeof(double),
     SelfType,
     SRunBase.LabelTextFontSizeDefault,
     BindingMode.OneWay);

    public ExpanderView2()
    {
        InitializeComponent();
        try
        {
            Init();
        }
        catch 
        {

        }
    }

    private ICommand ImageClicked
    {
        get
        {
            if (imageClicked == null)
                imageClicked = new Command(() =>
                {
                    // The button command goes straight to OnHeaderTapped. Unlike Header_OnTapped,
                    // it does not raise HeaderTapped.
                    UIMainThread(async() => await Task.WhenAny(UIAsync(() => OnHeaderTapped())));
                });
            return imageClicked;
        }
    }

    public event EventHandler HeaderTapped;

    public string TitleIndex
    {
        get => (string)GetValue(TitleIndexProperty);
        set => SetValue(TitleIndexProperty, value);
    }

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public double TitleFontSize
    {
        get => (double)GetValue(TitleFontSizeProperty);
        set => SetValue(TitleFontSizeProperty, value);
    }

    public Color LayoutColor
    {
        get => (Color)GetValue(LayoutColorProperty);
        set => SetValue(LayoutColorProperty, value);
    }

    public Color BoxViewColor
    {
        get => (Color)GetValue(BoxViewColorProperty);
        set => SetValue(BoxViewColorProperty, value);
    }

    public DataTemplate BodyViewTemplate
    {
        get => (DataTemplate)GetValue(BodyViewTemplateProperty);
        set => SetValue(BodyViewTemplateProperty, value);
    }

    /// <summary>
    /// This is a plain property backed by a field, so it raises change notification by hand.
    /// Nothing in this class reads it.
    /// </summary>
    public string ExpandIcon
    {
        get => _expandIcon;
        set
        {
            _expandIcon = value;
            OnPropertyChanged(nameof(ExpandIcon));
        }
    }

    public Label LabelTitleIndex => lbTitleIndex;

    public Label LabelTitle => lbTitle;

    public ContentView Body => BodyView;

    /// <summary>
    /// Null until a template has produced a View or content has been set some other way.
    /// </summary>
    public View BodyContent => BodyView?.Content;

    void Init()
    {
        // Sets the button command and the collapsed state through the UI helpers. It runs after
        // InitializeComponent, so the named elements already exist.
        UIMainThread(async () => await Task.WhenAny(UIAsync(() =>
        {
            ImageButton1.Command = ImageClicked;
            ImageButton1.SetDynamicResource(ImageButton.SourceProperty, Image_ArrowDown);
            IsExpanded = false;
            BodyView.IsVisible = false;
        })));
    }

    /// <summary>
    /// Reads the template through BodyViewTemplate, not newvalue. A null template clears the body.
    /// A template whose content is not a View leaves the earlier content in place.
    /// </summary>
    static void BodyViewTemplatePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is ExpanderView2 e)
        {
            if (e.BodyViewTemplate is DataTemplate dataTemplate)
            {
                if (dataTemplate.CreateContent() is View view)
                    e.BodyView.Content = view;
            }
            else
                e.BodyView.Content = null;
        }
    }

    void Header_OnTapped(object sender, EventArgs e)
    {
        try
        {
            // HeaderTapped subscribers run first, and the toggle runs after them.
            UIMainThread(async () =>
            {
                await Task.WhenAny(UIAsync(() =>
                {
                    HeaderTapped?.Invoke(sender, e);
                }));
                await Task.WhenAny(UIAsync(() =>
                {
                    OnHeaderTapped();
                }));
            });
        }
        catch 
        {

        }
    }

    /// <summary>
    /// Trace from collapsed: opacity is set to 0, IsExpanded becomes true, the arrow-up key is
    /// applied, the body becomes visible and fades to 1 over 400 ms. Trace from expanded: opacity
    /// is left as it is, IsExpanded becomes false, the arrow-down key is applied and the body is
    /// hidden at once.
    /// </summary>
    public void OnHeaderTapped()
    {
        if (!IsExpanded)
            BodyView.Opacity = 0.0;

        IsExpanded = !IsExpanded;

        if (IsExpanded)
            ImageButton1.SetDynamicResource(ImageButton.SourceProperty, Image_ArrowUp);
        else
            ImageButton1.SetDynamicResource(ImageButton.SourceProperty, Image_ArrowDown);

        BodyView.IsVisible = IsExpanded;
        // The fade also starts when collapsing, but the body is already hidden then.
        BodyView.FadeTo(1, length: 400u, Easing.SpringOut);
    }

    #region Properties
    public string Image_ArrowUp
    {
        get
        {
            return image_ArrowUp;
        }

        set
        {
            image_ArrowUp = value;
        }
    }

    public string Image_ArrowDown
    {
        get
        {
            return image_ArrowDown;
        }

        set
        {
            image_ArrowDown = value;
        }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Binds both the label text and TitleIndex to the same path on the BindingContext, so the two
    /// follow one source value.
    /// </summary>
    public void SetBindingLabelTitleIndex(string nameofText)
    {
        lbTitleIndex.SetBinding(Label.TextProperty, new Binding(nameofText));
        SetBinding(TitleIndexProperty, new Binding(nameofText));
    }

    public void SetBindingLabelTitle(string nameofText)
    {
        lbTitle.SetBinding(Label.TextProperty, new Binding(nameofText));
        SetBinding(TitleProperty, new Binding(nameofText));
    }


    /// <summary>
    /// Only stores the keys. The visible arrow changes at the next toggle.
    /// </summary>
    public void InitImageArrow(string resImage_ArrowUp, string resImage_ArrowDown)
    {
        Image_ArrowUp = resImage_ArrowUp;
        Image_ArrowDown = resImage_ArrowDown;
    }

    public void Init(string nameofLabelTitleIndex, string nameofLabelTitle)
    {
        SetBindingLabelTitleIndex(nameofLabelTitleIndex);
        SetBindingLabelTitle(nameofLabelTitle);
    }

    /// <summary>
    /// Sets the arrow keys after the bindings, the same as calling InitImageArrow after the
    /// two-argument Init.
    /// </summary>
    public void Init(string nameofLabelTitleIndex, string nameofLabelTitle, string resImage_ArrowUp, string resImage_ArrowDown) 
    {
        Init(nameofLabelTitleIndex, nameofLabelTitle);
        Image_ArrowUp = resImage_ArrowUp;
        Image_ArrowDown = resImage_ArrowDown;
    }

    /// <summary>
    /// Binds the two title labels, the same steps as the two-argument Init.
    /// </summary>
    public void SetBindingBodyView(string nameofLabelTitleIndex, string nameofLabelTitle)
    {
        SetBindingLabelTitleIndex(nameofLabelTitleIndex);
        SetBindingLabelTitle(nameofLabelTitle);
    }
    #endregion

}
