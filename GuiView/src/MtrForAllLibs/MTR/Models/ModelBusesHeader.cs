using ClassLibs.ClassLib;

namespace GuiView.Libs.MtrForAllLibs.MTR.Models
{
    /// <summary>
    /// Row data for a bus arrival header; every setter goes through SetProperty so bound views are
    /// notified.
    /// </summary>
    public class
        ModelBusesHeader
        : ViewModelBase
    {
        private string index;
        private string arrivalTime;
        private string departureTime;
        private string isScheduled;
        private object tag;

        /// <summary>
        /// Not reset by ClearAll, so a cleared row keeps its visibility.
        /// </summary>
        private bool rootVisibility;
        /// <summary>
        /// RootVisibility
        /// </summary>
        public bool RootVisibility
        {
            get { return rootVisibility; }
            set { SetProperty(ref rootVisibility, value); }
        }
        /// <summary>
        /// Index
        /// </summary>
        public string Index
        {
            get { return index; }
            set { SetProperty(ref index, value); }
        }
        /// <summary>
        /// ArrivalTime
        /// </summary>
        public string ArrivalTime
        {
            get { return arrivalTime; }
            set { SetProperty(ref arrivalTime, value); }
        }
        /// <summary>
        /// DepartureTime
        /// </summary>
        public string DepartureTime
        {
            get { return departureTime; }
            set { SetProperty(ref departureTime, value); }
        }
        /// <summary>
        /// IsScheduled
        /// </summary>
        public string IsScheduled
        {
            get { return isScheduled; }
            set { SetProperty(ref isScheduled, value); }
        }
        /// <summary>
        /// Free slot for the caller's object; ClearAll leaves it unchanged.
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { SetProperty(ref tag, value); }
        }
        /// <summary>
        /// The row in one line, as a header or title shows it: index, arrival time, departure time
        /// and the scheduled/real-time text in that order, blank fields left out.
        /// </summary>
        public string HeaderText
            => string.Join(" ", new[] { Index, ArrivalTime, DepartureTime, IsScheduled }
                .Where(x => !string.IsNullOrWhiteSpace(x)));
        /// <summary>
        /// ClearAll
        /// </summary>
        public void ClearAll()
        {
            // Fields are set to empty rather than null, so bound labels show blank text.
            Index = string.Empty;
            ArrivalTime = string.Empty;
            DepartureTime = string.Empty;
            IsScheduled = string.Empty;
        }
    }
}
