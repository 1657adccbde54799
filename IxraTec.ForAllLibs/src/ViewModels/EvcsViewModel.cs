/*
 * Holds three bindable lists for one screen: TextItem entries, District entries and Station
 * entries. Each is stored through the base class's SetProperty, and the runner goes straight to
 * RunTimeViewModelBase.
 */
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs.EvcsLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;

namespace IxraTec.ForAllLibs.ViewModels
{
    public class EvcsViewModel : RunTimeViewModelBase
    {
        public EvcsViewModel(IRtThisRunner rtThisRunner) : base(rtThisRunner)
        {
        }

        private IList<TextItem> itemsSource1;
        public IList<TextItem> ItemsSource1
        {
            set => SetProperty(ref itemsSource1, value);
            get => itemsSource1;
        }

        private IList<District> itemsSource2;
        public IList<District> ItemsSource2
        {
            set => SetProperty(ref itemsSource2, value);
            get => itemsSource2;
        }

        /// <summary>
        /// Station is written with its full namespace so that the HKTrafficFaceLibs.FaceLibs type
        /// is the one used.
        /// </summary>
        private IList<HKTrafficFaceLibs.FaceLibs.Station> itemsSource3;
        public IList<HKTrafficFaceLibs.FaceLibs.Station> ItemsSource3
        {
            set => SetProperty(ref itemsSource3, value);
            get => itemsSource3;
        }
    }
}
