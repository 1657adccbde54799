/*
 * Carries a file and a success flag together, keeping a new FileInfo built from the given file's
 * full path.
 */
namespace EvroLio.Utils.IOs
{
    public class FileInfoResult
    {
        private readonly FileInfo? info;

        public FileInfo? Info
        {
            get
            {
                return info;
            }
        }

        private readonly bool ok;

        /// <summary>
        /// 获取 ok
        /// </summary>
        public bool OK
        {
            get
            {
                return ok;
            }
        }

        public string? FullName
        {
            get
            {
                if (Info == null)
                {
                    return null;
                }

                return Info.FullName;
            }
        }

        /// <summary>
        /// A null file leaves Info and FullName null and OK false, whatever value bOK has.
        /// </summary>
        public FileInfoResult(FileInfo? f, bool bOK)
        {
            if (f == null)
            {
                return;
            }

            info = new FileInfo(f.FullName);
            ok = bOK;
        }
    }
}
