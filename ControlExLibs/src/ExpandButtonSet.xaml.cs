/*
 * Toggles the visibility of an assigned view when either the arrow image button or the surrounding
 * layout is tapped. Both tap handlers pass their work to UIHelper's UIMainThread and UIAsync. Each
 * awaits the shared ExpandButtonClicked routine and then raises LayoutTapped. That routine
 * animates the button, swaps its arrow image based on IsOpen and flips IsOpen, then inverts
 * ViewControl.IsVisible when a view is set.
 */
using System.Runtime.CompilerServices;
using static QLibUI.Utils.UIs.UIHelper;

namespace ControlExLibs.ControlEx.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ExpandButtonSet : ContentView
{
    static readonly Type SelfType = typeof(ExpandButtonSet);

    /// <summary>
    /// Attached bindable property that defaults to black and has no change callback, so setting it
    /// only stores the value.
    /// </summary>
    public static readonly BindableProperty LayoutColorProperty = BindableProperty.CreateAttached(
       nameof(LayoutColor), typeof(Microsoft.Maui.Graphics.Color), SelfType, Colors.Black,
       BindingMode.OneWay, propertyChanged: null,
       defaultValueCreator: null);

    public ExpandButtonSet()
	{
		InitializeComponent();
    }

    /// <summary>
    /// Starts true and is flipped only in SetImage, once per toggle. It is never read from
    /// ViewControl.IsVisible.
    /// </summary>
    public bool IsOpen { get; private set; } = true;

    public event EventHandler LayoutTapped;

    /// <summary>
    /// May stay null, in which case a toggle only changes the arrow.
    /// </summary>
    public View ViewControl { get; set; }

    public Microsoft.Maui.Graphics.Color LayoutColor
    {
        get => (Microsoft.Maui.Graphics.Color)GetValue(LayoutColorProperty);
        set => SetValue(LayoutColorProperty, value);
    }

    #region method

    //Expand Icon回彈
    private void ExpandButton_Released(object sender, EventArgs e)
    {
        try
        {
            UIMainThread(async () =>
           {
               await Task.WhenAny(new[]
             {
                 UIAsync(this, async () =>
                 {
                     await Task.WhenAny(new[]
                     {
                         ExpandButtonClicked(sender, ViewControl)
                     });

                     // Raised after the arrow and visibility have changed, with the released
                     // button as sender.
                     LayoutTapped?.Invoke(sender, e);
                 }),
             });
           });
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine($"[XAML -> Backend#1] Animation Faild, message = {ex.Message}");
        }
    }

    //Expand Icon回彈後，view顯示/隱藏
    private async Task ExpandButtonClicked(object sender, View view)
    {
        await Task.WhenAny(new[]
        {
            SetImage(sender)
        });

        if (view is null)
        {
            return;
        }

        view.IsVisible = !view.IsVisible;
    }

    //Icon與view其一按下，執行一次按下動畫
    private void StackLayout_Tapped(object sender, EventArgs e)
    {
        try
        {
            UIMainThread(async () =>
           {
               await Task.WhenAny(new[]
               {                   
                   UIAsync(this, async () =>
                   {
                       await Task.WhenAny(new[]
                       {
                           ExpandButtonClicked(Img, ViewControl)
                       });

                       LayoutTapped?.Invoke(sender, e);
                   })
               });
           });
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine($"[XAML -> Backend#2] Animation Faild, message = {ex.Message}");
        }
    }

    //Icon顯示切換
    private async Task SetImage(object obj)
    {
        var ctrl = obj as ImageButton;
        // When the sender is not an ImageButton, IsOpen stays unchanged, but the caller still
        // toggles the view.
        if (ctrl is null)
        {
            return;
        }
        
        await Task.WhenAny(new[]
        {
            ImageButtonAnimation(ctrl, 100)
        });
        // For example, when IsOpen is true the arrow becomes down and IsOpen becomes false, and
        // the next call sets the up arrow and makes IsOpen true again.
        if (IsOpen)
        {
            ctrl.SetDynamicResource(ImageButton.SourceProperty, "Image_ArrowDown");
            IsOpen = false;
        }
        else
        {           
            ctrl.SetDynamicResource(ImageButton.SourceProperty, "Image_ArrowUp");
            IsOpen = true;
        }
    }
    #endregion
}
