/*
 * A Label that carries an integer IdName as a bindable property, so it can be set or bound from
 * XAML; it reads -1 until assigned.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace GuiView.Libs.Views;
public class IdNameLabel : Label
{
    public IdNameLabel()
    {
    }


    public int IdName
    {
        get => (int)GetValue(IdNameProperty);
        set => SetValue(IdNameProperty, value);
    }

    public static readonly BindableProperty IdNameProperty =
        BindableProperty.Create(nameof(IdName), typeof(int), typeof(IdNameLabel), -1);

}
