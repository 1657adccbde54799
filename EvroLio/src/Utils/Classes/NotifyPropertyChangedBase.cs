/*
 * Base class that raises PropertyChanged on behalf of derived types and offers hash helpers that
 * treat null as 0.
 */
using System.ComponentModel;

namespace EvroLio.Utils.Classes
{
    public class NotifyPropertyChangedBase : System.ComponentModel.INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// CallerMemberName fills propertyname with the calling member's name when the argument is
        /// left out.
        /// </summary>
        public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyname = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyname));
        }

        protected static int GetHash(Object? src)
        {
            if (src != null)
            {
                return src.GetHashCode();
            }
            return 0;
        }

        protected static int GetHash(params object[]? src)
        {
            if (src == null)
            {
                return 0;
            }
            else if (src.Length == 0)
            {
                return 0;
            }
            // Seeds with 17, adds each item's hash (null counts as 0), then multiplies once by 23:
            // items hashing 1 and 2 give (17 + 1 + 2) * 23 = 460. The sum does not depend on item
            // order, and it wraps on overflow in the default unchecked context.
            int hash = 17;
            foreach (var item in src)
            {
                hash = hash + GetHash(item);
            }
            return hash * 23;
        }
    }
}
