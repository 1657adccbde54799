/*
 * Handles the back button by animating the tapped image button, then either popping this page or
 * running the normal back-press handling, as the shared Rt.Ins setting decides.
 */
using Microsoft.Maui.Controls;

using QLibUI.Utils.UIs;

using BusStop.HKTrafficLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;

namespace BusStop.Pages
{
    public partial class PageBusNLB2 : ContentPage, ISelectBusTypeParamBase, ISelectNLBTypeParam
    {
        async void OnBackButtonClicked(object sender, EventArgs e)
        {
            // Only an ImageButton sender is animated; any other sender goes straight to
            // navigation.
            if (sender is ImageButton imageButton)
                await imageButton.ImageButtonAnimation(100);

            await UIHelper.UIAsync(this, async () =>
            {
                if (Rt.Ins.IsBackPressUsePopPage)
                    await Rt.Ins.PopPageAsync(this);
                else
                    OnBackButtonPressed();
            });
        }
    }
}
