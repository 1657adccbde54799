/*
 * Base for CSV readers. It gives derived classes fixed strings for a dot, the csv extension and
 * language codes. Each derived class must supply two async methods that take a file name and
 * return a string: one for embedded files and one for online ones.
 */
namespace ClassLibs.ClassLib
{
    public abstract class CsvFileBase
    {
        protected string Dot { get; } = ".";

        protected string Csv { get; } = "csv";

        protected string EN { get; } = "en";

        /// <summary>
        /// Taiwan
        /// </summary>
        protected string TC { get; } = "tc";

        /// <summary>
        /// simplified chinese
        /// </summary>
        protected string SC { get; } = "sc";

        protected string ZhHant { get; } = "zh-Hant";

        protected string ZhHans { get; } = "zh-Hans";

        protected abstract Task<string> ReadEmbedded(string filename);

        protected abstract Task<string> ReadOnline(string filename);
    }
}
