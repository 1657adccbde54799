using EvroLio.Utils.Classes;

namespace GuiView.Libs.Models
{
    /// <summary>
    /// One row of a route/stop search list: the tap on it carries this item as its parameter, and
    /// Data holds the result it stands for (for GMB a GmbSearchRoute or a GmbSearchRouteStop).
    /// </summary>
    public class SearchDataItem : NotifyPropertyChangedBase
    {
        private object? data;
        public object? Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
                OnPropertyChanged(nameof(Data));
            }
        }
    }
}
