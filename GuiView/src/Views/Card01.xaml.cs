/*
 * Card view built from its paired XAML markup.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;


namespace GuiView.Libs.Views;

public partial class Card01 : CardBase
{
    public Card01()
    {
        // Without this call, the XAML-declared content never loads.
        InitializeComponent();
    }
}
