namespace STraffic.STrafficLibs
{
    /// <summary>
    /// 對象阻塞器
    /// </summary>
    public class ObjectBlocker
    {
        /// <summary>
        /// 是否已經鎖定
        /// 0 - no
        /// 1 - yes
        /// </summary>
        public int IsLocked { get; private set; }

        /// <summary>
        /// Starts unlocked.
        /// </summary>
        public ObjectBlocker()
        {
            this.IsLocked = 0;
        }

        /// <summary>
        /// 鎖住
        /// </summary>
        /// <returns>false = ok, can not locked / true - can locked now</returns>
        public bool Locked()
        {
            // The return is reversed from the name: true means already locked and the caller must
            // not go on; false means this call took the lock.
            if (this.IsLocked > 0)
            {
                return true;
            }

            // The check and the set are not atomic, so two threads can both see 0 and both take
            // the lock.
            this.IsLocked = 1;

            return false;
        }

        /// <summary>
        /// 解鎖
        /// </summary>
        public void UnLocked()
        {
            this.IsLocked = 0;
        }

        /// <summary>
        /// 鎖住
        /// </summary>
        /// <param name="locker">Self</param>
        /// <returns>false = ok, can not locked / true - can locked now</returns>
        public static bool Locked(ObjectBlocker locker)
        {
            if (locker.IsLocked > 0)
            {
                return true;
            }

            // This takes the lock through the instance method, so its return value is not needed
            // here.
            locker.Locked();

            return false;
        }

        /// <summary>
        /// 解鎖
        /// </summary>
        /// <param name="locker">Self</param>
        public static void UnLocked(ObjectBlocker locker)
        {
            // Unlocks whether or not this caller holds the lock.
            locker.UnLocked();
        }
    }
}
