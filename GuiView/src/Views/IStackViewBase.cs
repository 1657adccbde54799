/*
 * Declares the contract for a tappable, labelled stack view built around a CollectionView. It
 * exposes colors for the layout, items and label, label text, a height value, and the items
 * source, layout and template alongside the DataView itself.
 */
using System;
using System.Collections.Generic;

namespace GuiView.Libs.Views
{
    public interface IStackViewBase
    {
        event EventHandler Tapped;
        double HeightRequestCulture { get; set; }
        Microsoft.Maui.Graphics.Color ColorLayout { get; set; }
        Microsoft.Maui.Graphics.Color ColorItemLayout { get; set; }
        Microsoft.Maui.Graphics.Color ColorLabel { get; set; }
        string LabelText { get; set; }
        Microsoft.Maui.Controls.CollectionView DataView { get; }
        System.Collections.IEnumerable ItemsSource { get; set; }
        Microsoft.Maui.Controls.IItemsLayout ItemsLayout { get; set; }
        Microsoft.Maui.Controls.DataTemplate ItemTemplate { get; set; }
        void SetItemsLayout(int span);
    }

    public enum LabelBreakType
    {
        Large, Medium, Small, Menu
    }
}
