namespace MapsuiMauiLibs.Maps;

//.在地图上表示范围的方式
public enum HomeType
{
    /// <summary>
    /// How the map picks its home view.
    /// </summary>
    None,
    BoundingBox, // 最小点和最大点集合
    Point, // 一个坐标点
    User, // 使用手机的GPS定位
    DefaultCenterPoint,
    /// <summary>
    /// A single home point that can later be moved.
    /// </summary>
    PointHome,  //一个为点，但可以通过moveTo来移动的点
    StationInfoDetailPointHome = PointHome, // the pages' name: home on the chosen station's point
    UserHome = User,                        // the pages' name: home on the user's GPS point
}
