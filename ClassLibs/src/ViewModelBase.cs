/*
 * Supplies change notification and hash helpers to the view-model classes. SetProperty writes a
 * backing field and raises PropertyChanged only on a real change, and the GetHash overloads
 * combine member hashes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ClassLibs.ClassLib
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public ViewModelBase()
        {
        }

        /// <summary>
        /// 內容改變時更新
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="storage"></param>
        /// <param name="value"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // Static object.Equals handles null on either side and otherwise uses the stored
            // value's Equals, so an equal string raises nothing and the method returns false.
            if (Equals(storage, value))
            {
                // 沒有改變
                return false;
            }

            // 內容改變
            storage = value;

            this.OnPropertyChanged(propertyName);

            // 已更新
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                // Exceptions from handlers are discarded, and a throwing handler stops later
                // handlers in the invocation list from running.
                try
                {
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
                }
                catch (Exception)
                {
                }
            }
        }

        #region GetHash

        protected static int GetHash(object src)
        {
            return src == null ? 0 : src.GetHashCode();
        }

        protected static int GetHash(params object[] src)
        {
            const int p = 17;
            const int p2 = 23;

            if (src == null) { return 0; }
            if (src.Length == 0) { return 0; }

            // Starts at 17, adds each hash and multiplies by 23; the additions wrap on overflow in
            // the default unchecked context. Example: hashes 5 and 7 give (17+12)*23 = 667.
            int h = p;
            foreach (var item in src)
            {
                h += GetHash(item);
            }

            return h * p2;
        }

        #endregion
    }
}
