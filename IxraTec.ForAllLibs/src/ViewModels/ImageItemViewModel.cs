/*
 * Holds a list of ImageItem objects for binding. SetItems rebuilds it by emptying the current list
 * and adding a new ImageItem built from each input entry, so a null or empty input leaves the list
 * empty.
 */
using GuiView.Libs.Models;
using EvroLio.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IxraTec.ForAllLibs.ViewModels
{
    public class ImageItemViewModel : ClassLibs.ClassLib.ViewModelBase
    {
        public ImageItemViewModel(IList<ImageItem> items)
        {
            SetItems(items);
        }

        public IList<ImageItem> Images
        {
            get
            {
                return images;
            }
            set
            {
                SetProperty(ref images, value);
            }
        }
        /// <summary>
        /// Starts as an ObservableCollection, so the Add and Clear calls in SetItems raise change
        /// events for bound views; assigning Images swaps in whatever list is given.
        /// </summary>
        private IList<ImageItem> images = new ObservableCollection<ImageItem>();

        public void SetItems(IList<ImageItem> items)
        {
            Clear();

            if (!CollectionHelper.IsNullOrEmpty(items))
            {
                foreach (var item in items)
                {
                    Images.Add(new ImageItem(item));
                }
            }
        }

        public void Clear()
        {
            Images.Clear();
        }
    }
}
