/*
 * A content view wrapping one label: font size, minimum width and text read and write Label1
 * directly, while Tag holds any object a caller sets, which this view never reads itself.
 */
using HKTrafficFaceLibs.FaceLibs.EvcsLibs;

namespace GuiView.Libs.Views;

public partial class DistrictView : ContentView
{
    private object? tag;

    public DistrictView()
    {
        InitializeComponent();
    }

    private Label LabelText { get { return Label1; } }

    public double LabelFontSize
    {
        get { return LabelText.FontSize; }
        set { LabelText.FontSize = value; }
    }

    public double LabelMinimumWidthRequest
    {
        get { return LabelText.MinimumWidthRequest; }
        set { LabelText.MinimumWidthRequest = value; }
    }

    public string? Text
    {
        get { return LabelText.Text; }
        set { LabelText.Text = value; }
    }

    public object? Tag { get { return tag; } set { tag = value; } }
}
