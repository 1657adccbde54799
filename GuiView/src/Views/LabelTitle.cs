namespace GuiView.Libs.Views;

/// <summary>
/// The title label a list view puts in its header (CreateLabelTitleHeader); a distinct type so
/// that SetLabelTitleHeaderText finds only a header made that way, not any other Label.
/// </summary>
public class LabelTitle : Label
{
}
