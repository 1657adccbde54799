/*
 * View models for minibus route directions and route stops, each property setter storing its value
 * and then raising change notification through OnPropertyChanged so bound views refresh.
 * UIRouteStop derives from UITag and so carries the route's RouteId, Region and Tag alongside its
 * own index, name and sequence numbers, while UIRouteDirection stands alone. Each class is also
 * its own IEqualityComparer: Equals compares every property the class exposes, inherited ones
 * included, and GetHashCode combines those same properties. The comparer methods work only on
 * their two arguments or their one argument and never read the instance they are called on, so any
 * instance can serve as the comparer for Distinct or a hashed set.
 */
using EvroLio.Utils.Classes;
using System.Collections.Generic;

namespace STraffic.STrafficLibs.GmbLibs
{
    /// <summary>
    /// 路線方向的UI
    /// </summary>
    public class UIRouteDirection : NotifyPropertyChangedBase, IEqualityComparer<UIRouteDirection>
    {
        /// <summary>
        /// Route ID is held as a string here, while UITag and UIRouteStop hold it as an int, so a
        /// direction and a stop for the same route do not share a key type.
        /// </summary>
        string routeId;
        /// <summary>
        /// 路线ID
        /// </summary>
        public string RouteId
        {
            get
            {
                return routeId;
            }
            set
            {
                routeId = value;
                // Notification is raised on every assignment, even when the new value equals the
                // old one, so bound views re-read on each set.
                OnPropertyChanged(nameof(RouteId));
            }
        }

        string description;
        /// <summary>
        /// 单独注释
        /// </summary>
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// Route sequence is a string here but an int on UIRouteStop.
        /// </summary>
        string routeSeq;
        /// <summary>
        /// 路线序列
        /// </summary>
        public string RouteSeq
        {
            get
            {
                return routeSeq;
            }
            set
            {
                routeSeq = value;
                OnPropertyChanged(nameof(RouteSeq));
            }
        }

        string orig;
        /// <summary>
        /// 始发描写
        /// </summary>
        public string Orig
        {
            get
            {
                return orig;
            }
            set
            {
                orig = value;
                OnPropertyChanged(nameof(Orig));
            }
        }

        string dest;
        /// <summary>
        /// 终点站描写
        /// </summary>
        public string Dest
        {
            get
            {
                return dest;
            }
            set
            {
                dest = value;
                OnPropertyChanged(nameof(Dest));
            }
        }

        string remarks;
        /// <summary>
        /// 注释（如下层线，基于线路的风格）
        /// </summary>
        public string Remarks
        {
            get
            {
                return remarks;
            }
            set
            {
                remarks = value;
                OnPropertyChanged(nameof(Remarks));
            }
        }

        /// <summary>
        /// Holds any object the caller attaches; it takes part in both Equals and GetHashCode.
        /// </summary>
        object tag;
        /// <summary>
        /// 对象
        /// </summary>
        public object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
                OnPropertyChanged(nameof(Tag));
            }
        }

        /// <summary>
        /// 比较两个相等
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(UIRouteDirection x, UIRouteDirection y)
        {
            // Both-null is checked first so two nulls count as equal; the next check then returns
            // false for a single null before any property is read.
            if (y == null && x == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Tag is compared by reference, so two directions holding equal but separate tag
            // objects are not equal.
            if (x.RouteId == y.RouteId
                && x.Description == y.Description
                && x.RouteSeq == y.RouteSeq
                && x.Orig == y.Orig
                && x.Dest == y.Dest
                && x.Remarks == y.Remarks
                && x.Tag == y.Tag
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 求得HashCode
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(UIRouteDirection obj)
        {
            // A null item hashes to 0, in line with Equals treating two nulls as equal. Because
            // the field hashes are summed before the multiply, swapping values between fields,
            // such as Orig and Dest, gives the same hash; Equals still tells such items apart.
            if (obj == null)
            {
                return 0;
            }
            // Tag is part of the hash, so changing Tag while the item sits in a hashed set puts it
            // in the wrong bucket.
            return (17 + GetHash(obj.RouteId)
                + GetHash(obj.Description)
                + GetHash(obj.RouteSeq)
                + GetHash(obj.Orig)
                + GetHash(obj.Dest)
                + GetHash(obj.Remarks)
                + GetHash(obj.Tag))
            * 23;
        }
    }


    /// <summary>
    /// GMB路綫停靠站UI
    /// </summary>
    public class UIRouteStop : UITag, IEqualityComparer<UIRouteStop>
    {
        /// <summary>
        /// Display index as a string, kept separate from the int StopSeq; both are compared in
        /// Equals and hashed.
        /// </summary>
        string index;
        /// <summary>
        /// 序号
        /// </summary>
        public string Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
                OnPropertyChanged(nameof(Index));
            }
        }

        string name;
        /// <summary>
        /// 车站名称
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Route sequence as an int, unlike the string RouteSeq on UIRouteDirection.
        /// </summary>
        int routeSeq;
        /// <summary>
        /// 路线Sequence
        /// </summary>
        public int RouteSeq
        {
            get
            {
                return routeSeq;
            }
            set
            {
                routeSeq = value;
                OnPropertyChanged(nameof(RouteSeq));
            }
        }
        int stopSeq;
        /// <summary>
        /// 车站Sequence序号
        /// </summary>
        public int StopSeq
        {
            get
            {
                return stopSeq;
            }
            set
            {
                stopSeq = value;
                OnPropertyChanged(nameof(StopSeq));
            }
        }

        /// <summary>
        /// Stop ID is one of several fields in equality, so the same stop ID at another sequence or
        /// under another route is a distinct entry.
        /// </summary>
        int stopId;
        /// <summary>
        /// 车站ID
        /// </summary>
        public int StopId
        {
            get
            {
                return stopId;
            }
            set
            {
                stopId = value;
                OnPropertyChanged(nameof(StopId));
            }
        }

        /// <summary>
        /// 比较两个相等
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(UIRouteStop x, UIRouteStop y)
        {
            // Two nulls are equal and a single null is unequal, checked before any property is
            // read.
            if (y == null && x == null)
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            // Also compares the inherited RouteId, Region and Tag, with Tag by reference.
            if (x.Name == y.Name
                && x.Index == y.Index
                && x.RouteSeq == y.RouteSeq
                && x.StopSeq == y.StopSeq
                && x.StopId == y.StopId
                && x.RouteId == y.RouteId
                && x.Region == y.Region
                && x.Tag == y.Tag
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 求得HashCode
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(UIRouteStop obj)
        {
            // Int fields are hashed with their own GetHashCode, which for an int is the value
            // itself, while string and object fields go through the inherited GetHash. For example
            // RouteId 5, RouteSeq 1, StopSeq 3 and StopId 7 add 16 to the sum before the multiply
            // by 23.
            if (obj == null)
            {
                return 0;
            }
            // Region is XORed in after the multiply; all fields hashed here are also in Equals.
            return (17 + obj.RouteId.GetHashCode()
                + obj.RouteSeq.GetHashCode()
                + obj.StopSeq.GetHashCode()
                + obj.StopId.GetHashCode()
                + GetHash(obj.Tag)
                + GetHash(obj.Index)
                + GetHash(obj.Name))
            * 23
            ^ obj.Region.GetHashCode();
        }
    }

    /// <summary>
    /// GMB路綫UITag类
    /// </summary>
    public class UITag : NotifyPropertyChangedBase, IEqualityComparer<UITag>
    {
        /// <summary>
        /// Integer route ID shared by UIRouteStop through inheritance; UIRouteStop's Equals and
        /// GetHashCode use it too.
        /// </summary>
        int routeId;
        /// <summary>
        /// 路綫ID
        /// </summary>
        public int RouteId
        {
            get
            {
                return routeId;
            }
            set
            {
                routeId = value;
                OnPropertyChanged(nameof(RouteId));
            }
        }

        /// <summary>
        /// Region is compared with == in Equals and XORed into the hash after the multiply in both
        /// UITag and UIRouteStop.
        /// </summary>
        GmbRoutesRegionalType region;
        /// <summary>
        /// 所属地区
        /// </summary>
        public GmbRoutesRegionalType Region
        {
            get
            {
                return region;
            }
            set
            {
                region = value;
                OnPropertyChanged(nameof(Region));
            }
        }

        /// <summary>
        /// Attached object compared by reference in Equals; replacing it changes both equality and
        /// hash.
        /// </summary>
        object tag;
        /// <summary>
        /// 对象附件
        /// </summary>
        public object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
                OnPropertyChanged(nameof(Tag));
            }
        }

        /// <summary>
        /// 比较两个相等
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool Equals(UITag x, UITag y)
        {
            // Two nulls count as equal; a single null returns false before any property is read.
            if (y == null && x == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            // Tag is compared by reference.
            if (x.RouteId == y.RouteId
                && x.Region == y.Region
                && x.Tag == y.Tag
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 求得HashCode
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetHashCode(UITag obj)
        {
            // Precedence makes this ((17 + RouteId + GetHash(Tag)) * 23) ^ region hash. For
            // example RouteId 2 with GetHash(Tag) returning 0 gives (17 + 2) * 23 = 437, which is
            // then XORed with the region's hash.
            if (obj == null)
            {
                return 0;
            }
            // Region is XORed in after the multiply, matching the fields compared in Equals.
            return (17 + obj.RouteId.GetHashCode()
                + GetHash(obj.Tag))
            * 23
            ^ obj.Region.GetHashCode();
        }
    }
}
