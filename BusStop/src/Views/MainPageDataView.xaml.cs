/*
 * Wraps a compiled XAML collection view, exposes it to hosting pages and re-raises its item taps
 * as this view's ItemTapped event.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace BusStop.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MainPageDataView : ContentView
{
    public MainPageDataView()
    {
        InitializeComponent();
    }

    public event EventHandler ItemTapped;

    public CollectionView Views1
    {
        get
        {
            return View1;
        }
    }

    private void Item_Tapped(object sender, EventArgs e)
    {
        // The tapped element, not this view, is passed on as sender; nothing happens when no
        // handler is subscribed.
        ItemTapped?.Invoke(sender, e);
    }
}
