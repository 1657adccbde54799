/*
 * Handles the back button by animating the tapped image button, then through Rt.Ins.UIAsync either
 * popping this page or calling OnBackButtonPressed, depending on Rt.Ins.IsBackPressUsePopPage.
 */
using HKTrafficFaceLibs.FaceLibs;
using QLibUI.Utils.UIs;
using BusStop.HKTrafficLibs;
using System.Runtime.CompilerServices;

namespace BusStop.Pages.WinUIs;

public partial class PageLRT : ContentPage
{
	#region Event
	private async void OnButtonBackClick(object sender, EventArgs e)
	{
		// Awaiting through Task.WhenAny waits for the animation to finish without rethrowing its
		// fault.
		if (sender is ImageButton b)
			await Task.WhenAny(UIHelper.ImageButtonAnimation(b, 100));
		await Task.WhenAny(Rt.Ins.UIAsync(this, 
			async () =>
			{
				if (Rt.Ins.IsBackPressUsePopPage)
					await Rt.Ins.PopPageAsync(this);
				else
					OnBackButtonPressed();
			}));
	}
	#endregion
}
