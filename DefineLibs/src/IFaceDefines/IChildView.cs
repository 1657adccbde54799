/*
 * Contract for views told when a page appears, disappears or gets a back-button press.
 */
namespace DefineLibs.IFaceDefines {
    public interface IChildView {
        void OnPageAppearing();
        void OnPageDisappearing();
        void OnPageBackButtonPressed();
    }
}
