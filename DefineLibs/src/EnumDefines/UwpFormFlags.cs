/*
 * Obsolete-as-error list of experimental feature names, so any use fails to compile. WndFlags has
 * the same members in the same order, so each name keeps its number.
 */
namespace DefineLibs.EnumDefines {
    [Obsolete("Maui 已不再使用, 改用 WndFlags", true)]
    public enum UwpFormFlags {
        AppTheme_Experimental,
        AnotherFeature_Experimental,
        Brush_Experimental,
        CarouselView_Experimental,
        CollectionView_Experimental,
        DragAndDrop_Experimental,
        FastRenderers_Experimental,
        IndicatorView_Experimental,
        Markup_Experimental,
        MediaElement_Experimental,
        RadioButton_Experimental,
        Shapes_Experimental,
        Shell_Experimental,
        Shell_UWP_Experimental,
        StateTriggers_Experimental,
        SwipeView_Experimental,
        Visual_Experimental
    }
}
