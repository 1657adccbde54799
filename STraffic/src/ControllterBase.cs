using System;
using Microsoft.Maui.Controls;

namespace STraffic.STrafficLibs
{
    /// <summary>
    /// Controller base
    /// </summary>
    public class ControllterBase
    {
        /// <summary>
        /// Create data template
        /// </summary>
        /// <param name="view">View</param>
        /// <param name="handler">Handler</param><returns>The view with tap gesture</returns>
        public static ContentView CreateDataTemplate(ContentView view, EventHandler<TappedEventArgs> handler)
        {
            // One tap is enough, so the handler fires on the first touch of the item.
            var tgr = new TapGestureRecognizer {NumberOfTapsRequired = 1};
            // The command parameter is bound to the view's own binding context, so the handler
            // gets the list item it was tapped on.
            tgr.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".", BindingMode.TwoWay);
            // The handler is added and never removed, so calling this twice on the same view adds
            // a second recognizer and fires the handler twice.
            tgr.Tapped += handler;
            view.GestureRecognizers.Add(tgr);

            return view;
        }
    }
}
