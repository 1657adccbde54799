namespace GuiView.Libs.Views;

/// <summary>
/// A tappable item view that shows one label and keeps the item it shows in its BindingContext
/// (GridTextItemWinUI.TextItemView: the TextItem of that cell).
/// </summary>
public interface IBindingLabel
{
    object BindingContext { get; }
}
