/*
 * Holds bindable state for a bus screen. It has six list sources with different item types, a
 * times list, a selected index for each of the six lists, and the color, background and visibility
 * of one message. Every setter stores its value through the base class's SetProperty. Apart from
 * the constructor, which hands the runner to RunTimeViewModelBase, the class has no logic.
 */
using ClassLibs.ClassLib;
using Microsoft.Maui.Graphics;
using STraffic.STrafficLibs.BusLibs;
using HKTrafficFaceLibs.FaceLibs.Faces;

namespace IxraTec.ForAllLibs.ViewModels
{
    public class BusViewModel : RunTimeViewModelBase
    {
        public BusViewModel(IRtThisRunner rtThisRunner) : base(rtThisRunner)
        {
        }

        /// <summary>
        /// The numbered sources keep the element types declared here. The first holds strings, the
        /// second and fifth hold TextItem, the third and fourth hold TextTag, and the sixth holds
        /// SearchResult.
        /// </summary>
        private IList<string> itemsSource1;
        public IList<string> ItemsSource1
        {
            set => SetProperty(ref itemsSource1, value);
            get => itemsSource1;
        }

        private IList<TextItem> itemsSource2;
        public IList<TextItem> ItemsSource2
        {
            set => SetProperty(ref itemsSource2, value);
            get => itemsSource2;
        }

        private IList<TextTag> itemsSource3;
        public IList<TextTag> ItemsSource3
        {
            set => SetProperty(ref itemsSource3, value);
            get => itemsSource3;
        }

        private IList<TextTag> itemsSource4;
        public IList<TextTag> ItemsSource4
        {
            set => SetProperty(ref itemsSource4, value);
            get => itemsSource4;
        }

        private IList<TextItem> itemsSource5;
        public IList<TextItem> ItemsSource5
        {
            set => SetProperty(ref itemsSource5, value);
            get => itemsSource5;
        }

        /// <summary>
        /// ItemTimes is the only list typed ItemText5, and no selected index is paired with it.
        /// </summary>
        private IList<ItemText5> itemTimes;
        public IList<ItemText5> ItemTimes
        {
            set => SetProperty(ref itemTimes, value);
            get => itemTimes;
        }

        private IList<SearchResult> itemsSource6;
        public IList<SearchResult> ItemsSource6
        {
            set => SetProperty(ref itemsSource6, value);
            get => itemsSource6;
        }


        /// <summary>
        /// Each selected index starts at -1, the value MAUI pickers and collection views use for no
        /// selection. Nothing counts as chosen until a caller assigns a real index.
        /// </summary>
        private int selectedIndex1 = -1;
        public int SelectedIndex1
        {
            set => SetProperty(ref selectedIndex1, value);
            get => selectedIndex1;
        }

        private int selectedIndex2 = -1;
        public int SelectedIndex2
        {
            set => SetProperty(ref selectedIndex2, value);
            get => selectedIndex2;
        }

        private int selectedIndex3 = -1;
        public int SelectedIndex3
        {
            set => SetProperty(ref selectedIndex3, value);
            get => selectedIndex3;
        }

        private int selectedIndex4 = -1;
        public int SelectedIndex4
        {
            set => SetProperty(ref selectedIndex4, value);
            get => selectedIndex4;
        }

        private int selectedIndex5 = -1;
        public int SelectedIndex5
        {
            set => SetProperty(ref selectedIndex5, value);
            get => selectedIndex5;
        }

        private int selectedIndex6 = -1;
        public int SelectedIndex6
        {
            set => SetProperty(ref selectedIndex6, value);
            get => selectedIndex6;
        }

        /// <summary>
        /// The text color starts from an ARGB hex string whose leading FF makes it opaque.
        /// </summary>
        private Color colorMessage1 = Color.FromArgb("#FFD9E3E6");
        public Color ColorMessage1
        {
            set => SetProperty(ref colorMessage1, value);
            get => colorMessage1;
        }

        /// <summary>
        /// No value is assigned here, and Color is a reference type, so the background starts null.
        /// </summary>
        private Color backColorMessage1;
        public Color BackColorMessage1
        {
            set => SetProperty(ref backColorMessage1, value);
            get => backColorMessage1;
        }

        /// <summary>
        /// This starts false, so the message stays hidden until a caller sets it.
        /// </summary>
        private bool isVisibleMessage1;
        public bool IsVisibleMessage1
        {
            set => SetProperty(ref isVisibleMessage1, value);
            get => isVisibleMessage1;
        }
    }
}
