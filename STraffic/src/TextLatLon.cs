namespace STraffic.STrafficLibs
{
    /// <summary>
    /// Text in three languages with latitude and longitude
    /// </summary>
    public class TextLatLon
    {
        public string EN { get; set; }

        public string TC { get; set; }

        public string SC { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>
        /// cons
        /// </summary>
        public TextLatLon()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextLatLon"/> class.
        /// </summary>
        /// <param name="en">EN text</param>
        /// <param name="tc">TC text</param>
        /// <param name="sc">SC text</param>
        /// <param name="lat">Latitude</param>
        /// <param name="lon">Longitude</param>
        public TextLatLon(string en, string tc, string sc, double lat, double lon)
        {
            // Nothing is checked here, so null names and any coordinate values are kept as given.
            this.EN        = en;
            this.TC        = tc;
            this.SC        = sc;
            this.Latitude  = lat;
            this.Longitude = lon;
        }

        public override string ToString()
        {
            // Gives the fields in the same order as the TextLatLonConstants indexes; a comma
            // inside a name would shift the later columns.
            var sp = ','.ToString();
            return string.Empty
                + this.EN
                + sp
                + this.TC
                + sp
                + this.SC
                + sp
                + this.Latitude.ToString()
                + sp
                + this.Longitude.ToString();
        }
    }
}
