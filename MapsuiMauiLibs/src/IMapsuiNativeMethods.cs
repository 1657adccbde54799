using Mapsui;
using Mapsui.UI;

namespace MapsuiMauiLibs.Maps
{
    /// <summary>
    /// Viewport operations the platform map control exposes to shared code.
    /// </summary>
    public interface IMapsuiNativeMethods
    {
        Navigator IsNavigatorNull();
        void ToHome(MPoint p, double resolution);
        /// <summary>
        /// Zooms to fit a world-space rectangle, filling the view by default.
        /// </summary>
        void ToHome(MRect extent, MBoxFit scaleMethod = MBoxFit.Fill);
        /// <summary>
        /// Convert a screen position in pixels to a device-independent one
        /// </summary>
        /// <param name="coordinateInPixels"></param>
        /// <returns></returns>
        MPoint ToDeviceIndependentUnits(MPoint coordinateInPixels);

        /// <summary>
        /// Convert a screen position in device-independent units to a pixel one
        /// </summary>
        /// <param name="coordinateInDeviceIndependentUnits"></param>
        /// <returns></returns>
        MPoint ToPixels(MPoint coordinateInDeviceIndependentUnits);

        /// <summary>
        /// Center the viewport on the given position
        /// </summary>
        /// <param name="center"></param>
        void CenterOn(MPoint center);

        /// <summary>
        /// Same as the point overload, with coordinates in world units.
        /// </summary>
        void CenterOn(double x, double y);

        /// <summary>
        /// Invoke a refresh cycle
        /// </summary>
        void Refresh();

        /// <summary>
        /// Refreshes layer data, as opposed to RefreshGraphics, which only redraws.
        /// </summary>
        void RefreshData();

        void RefreshGraphics();
        /// <summary>
        /// Returns the current viewport for coordinate conversion without changing it.
        /// </summary>
        Viewport GetReadOnlyViewport();
    }
}
