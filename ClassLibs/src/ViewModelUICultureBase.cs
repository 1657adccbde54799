/*
 * Captures the UI culture once, when an instance is built, and uses it in GetCulture to pick among
 * the en, cht and chs strings.
 */
using EvroLio.Utils;

namespace ClassLibs.ClassLib
{
    public class ViewModelUICultureBase : ViewModelBase
    {
        protected UICultureFlags UICulture { get; private set; }

        public ViewModelUICultureBase() : base()
        {
            this.UICulture = CultureHelper.Ins.GetUICulture();
        }

        /// <summary>
        /// 文化資訊轉語系字串
        /// </summary>
        /// <param name="en"></param>
        /// <param name="cht"></param>
        /// <param name="chs"></param>
        /// <returns></returns>
        protected string GetCulture(string en, string cht, string chs)
        {
            // Any culture other than cht or chs falls back to en, and prefixing string.Empty turns
            // a null choice into an empty string.
            switch (UICulture)
            {
                case UICultureFlags.en:
                    return string.Empty + en;
                case UICultureFlags.cht:
                    return string.Empty + cht;
                case UICultureFlags.chs:
                    return string.Empty + chs;
                default:
                    return string.Empty + en;
            }
        }
    }
}
