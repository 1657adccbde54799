/*
 * Looks up string resources by key in a culture that can change at run time, wrapping one
 * ResourceManager built either from a resource name and assembly or from a type. Setting Ci raises
 * PropertyChanged for "Ci", so listeners such as bindings can re-read the indexer. The overloads
 * without a culture pass null, which selects CurrentUICulture.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;

namespace EvroLio.Utils
{
    public class ResourceManagerLocalized : INotifyPropertyChanged
    {
        private readonly ResourceManager Rc;
        private CultureInfo ci;

        public CultureInfo Ci
        {
            get { return ci; }
            set
            {
                ci = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Ci"));
                }
            }
        }

        public string this[string key]
        {
            // Returns null when the key is not found; otherwise the ResourceManager's fallback
            // from specific to neutral cultures decides which value comes back.
            get { return Rc.GetString(key, Ci); }
        }

        public ResourceManagerLocalized(string resourceName, Assembly assembly, CultureInfo cultureInfo)
        {
            // No handler can be attached yet, so setting Ci here raises no event.
            if (cultureInfo == null)
                Ci = CultureInfo.CurrentUICulture;
            else
                Ci = cultureInfo;

            Rc = new ResourceManager(resourceName, assembly);
        }

        public ResourceManagerLocalized(string resourceName, Assembly assembly) : this(resourceName, assembly, null)
        {
        }

        public ResourceManagerLocalized(Type resourceSource, CultureInfo cultureInfo)
        {
            if (cultureInfo == null)
                Ci = CultureInfo.CurrentUICulture;
            else
                Ci = cultureInfo;

            Rc = new ResourceManager(resourceSource);
        }

        public ResourceManagerLocalized(Type resourceSource) : this(resourceSource, null)
        {
        }

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion PropertyChanged
    }
}
