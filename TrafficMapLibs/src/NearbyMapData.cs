/*
 * Holds a flat station list and a list of station lists, and empties them in place. After CleanUp
 * both properties are null, and the null checks in the clear methods let those methods run again
 * without throwing.
 */
#nullable disable
using HKTrafficFaceLibs.FaceLibs;
using HKTrafficFaceLibs;
using System.Collections.Generic;

namespace TrafficMapLibs.MapLibs
{
    public class NearbyMapData
    {
        public List<Station> MapList { get; set; } = new List<Station>();
        public List<List<Station>> ItemList { get; set; } = new List<List<Station>>();
        /// <summary>
        /// 清空数据
        /// </summary>
        public void ClearMapUserStationList()
        {
            MapList?.Clear();
        }
        /// <summary>
        /// 清理站点集合
        /// </summary>
        public void ClearStationList()
        {
            // 清理站点集合中的每个列表
            if (ItemList != null && ItemList.Count > 0)
            {
                foreach (var i in ItemList)
                {
                    // Emptying each inner list first means any other holder of an inner list sees
                    // it empty too.
                    i.Clear();
                }
                ItemList.Clear();
            }
        }
        public void CleanUp()
        {
            // 清空调用过程中产生的所有临时变量
            ClearStationList();
            ClearMapUserStationList();
            // Clearing must come before nulling, since the clear methods cannot reach the lists
            // afterwards.
            ItemList = null;
            MapList = null;
        }
    }
}
