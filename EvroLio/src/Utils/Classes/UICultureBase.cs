/*
 * Base view-model that reads the UI culture once, at construction, and returns the en, cht or chs
 * text that matches it.
 */
using System.Diagnostics.CodeAnalysis;

namespace EvroLio.Utils.Classes
{
    public class UICultureBase : NotifyPropertyChangedBase
    {
        protected UICultureFlags UICulture { get; private set; }

        public UICultureBase()
        {
            this.UICulture = CultureHelper.Ins.GetUICulture();
        }


        protected string GetCulture(string en, string cht, string chs)
        {
            // Adding string.Empty turns a null argument into "". Any culture flag other than CHT
            // or CHS falls back to en.
            string result = string.Empty + en;
            switch (this.UICulture)
            {
                case UICultureFlags.CHT:
                    result = string.Empty + cht;
                    break;
                case UICultureFlags.CHS:
                    result = string.Empty + chs;
                    break;
                default:
                    break;
            }
            return result;
        }
    }
}
