using System.IO;
using System.Threading.Tasks;
using HKTrafficFaceLibs.FaceLibs.Faces;

namespace STraffic.STrafficLibs
{
    /// <summary>
    /// CSV file reader base
    /// </summary>
    public class CsvFileReaderBase
    {
        /// <summary>
        /// Point
        /// </summary>
        protected string Dot { get; } = ".";

        /// <summary>
        /// CSV extension
        /// </summary>
        protected string Csv { get; } = "csv";

        /// <summary>
        /// EN
        /// </summary>
        protected string EN { get; } = "EN";

        /// <summary>
        /// TC
        /// </summary>
        protected string TC { get; } = "TC";

        /// <summary>
        /// SC
        /// </summary>
        protected string SC { get; } = "SC";

        /// <summary>
        /// Read embedded file
        /// </summary>
        /// <param name="nameSpace">Namespace</param>
        /// <param name="emFilename">File name</param>
        /// <param name="rtThisRunner">Runner</param>
        /// <returns>File text</returns>
        protected static async Task<string> ReadEmbeddedFile(string nameSpace,
            string emFilename, IRtThisRunner rtThisRunner)
        {
            // The two parts are joined as given, with no separator added, so the namespace must
            // already end with the dot that comes before the file name.
            var fileFullPath = nameSpace + emFilename;
            return await rtThisRunner.GetEmbeddedFileText(fileFullPath);
        }
    }
}
