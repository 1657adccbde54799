namespace TrafficMapLibs.MapLibs
{
    /// <summary>
    /// 清除地圖類型
    /// </summary>
    public enum ClearMapType
    {
        /// <summary>
        /// 路線
        /// </summary>
        Route = 0,
        /// <summary>
        /// 所有
        /// </summary>
        All = 1,
        /// <summary>
        /// 用戶和路線
        /// </summary>
        UserAndRoute = 2,
    }
    /// <summary>
    /// 附近地圖類型
    /// </summary>
    public enum NearbyMapType
    {
        /// <summary>
        /// 無
        /// </summary>
        None = 0,
        /// <summary>
        /// 車站名稱
        /// </summary>
        Station = 1,
        /// <summary>
        /// 交通快照文件圖片
        /// </summary>
        TrafficSnapshotImage = 2,
        // Names the pages use, by the list they pass: stations (Single, TYPE) or snapshot
        // images (Tsi, and Bus, whose only use passes a TrafficSnapshotImage list).
        Single = Station,
        TYPE = Station,
        Tsi = TrafficSnapshotImage,
        Bus = TrafficSnapshotImage,
    }
}
