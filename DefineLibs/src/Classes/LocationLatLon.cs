namespace DefineLibs.Classes {
    public class LocationLatLon {
        /// <summary>
        /// 是否測試中來源
        /// </summary>
        public bool IsFromMockProvider { get; set; }

        /// <summary>
        /// 緯度
        /// </summary>
        public double Latitude { get; set; } = double.NaN;

        /// <summary>
        /// 經度
        /// </summary>
        public double Longitude { get; set; } = double.NaN;

        public LocationLatLon() { }
    }
}
