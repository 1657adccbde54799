/*
 * Holds one instance created when the type is first initialized and exposes it through Ins; the
 * protected constructor lets only subclasses create more.
 */
namespace EvroLio.Utils.IOs
{
    public class FileManagerBase
    {
        // 不开放的查核使用。
        protected FileManagerBase()
        {
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static FileManagerBase Ins
        {
            get
            {
                return inst;
            }
        }

        // 这里创建了单例对象。
        private static readonly FileManagerBase inst = new FileManagerBase();
    }
}
