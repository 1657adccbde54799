/*
 * Provides a non-blocking try-acquire flag: Locked returns false when it takes the flag and true
 * when the flag is already held, and UnLocked clears it.
 */
namespace EvroLio.Utils.Classes
{
    public class ObjectLocker
    {
        private object LockedObject { get; }
        public bool IsLocked { get; private set; }
        public ObjectLocker()
        {
            IsLocked = false;
            LockedObject = new object();
        }

        public bool Locked()
        {
            // The lock makes the check and the set one atomic step, so of two concurrent callers
            // only one gets false.
            lock (LockedObject)
            {
                if (IsLocked)
                {
                    return true;
                }
                else
                {
                    IsLocked = true;
                    return false;
                }
            }
        }
        public void UnLocked()
        {
            // Clears the flag no matter which caller set it.
            IsLocked = false;
        }


        public static bool Locked(ObjectLocker locker)
        {
            // Returns true straight away when the flag is already set; otherwise it defers to the
            // atomic check in Locked.
            if (locker.IsLocked)
            {
                return locker.IsLocked;
            }
            return locker.Locked();

        }

        public static void UnLocked(ObjectLocker locker)
        {
            locker.UnLocked();
        }

    }
}
