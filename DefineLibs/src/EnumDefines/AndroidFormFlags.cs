/*
 * Experimental feature names for Android forms, numbered from 0 in declaration order.
 */
namespace DefineLibs.EnumDefines {
    public enum AndroidFormFlags {
        /// <summary>
        /// Marked obsolete as an error, so any use of this member fails to compile.
        /// </summary>
        [Obsolete("not used", true)]
        FastRenderers_Experimental,
        Brush_Experimental,
        CarouselView_Experimental,
        DragAndDrop_Experimental,
        Expander_Experimental,
        Markup_Experimental,
        MediaElement_Experimental,
        RadioButton_Experimental,
        Shapes_Experimental,
        Shell_UWP_Experimental,
        SwipeView_Experimental
    }
}
