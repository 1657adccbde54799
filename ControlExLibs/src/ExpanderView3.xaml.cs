/*
 * An expandable panel whose header can be tapped to toggle IsExpanded, which swaps the arrow image
 * between two resource keys and shows or hides BodyView with a fade-in. Body content comes from
 * BodyViewTemplate: each time that property changes, the template is instantiated into BodyView.
 * After InitializeComponent, Init queues setup on the UI thread that wires the image button's
 * command and starts collapsed. Both the image button and the header tap end in OnHeaderTapped,
 * but only the header tap also raises HeaderTapped.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using QLibUI.Utils.UIs;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using static SRuntime.Runtimes.SRunBase;

namespace ControlExLibs.ControlEx.Views;



[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ExpanderView3 : ExpanderViewBase
{
    #region UI

    /// <summary>
    /// Static initializers run in textual order, so this must stay above every CreateAttached call
    /// that passes SelfType, including HeaderFontSizeProperty further down.
    /// </summary>
    private static readonly Type SelfType = typeof(ExpanderView3);

    public static readonly BindableProperty HeaderColorProperty =
        BindableProperty.CreateAttached("HeaderColor", typeof(Color), SelfType, Colors.Black);

    public double HeaderFontSize
    {
        get => (double)GetValue(HeaderFontSizeProperty);
        set => SetValue(HeaderFontSizeProperty, value);
    }

    public static readonly BindableProperty BoxViewColorProperty =
          BindableProperty.CreateAttached("BoxViewColor", typeof(Color), SelfType, Colors.Green);

    public static readonly BindableProperty BodyViewTemplateProperty =
        BindableProperty.CreateAttached("BodyViewTemplate", typeof(DataTemplate), SelfType, default(DataTemplate), BindingMode.TwoWay, propertyChanged: BodyViewTemplatePropertyChanged);

    public event EventHandler HeaderTapped;

    public Color HeaderColor
    {
        get => (Color)GetValue(HeaderColorProperty);
        set => SetValue(HeaderColorProperty, value);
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
    /// Plain backing field rather than a bindable property, so the setter raises the change
    /// notification itself.
    /// </summary>
    private string _expandIcon;
    public string ExpandIcon
    {
        get => _expandIcon;
        set
        {
            _expandIcon = value;
            OnPropertyChanged(nameof(ExpandIcon));
        }
    }

    public ContentView Body
    {
        get => BodyView;
    }

    public View BodyContent
    {
        get
        {
            // Returns null instead of throwing when BodyView is not available.
            if (BodyView == null) return null;
            return BodyView.Content;
        }
    }

    public static readonly BindableProperty HeaderFontSizeProperty =
        BindableProperty.CreateAttached("HeaderFontSize", typeof(double), SelfType,
            defaultValue: LabelTextFontSizeDefault);

    /// <summary>
    /// These are resource keys looked up through SetDynamicResource, not image file names, so the
    /// arrow follows later changes to the matching resource.
    /// </summary>
    private string image_ArrowUp = "Image_ArrowUp";
    private string image_ArrowDown = "Image_ArrowDown";

    public string Image_ArrowUp
    {
        get => image_ArrowUp;
        set => image_ArrowUp = value;
    }

    public string Image_ArrowDown
    {
        get => image_ArrowDown;
        set => image_ArrowDown = value;
    }


    /// <summary>
    /// Any exception thrown while Init runs is discarded, so the control is still constructed.
    /// </summary>
    public ExpanderView3()
    {
        InitializeComponent();
        try
        {
            Init();
        }
        catch (Exception ex)
        {

        }
    }

    /// <summary>
    /// Starting state is collapsed: IsExpanded false, down arrow, body hidden.
    /// </summary>
    private void Init()
    {
        UIHelper.UIMainThread(async () =>
        {
            await Task.WhenAny(UIHelper.UIAsync(() =>
            {
                expandImageButton.Command = ImageClicked;
                expandImageButton.SetDynamicResource(ImageButton.SourceProperty, Image_ArrowDown);
                IsExpanded = false;
                BodyView.IsVisible = false;
            }));
        });
    }

    /// <summary>
    /// Created once on first access and cached, so the button always gets the same Command
    /// instance.
    /// </summary>
    private ICommand imageClicked;

    private ICommand ImageClicked
    {
        get
        {
            if (imageClicked == null)
            {
                imageClicked = new Command(() =>
                {
                    UIHelper.UIMainThread(async () =>
                    {
                        await Task.WhenAny(UIHelper.UIAsync(() =>
                        {
                            OnHeaderTapped();
                        }));
                    });

                });
            }
            return imageClicked;
        }
    }

    /// <summary>
    /// A null template clears the body; a template whose CreateContent result is not a View leaves
    /// the existing content in place.
    /// </summary>
    private static void BodyViewTemplatePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
    {
        if (bindable is ExpanderView3 headerexpander)
        {
            if (headerexpander.BodyViewTemplate is DataTemplate BodyViewTemplate)
            {
                if (BodyViewTemplate.CreateContent() is View content)
                {
                    headerexpander.BodyView.Content = content;
                    return;
                }
            }
            else
            {
                headerexpander.BodyView.Content = null;
            }
        }
    }


    /// <summary>
    /// The panel is toggled first, then HeaderTapped is raised with the original sender and
    /// arguments, so handlers already see the new IsExpanded value.
    /// </summary>
    private async void Header_OnTapped(object sender, EventArgs e)
    {
        try
        {
            await Task.WhenAny(UIHelper.UIAsync(async () =>
            {
                OnHeaderTapped();
                await Task.WhenAny(UIHelper.UIAsync(() =>
                {
                    HeaderTapped?.Invoke(sender, e);
                }));
            }));
        }
        catch(Exception ex)
        { 
        }
    }

    /// <summary>
    /// From collapsed, opacity drops to 0, IsExpanded becomes true, the up arrow is shown, and the
    /// body becomes visible and fades to 1 over 400 ms. From expanded, opacity is left alone, the
    /// down arrow is shown and the body is hidden.
    /// </summary>
    public void OnHeaderTapped()
    {
        if (IsExpanded == false)
        {
            BodyView.Opacity = 0;
        }
        IsExpanded = !IsExpanded;
        if (IsExpanded)
        {
            expandImageButton.SetDynamicResource(ImageButton.SourceProperty, Image_ArrowUp);

        }
        else
        {

            expandImageButton.SetDynamicResource(ImageButton.SourceProperty, Image_ArrowDown);
        }

        BodyView.IsVisible = IsExpanded;
        BodyView.FadeTo(1, 400U, Easing.SpringOut);
    }

    /// <summary>
    /// Only the keys change; the current image keeps its old source until the next toggle.
    /// </summary>
    public void InitImageArrow(string resImage_ArrowUp, string resImage_ArrowDown)
    {
        Image_ArrowUp = resImage_ArrowUp;
        Image_ArrowDown = resImage_ArrowDown;
    }

    #endregion
}
