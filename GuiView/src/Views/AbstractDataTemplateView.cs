/*
 * Attaches a single-tap recognizer to a view that hands its own binding context to the supplied
 * handler, then returns the same view.
 */
using Microsoft.Maui.Controls;
using System;

namespace GuiView.Libs.Views
{
    public abstract class AbstractDataTemplateView : ContentView
    {
        public static ContentView CreateDataTemplate(ContentView view, EventHandler<TappedEventArgs> handler)
        {
            var tapGesture = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };

            // Binding path "." makes the command parameter the view's own BindingContext.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            tapGesture.Tapped += handler;
            view.GestureRecognizers.Add(tapGesture);

            return view;
        }
    }
}
