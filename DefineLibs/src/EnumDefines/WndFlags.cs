/*
 * Experimental feature names numbered from 0 in declaration order. The order matches UwpFormFlags,
 * so a cast between the two keeps each name; inserting a member renumbers every member after it.
 */
namespace DefineLibs.EnumDefines {
    public enum WndFlags {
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
