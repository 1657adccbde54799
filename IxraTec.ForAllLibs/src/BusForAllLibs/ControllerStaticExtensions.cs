/*
 * Lets Picker controls call three ControllerStatic helpers as extension methods. Each call
 * forwards its arguments and returns the helper's result unchanged.
 */
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;

namespace IxraTec.ForAllLibs.BusForAllLibs
{
    /// <summary> ControllerStatic 的延伸方法形式 </summary>
    public static class ControllerStaticExtensions
    {
        public static List<string> GetAllItemsText(this Microsoft.Maui.Controls.Picker ctrl, StrCase strCase) => ControllerStatic.GetAllItemsText(ctrl, strCase);

        public static string GetBusNumber(this Microsoft.Maui.Controls.Picker sp, IRtThisRunner rtThisRunner) => ControllerStatic.GetBusNumber(sp, rtThisRunner);

        /// <summary>
        /// The runner argument is passed straight to ControllerStatic; this wrapper never reads it.
        /// </summary>
        public static string GetSelectedItemText(this Microsoft.Maui.Controls.Picker ctrl, IRtThisRunner rtThisRunner) => ControllerStatic.GetSelectedItemText(ctrl, rtThisRunner);
    }
}
