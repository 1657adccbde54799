/*
 * Holds one stop as plain text: a name, latitude and longitude, three language variants and a
 * direction. Every setter goes through the base class's SetProperty with its own backing field.
 */
using ClassLibs.ClassLib;

namespace IxraTec.ForAllLibs.MtrForAllLibs.MTR.ViewModels
{
    public class Stop : ViewModelBase
    {
        private string name;
        /// <summary>
        /// Coordinates stay exactly as they are set; nothing here parses them or checks their
        /// range.
        /// </summary>
        private string latitude;
        private string longitude;
        private string cHT;
        private string cHS;
        private string eng;
        /// <summary>
        /// Direction is free text with no fixed set of values enforced here.
        /// </summary>
        private string direction;

        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }
        public string Latitude
        {
            get => latitude;
            set => SetProperty(ref latitude, value);
        }
        public string Longitude
        {
            get => longitude;
            set => SetProperty(ref longitude, value);
        }
        public string CHT
        {
            get => cHT;
            set => SetProperty(ref cHT, value);
        }
        public string CHS
        {
            get => cHS;
            set => SetProperty(ref cHS, value);
        }
        public string Eng
        {
            get => eng;
            set => SetProperty(ref eng, value);
        }
        public string Direction
        {
            get => direction;
            set => SetProperty(ref direction, value);
        }
    }
}
