/*
 * Code-behind for a XAML resource dictionary compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace BusStop
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Colors : ResourceDictionary
	{
		public Colors ()
		{
			// Loads the entries declared in the paired XAML into this dictionary.
			InitializeComponent ();
		}
	}
}
