/*
 * Holds the station markers and traffic snapshot images shown on a map. Each list raises a change
 * notification through SetProperty when it is replaced. Both lists are null until assigned.
 */
using System.Collections.Generic;
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;
using HKTrafficFaceLibs.FaceLibs.SnapshotImagesLibs;

namespace IxraTec.ForAllLibs.ViewModels
{
    public class MapViewModel : RunTimeViewModelBase
    {
        public MapViewModel(IRtThisRunner rtThisRunner)
            : base(rtThisRunner)
        {
        }
        #region Properties
        public IList<Station> StationItems
        {
            get
            {
                return stationItems;
            }
            set
            {
                SetProperty(ref stationItems, value);
            }
        }
        private IList<Station> stationItems;

        public IList<TrafficSnapshotImage> TrafficImageItems
        {
            get
            {
                return tsiItems;
            }
            set
            {
                SetProperty(ref tsiItems, value);
            }
        }
        private IList<TrafficSnapshotImage> tsiItems;
        #endregion

        /// <summary>
        /// Empties whichever lists exist in place and skips null ones. The list references stay the
        /// same, so no property change goes through SetProperty.
        /// </summary>
        public void ClearAll()
        {
            StationItems?.Clear();
            TrafficImageItems?.Clear();
        }
    }
}
