/*
 * Builds Mapsui symbol styles from images embedded in a type's assembly: LoadBitmapStream opens
 * the manifest resource, and CreateBitmapStyle registers that stream in BitmapRegistry, wrapping
 * the returned id in a rectangle SymbolStyle.
 */
using System.Reflection;
using BitmapRegistry = Mapsui.Styles.BitmapRegistry;

namespace MapsuiMauiLibs.Maps
{
    public class SymbolStyleCreator
    {
        #region CommandMethods

        public static global::Mapsui.Styles.SymbolStyle CreateBitmapStyle(string imgFullPath, Type mainPage)
        {
            var streamImg = LoadBitmapStream(imgFullPath, mainPage);
            var style = new global::Mapsui.Styles.SymbolStyle{ BitmapId = BitmapRegistry.Instance.Register(streamImg), SymbolType = global::Mapsui.Styles.SymbolType.Rectangle};
            return style;
        }

        public static Stream LoadBitmapStream(string imgFullPath, Type mainPage)
        {
            return mainPage.GetTypeInfo().Assembly.GetManifestResourceStream(imgFullPath);
        }

        #endregion
    }
}
