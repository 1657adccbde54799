/*
 * Holds one GPS fix and its result status, and answers whether that result is usable or still
 * pending. IsOK needs the status OK plus a non-null Location. IsNotCompleted and the static
 * IsNoneOrFailedOrError overloads treat None, Failed, Error and GpsClosed as not finished, and the
 * instance check also requires Location to be null. Copy, which the copying constructor uses,
 * takes both values from another IGpsLocationResult and does nothing when given null.
 */
using DefineLibs.EnumDefines;
using DefineLibs.IFaceDefines;

namespace DefineLibs.Classes {
    public class GpsLocationResult : IGpsLocationResult {
        /// <summary>
        /// 定位位置
        /// </summary>
        public LocationLatLon Location { get; set; }
        /// <summary>
        /// get, set : 定位結果
        /// </summary>
        public GpsLocationResultType ResultType { get; set; }

        public GpsLocationResult() { }

        public GpsLocationResult(IGpsLocationResult other) {
            Copy(other);
        }
        /// <summary>
        /// 複製另外實作出來的 IGpsLocationResult 物件
        /// </summary>
        /// <param name="other">src: IGpsLocationResult</param>
        public void Copy(IGpsLocationResult other) {
            if (other == null) return;

            // LocationLatLon is a class, so both objects share one LocationLatLon afterwards and a
            // change through either is seen by both.
            Location = other.Location;
            ResultType = other.ResultType;
        }

        public bool IsOK {
            get {
                // 判斷 定位結果並且判斷是否有位置資訊
                return IsResultTypeOK && !IsLocationNull;
            }
        }

        public bool IsLocationNull {
            get {
                return Location == null;
            }
        }

        public bool IsResultTypeOK {
            get {
                return ResultType == GpsLocationResultType.OK;
            }
        }

        /// <summary>
        /// 檢測是否定位失敗或尚未有結果, 用於在不需取得實際定位資訊時, 再決定是否要加入 Web APIs, 用來作為呼叫方的控制$$防呆機制!!
        /// </summary>
        /// <returns>是否定位 "尚未"完成</returns>
        public bool IsNotCompleted() {
            // A result that has a Location is never reported as not completed, even with a failing
            // status. For example, Failed with a Location gives false and Failed with null gives
            // true, while OK with a null Location also gives false.
            return Location == null && /* 必須在沒有任何定位資訊情況下，才可以執行判斷 */
                   (ResultType == GpsLocationResultType.Error ||
                  ResultType == GpsLocationResultType.Failed ||
                  ResultType == GpsLocationResultType.None ||
                  ResultType == GpsLocationResultType.GpsClosed);
        }
        public bool FailCompleted(IGpsLocationResult src) {
            // src must not be null, because the call dereferences it directly.
            return src.IsNotCompleted();
        }

        public bool FailCompleted(GpsLocationResultType src) {
            // Unlike IsNotCompleted, this checks only the status and ignores Location.
            return (src == GpsLocationResultType.Error ||
                  src == GpsLocationResultType.Failed ||
                  src == GpsLocationResultType.None ||
                  src == GpsLocationResultType.GpsClosed);
        }
        /// <summary>
        /// 檢測是否定位失敗或尚未有結果, 用於在不需取得實際定位資訊時, 再決定是否要加入 Web APIs, 用來作為呼叫方的控制$$防呆機制!!
        /// </summary>
        /// <param name="src">src : IGpsLocationResult, not null or empty!</param>
        /// <returns>是否定位 "尚未"完成</returns>
        public static bool IsNoneOrFailedOrError(IGpsLocationResult src) {
            return src.IsNotCompleted();
        }
        public static bool IsNoneOrFailedOrError(GpsLocationResultType src) {
            return (src == GpsLocationResultType.Error ||
                  src == GpsLocationResultType.Failed ||
                  src == GpsLocationResultType.None ||
                  src == GpsLocationResultType.GpsClosed);
        }
    }
}
