/*
 * Static helpers over System.IO for reading and writing text and bytes, detecting and stripping a
 * byte-order mark, rewriting file names, working out how many pieces a file splits into and how
 * large each piece is, and creating subdirectories next to a file. Text reads go through
 * File.ReadAllBytes and then GetRemoveBomString or ReadAutoNoBomString, which skip a leading
 * preamble before decoding. The CalcSplitCount overloads chain from a path string to a FileInfo to
 * a plain length, and CalcBufferSizes builds its list on the length form. Most readers, validators
 * and creators catch exceptions and return an empty string, null, 0 or false instead, while the
 * thin writing wrappers let System.IO exceptions reach the caller. Path building joins the
 * directory and name with a backslash.
 */
using System.Text;
using System.Xml;

namespace EvroLio.Utils.IOs
{
    public class FileHelper
    {
        /// <summary>
        /// AppendFilename joins the directory and the new name with this field; the other path
        /// builders in this class write the backslash literally.
        /// </summary>
        public static readonly string PathSeparator = "\\";

        /// <summary>
        /// 实例化文件操作类
        /// </summary>
        public FileHelper()
        {
        }

        /// <summary>
        /// BitConverter gives uppercase hex pairs joined by hyphens, e.g. the bytes 0x0A, 0xFF
        /// become "0A-FF"; an empty array gives an empty string.
        /// </summary>
        public static string Tostring(byte[] src)
        {
            return BitConverter.ToString(src);
        }

        /// <summary>
        /// 获取指定文件名的扩展名
        /// </summary>
        /// <param name="filename">指定的文件名</param>
        /// <returns>小：.txt  大：.TXT</returns>
        public static string GetFileExtention(string filename)
        {
            // Path.GetExtension keeps the leading dot and the original case, and returns an empty
            // string when the name has no extension.
            return Path.GetExtension(filename);
        }

        /// <summary>
        /// 在文件的文件名部分加入指定的字符
        /// </summary>
        /// <param name="filename">指定的文件名</param>
        /// <param name="append">要添加的指定字符</param>
        public static string AppendFilename(string filename, string? append)
        {
            // Only a null suffix returns the input untouched; an empty suffix still goes through
            // the split-and-rebuild below.
            if (append == null)
            {
                return filename;
            }

            // The name is split into directory, base name and extension so the suffix lands before
            // the extension, e.g. "logs\app.txt" with "_1" becomes "logs\app_1.txt".
            var strPath = Path.GetDirectoryName(filename);
            var strExt = Path.GetExtension(filename);
            var strName = Path.GetFileNameWithoutExtension(filename);

            // When StrUtils.IsEmpty accepts the directory part, as for a bare "app.txt", no
            // separator is put in front, giving "app_1.txt".
            if (StrUtils.IsEmpty(strPath))
            {
                return strName + append + strExt;
            }
            else
            {
                return strPath + PathSeparator + strName + append + strExt;
            }
        }

        /// <summary>
        /// 将流的内容读取作为一个字符串返回
        /// </summary>
        /// <param name="sr">流的读取器</param>
        /// <returns>若为空返回空字符串</returns>
        public static string ReaderToString(StreamReader sr)
        {
            // A null reader gives an empty string rather than an exception.
            if (sr == null)
            {
                return "";
            }

            string strOut;
            try
            {
                strOut = string.Empty;
                StringBuilder sb = new StringBuilder();
                // Reads 256 chars at a time until Read returns 0 at the end of the stream; only
                // the first r chars of each chunk are appended because a read can fill the buffer
                // only partly.
                char[] cs = new char[256];
                int r = sr.Read(cs, 0, 256);
                while (r > 0)
                {
                    sb.Append(new string(cs, 0, r));
                    r = sr.Read(cs, 0, 256);
                }
                strOut = sb.ToString();
            }
            catch
            {
                // Any read error throws away the text gathered so far and the method returns an
                // empty string.
                strOut = string.Empty;
            }

            return strOut;
        }

        /// <summary>
        /// 给定一个有BOM的字符串，移除BOM返回
        /// </summary>
        /// <param name="data">需要移除BOM的字符串</param>
        /// <param name="encoding"></param>
        /// <returns>成功返回移除后的文本串，失败返回原文本(无BOM的文本)</returns>
        public static string GetRemoveBomString(byte[] data, Encoding encoding)
        {
            // The preamble is the encoding's BOM (for UTF-8 with a BOM it is EF BB BF); it is
            // skipped only when the data starts with it, and otherwise the whole array is decoded.
            // An encoding with an empty preamble always takes the first branch with a skip of 0
            // bytes, which gives the same text.
            byte[] preamble = encoding.GetPreamble();
            if (StartsWith(data, preamble))
            {
                return encoding.GetString(data, preamble.Length, data.Length - preamble.Length);
            }
            else
            {
                return encoding.GetString(data);
            }
        }

        /// <summary>
        /// 给定一个无BOM的字符串
        /// </summary>
        /// <param name="data">无BOM的数据</param>
        /// <param name="ascii_Or_Utf8"></param>
        /// <returns></returns>
        public static string ReadAutoNoBomString(byte[] data, Encoding ascii_Or_Utf8)
        {
            // The caller's encoding is only the fallback, used when none of the four BOMs below is
            // found at the start of the data.
            Encoding encoding = ascii_Or_Utf8;
            int preambleSize = 0;
            // Order matters: the UTF-32 little-endian preamble FF FE 00 00 begins with the UTF-16
            // little-endian preamble FF FE, so UTF32 must be tried before Unicode, or UTF-32 data
            // would be decoded as UTF-16. The first match wins.
            Encoding[] enc = new Encoding[] {
                Encoding.UTF8
                , Encoding.UTF32
                , Encoding.Unicode
                , Encoding.BigEndianUnicode
            };

            foreach (Encoding e in enc)
            {
                byte[] preamble = e.GetPreamble();
                byte[]? nb = CheckStartsWithBom(data, preamble);
                if (nb != null)
                {
                    preambleSize = nb.Length;
                    encoding = e;
                    break;
                }
            }

            // When a BOM matched, its bytes are skipped and the matching encoding decodes the
            // rest; e.g. FF FE 41 00 matches Unicode with a preambleSize of 2 and decodes to "A".
            return preambleSize > 0 ? encoding.GetString(data, preambleSize, data.Length - preambleSize) : encoding.GetString(data);
        }

        /// <summary>
        /// 读取有BOM的文本文件并将其转换
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static string ReadText(string fileName, Encoding encoding)
        {
            // Only the given encoding's own BOM is removed, so a file that starts with some other
            // BOM has those bytes decoded as ordinary content.
            string? result;
            try
            {
                result = string.Empty;
                // File.ReadAllBytes throws for a missing or unreadable file, and the catch below
                // turns that into an empty string.
                byte[]? data = File.ReadAllBytes(fileName);
                if (data == null)
                {
                    result = string.Empty;
                }

                if (data.Length == 0)
                {
                    result = string.Empty;
                }

                // The text is decoded with the caller's encoding after its preamble, if present,
                // is dropped by GetRemoveBomString.
                result = GetRemoveBomString(data, encoding);
            }
            catch
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// 读取无BOM的文本文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="ascii_Or_Utf8"></param>
        /// <returns></returns>
        public static string ReadTextNoBom(string fileName, Encoding ascii_Or_Utf8)
        {
            string result;
            try
            {
                result = string.Empty;
                // Unlike ReadText, this picks the encoding from any of four BOMs and falls back to
                // the given encoding; any error from reading or decoding gives an empty string.
                result = ReadAllBytesNoBom(fileName, ascii_Or_Utf8);
            }
            catch
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// 读取文本
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static string ReadAllText(string fileName, Encoding encoding)
        {
            // Exceptions from File.ReadAllText reach the caller, unlike ReadText and
            // ReadTextNoBom.
            return File.ReadAllText(fileName, encoding);
        }

        /// <summary>
        /// Reads the whole file and hands the bytes to ReadAutoNoBomString; read exceptions
        /// propagate to ReadTextNoBom, which catches them.
        /// </summary>
        private static string? ReadAllBytesNoBom(string fileName, Encoding ascii_Or_Utf8)
        {
            byte[]? data = ReadAllBytes(fileName);
            if (data != null)
            {
                return ReadAutoNoBomString(data, ascii_Or_Utf8);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// A thin wrapper; File.ReadAllBytes throws for a missing file or a bad path, and the
        /// exception is not caught here.
        /// </summary>
        public static byte[] ReadAllBytes(string fileName)
        {
            return File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// 判断src是否一other数据开头
        /// </summary>
        /// <param name="src">指定字符列表.</param>
        /// <param name="other">要搜索的字符.</param>
        /// <returns>以指定字符开始返回 <c>true</c>.</returns>
        private static bool StartsWith(byte[] src, byte[] other)
        {
            // Byte-prefix test used by GetRemoveBomString: null on either side gives false, and an
            // empty prefix gives true.
            if (src == null)
            {
                return false;
            }

            if (other == null)
            {
                return false;
            }

            // Data shorter than the prefix cannot start with it; this check also keeps src[i] in
            // range in the loop below.
            if (src.Length < other.Length)
            {
                return false;
            }

            for (int i = 0; i < other.Length; i++)
            {
                if (src[i] != other[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same prefix test as StartsWith, but it returns the prefix array on a match and null
        /// otherwise, so ReadAutoNoBomString can take that array's length as the number of bytes to
        /// skip.
        /// </summary>
        private static byte[]? CheckStartsWithBom(byte[] src, byte[] other)
        {
            if (src == null)
            {
                return null;
            }

            if (other == null)
            {
                return null;
            }

            if (src.Length < other.Length)
            {
                return null;
            }

            // One match flag is recorded per prefix byte, and the prefix counts as found only if
            // no flag is false. An empty prefix adds no flags and so returns null, whereas
            // StartsWith returns true for it.
            List<bool> flags = new List<bool>();
            for (int i = 0; i < other.Length; i++)
            {
                if (src[i] != other[i])
                {
                    flags.Add(false);
                }
                else
                {
                    flags.Add(true);
                }
            }

            if (flags.Count > 0)
            {
                bool bFind = false;
                foreach (bool f in flags)
                {
                    if (!f)
                    {
                        bFind = true;
                        break;
                    }
                }

                if (!bFind)
                {
                    return other;
                }
            }

            return null;
        }

        /// <summary>
        /// 将指定字符串追加到文本文件的尾部
        /// </summary>
        /// <param name="fileName">需要追加的文本文件名.</param>
        /// <param name="contents">要追加的内容.</param>
        /// <param name="encoding">字符编码.</param>
        public static void AppendAllText(string fileName, string contents, Encoding encoding)
        {
            // File.AppendAllText creates the file if it does not exist, and its exceptions reach
            // the caller.
            File.AppendAllText(fileName, contents, encoding);
        }

        public static void WriterText(string? fileName, string? src, Encoding encoding)
        {
            // When StrUtils.IsNullOrEmpty accepts the name, the method returns without writing and
            // without an error.
            if (StrUtils.IsNullOrEmpty(fileName))
            {
                return;
            }

            // Any existing file is overwritten as a whole; exceptions from File.WriteAllText reach
            // the caller.
            File.WriteAllText(fileName!, src, encoding);
        }

        public static void WriteAllBytes(string fileName, byte[] bytes)
        {
            File.WriteAllBytes(fileName, bytes);
        }

        /// <summary>
        /// 将指定字符串追加到文本文件的尾部，如果文本文件不存在，则创建该文本文件
        /// </summary>
        /// <param name="fileName">需要追加的文本文件名.</param>
        /// <param name="contents">要追加的内容.</param>
        /// <param name="encoding">字符编码.</param>
        public static void AppendAllTextAsync(string fileName, string contents, Encoding encoding)
        {
            // The append finishes before the method returns; no task is handed back.
            File.AppendAllText(fileName, contents, encoding);
        }

        public static void WriterTextAsync(string fileName, string src, Encoding encoding)
        {
            if (StrUtils.IsNullOrEmpty(fileName))
            {
                return;
            }

            // Same as WriterText: a name rejected by StrUtils.IsNullOrEmpty is skipped, and
            // otherwise the file is overwritten before the method returns.
            File.WriteAllText(fileName, src, encoding);
        }

        public static void WriteAllBytesAsync(string fileName, byte[] bytes)
        {
            File.WriteAllBytes(fileName, bytes);
        }

        /// <summary>
        /// 写入XML文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="doc"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static bool WriteXmlDocument(string fileName, XmlDocument doc, Encoding encoding)
        {
            // Returns false for a null document or when XmlHelper.XmlDocumentToString gives an
            // empty string. Otherwise the text is written through WriterText and the method
            // returns true, so a null or empty file name also returns true although nothing was
            // written.
            if (doc == null)
            {
                return false;
            }

            string docString = XmlHelper.XmlDocumentToString(doc);
            if (StrUtils.IsNullOrEmpty(docString))
            {
                return false;
            }

            FileHelper.WriterText(fileName, docString, encoding);
            return true;
        }

        /// <summary>
        /// The error flag on Obsolete makes any call to this method fail to compile; the body only
        /// returns false.
        /// </summary>
        [Obsolete("Maui 不再使用", true)]
        public bool WriteXmlDocumentEncrypt(string fileName, XmlDocument doc, Encoding encoding, string passwordHash, string saltKey, string vIKey)
        {
            return false;
        }

        /// <summary>
        /// 强制刷新文件信息
        /// </summary>
        /// <param name="fileName"></param>
        public static void RefreshFile(string? fileName)
        {
            // FileInfo.Refresh reloads the cached attributes of the FileInfo it is called on. Any
            // error, including a null or malformed name, is swallowed.
            try
            {
                FileInfo fileInfo = new FileInfo(fileName!);
                if (fileInfo.Exists)
                {
                    fileInfo.Refresh();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 计算 分割大文件之时，缓冲区大小
        /// </summary>
        /// <param name="fileLength">The file length.</param>
        /// <param name="bufferSize">Size of the buffer.</param>
        /// <returns></returns>
        public static List<uint> CalcBufferSizes(long fileLength, uint bufferSize)
        {
            List<uint> bufferSizes = new List<uint>();

            try
            {
                // One entry per piece: each piece is bufferSize bytes except the last, which holds
                // the rest. E.g. fileLength 2500 with bufferSize 1000 gives a count of 3 and sizes
                // 1000, 1000 and 500.
                int numHandles = CalcSplitCount(fileLength, bufferSize);
                // A single piece is the whole file, capped at bufferSize.
                if (numHandles == 1)
                {
                    bufferSizes.Add(Math.Min((uint)fileLength, bufferSize));
                    return bufferSizes;
                }

                // When the count is 0 (a length of 0 or less), the loop adds nothing and the list
                // comes back empty.
                long lenTmp = fileLength;
                for (int i = 0; i < numHandles; i++)
                {
                    if (i != (numHandles - 1))    // we're not at the last handle
                    {
                        lenTmp -= bufferSize;
                        bufferSizes.Add(bufferSize);
                        continue;
                    }

                    // By the last index lenTmp has had bufferSize taken off once for each earlier
                    // piece, so it holds the remainder, e.g. 2500 - 1000 - 1000 = 500.
                    bufferSizes.Add((uint)lenTmp);
                }
            }
            catch
            {
                throw;
            }

            return bufferSizes;
        }

        /// <summary>
        /// 查看文件是否是0大小
        /// </summary>
        /// <param name="file">文件对象</param>
        /// <returns>true:文件可空 false:文件可不空</returns>
        public static bool IsZeroLength(FileInfo file)
        {
            bool bZeroLength = false;
            try
            {
                // FileInfo.Length throws FileNotFoundException for a missing file, and the catch
                // rethrows it, so a missing file raises an exception rather than returning false.
                if (file.Length == 0)
                {
                    bZeroLength = true;
                }
            }
            catch
            {
                throw;
            }

            return bZeroLength;
        }

        public static List<string> ToList(List<FileInfo> files, bool bFullName)
        {
            List<string> strFiles = new List<string>();
            // When CollectionHelper.IsNullOrEmpty accepts the input, a new empty list is returned,
            // never null.
            if (CollectionHelper.IsNullOrEmpty(files))
            {
                return strFiles;
            }

            // bFullName chooses between the absolute path (FullName) and only the name with its
            // extension (Name).
            if (bFullName)
            {
                foreach (FileInfo fi in files)
                {
                    strFiles.Add(fi.FullName);
                }
            }
            else
            {
                foreach (FileInfo fi in files)
                {
                    strFiles.Add(fi.Name);
                }
            }

            return strFiles;
        }

        public static List<FileInfo> ToList(List<string?> files, bool bRemoveNullOrEmpty)
        {
            List<FileInfo> strFiles = new List<FileInfo>();
            if (CollectionHelper.IsNullOrEmpty(files))
            {
                return strFiles;
            }

            // With bRemoveNullOrEmpty, entries that StrUtils.IsNullOrEmpty accepts are skipped.
            // Without it, each entry goes straight to the FileInfo constructor, which throws on a
            // null or empty path.
            if (bRemoveNullOrEmpty)
            {
                foreach (string? f in files)
                {
                    if (!StrUtils.IsNullOrEmpty(f))
                    {
                        strFiles.Add(new FileInfo(f!));
                    }
                }
            }
            else
            {
                foreach (string f in files)
                {
                    strFiles.Add(new FileInfo(f));
                }
            }

            return strFiles;
        }

        /// <summary>
        /// 判断文件是否有效
        /// </summary>
        /// <param name="file">文件对象</param>
        /// <returns>文件对象：有效，null：无效</returns>
        public static FileInfo? IsValid(string file)
        {
            // An empty path returns null before any FileInfo is built, because the FileInfo
            // constructor throws on an empty path.
            if (StrUtils.IsNullOrEmpty(file))
            {
                return null;
            }

            FileInfo? f = IsValid(new FileInfo(file!));
            return f;
        }

        /// <summary>
        /// 判断文件是否有效
        /// </summary>
        /// <param name="file">文件对象.</param>
        /// <returns>
        ///   <c>文件对象：有效，null：无效.</c>
        /// </returns>
        public static FileInfo? IsValid(FileInfo? file)
        {
            if (file == null)
            {
                return null;
            }

            if (StrUtils.IsNullOrEmpty(file.FullName))
            {
                return null;
            }

            // The trimmed full path must pass StrUtils.IsFile, and the file must then exist on
            // disk.
            if (!StrUtils.IsFile(file.FullName.Trim()))
            {
                return null;
            }

            // Exists may come from state cached when this FileInfo was last queried; the copy
            // returned below is a new object.
            if (!file.Exists)
            {
                return null;
            }

            // 返回一个新的有效的复制对象
            return new FileInfo(file.FullName);
        }

        /// <summary>
        /// 计算分割文件数量
        /// </summary>
        /// <param name="file">文件对象.</param>
        /// <param name="bufferSize">缓冲区大小.</param>
        /// <returns>
        /// -1:参数有问题, 0：文件不是有效文件, 正数：文件所需要分割的数量.
        /// </returns>
        public static int CalcSplitCount(string file, uint bufferSize)
        {
            // Returns -1 for an empty path, which is kept apart from the 0 the FileInfo overload
            // returns for a missing or invalid file.
            if (StrUtils.IsNullOrEmpty(file))
            {
                return -1;
            }

            return CalcSplitCount(new FileInfo(file), bufferSize);
        }

        /// <summary>
        /// 计算分割文件数量
        /// </summary>
        /// <param name="file">文件对象.</param>
        /// <param name="bufferSize">缓冲区大小.</param>
        /// <returns>0：文件不是有效文件, 正数：文件所需要分割的数量.</returns>
        public static int CalcSplitCount(FileInfo file, uint bufferSize)
        {
            // Going through IsValid first means a missing file gives 0 instead of the exception
            // that file.Length would throw.
            if (IsValid(file) == null)
            {
                return 0;
            }

            return CalcSplitCount(file.Length, bufferSize);
        }

        /// <summary>
        /// 计算分割文件数量
        /// </summary>
        /// <param name="fileLength">The file length.</param>
        /// <param name="bufferSize">Size of the buffer.</param>
        /// <returns></returns>
        public static int CalcSplitCount(long fileLength, uint bufferSize)
        {
            long left = fileLength;

            // 文件长度小于等于 0 时，返回0
            if (left <= 0)
            {
                return 0;
            }

            // 缓冲区存储大小大于等于文件长度时候，返回1即可
            if (bufferSize >= left)
            {
                return 1;
            }

            // This is a ceiling division done by comparing the double quotient with the integer
            // quotient: 2500/1000 gives m1 = 2.5 and m2 = 2, so there is one extra piece, 3 in
            // all; 3000/1000 gives 3.0 and 3, no remainder, so 3. A bufferSize of 0 with a
            // positive length reaches the integer division and throws DivideByZeroException.
            double m1 = left / (double)bufferSize;
            long m2 = left / bufferSize;

            int m3 = 0;
            var v = m1 - m2;
            if (v > 0)
            {
                m3 = 1;
            }

            int alignmentSize = m3 + (int)m2;
            return alignmentSize;
        }

        /// <summary>
        /// 创建新的文件对象
        /// </summary>
        /// <param name="fileFullName">The file full name.</param>
        /// <param name="dir">The dir.</param>
        /// <returns></returns>
        public static FileInfo? ChangeFileDirectory(string fileFullName, DirectoryInfo dir)
        {
            // The FileInfo constructor throws on a null or empty path before the null checks of
            // the overload below are reached.
            return ChangeFileDirectory(new FileInfo(fileFullName), dir);
        }

        /// <summary>
        /// 创建新的文件对象
        /// </summary>
        /// <param name="file">文件对象</param>
        /// <param name="dir">The dir.</param>
        public static FileInfo? ChangeFileDirectory(FileInfo file, DirectoryInfo? dir)
        {
            if (file == null)
            {
                return null;
            }

            if (dir == null)
            {
                return null;
            }

            // Only the file's name is kept and placed under dir's full path; nothing is moved on
            // disk. E.g. C:\a\x.txt with dir C:\b gives C:\b\x.txt.
            var newPath = dir.FullName;
            if (StrUtils.IsNullOrEmpty(newPath))
            {
                return null;
            }

            // 返回一个新的有效的复制对象
            return new FileInfo(newPath + "\\" + file.Name);
        }

        public static string? AppendFileFullName(string? fileFullName, string? appendNameText)
        {
            if (StrUtils.IsNullOrEmpty(fileFullName))
            {
                return null;
            }

            // FileInfo makes the path absolute, so a relative name comes back resolved against the
            // current working directory.
            FileInfo fi = new FileInfo(fileFullName!);
            if (StrUtils.IsNullOrEmpty(appendNameText))
            {
                // An empty suffix returns the absolute path unchanged.
                return fi.FullName;
            }

            // The extension is removed from the name, the suffix is added and the extension is put
            // back, e.g. C:\d\r.txt with "_v2" gives C:\d\r_v2.txt.
            string? name = fi.Name;
            if (!StrUtils.IsNullOrEmpty(fi.Extension))
            {
                name = name.Replace(fi.Extension, "");
            }

            name += appendNameText;
            return fi.DirectoryName + "\\" + name + fi.Extension;
        }

        /// <summary>
        /// Builds the name through the string overload and wraps it in a new FileInfo; the result
        /// is only a name and need not exist.
        /// </summary>
        public static FileInfo? AppendFileFullName(FileInfo file, string? appendNameText)
        {
            if (file == null)
            {
                return null;
            }

            string? fileFullName = AppendFileFullName(file.FullName, appendNameText);
            if (StrUtils.IsNullOrEmpty(fileFullName))
            {
                return null;
            }

            return new FileInfo(fileFullName);
        }

        public static string? ModifyFileExtension(string fileFullName, string? extensionText)
        {
            if (StrUtils.IsNullOrEmpty(fileFullName))
            {
                return null;
            }

            FileInfo fi = new FileInfo(fileFullName);

            // An empty extension returns the absolute path as it is; the extension is not removed.
            if (StrUtils.IsNullOrEmpty(extensionText))
            {
                return fi.FullName;
            }

            string? name = fi.Name;
            if (!StrUtils.IsNullOrEmpty(fi.Extension))
            {
                name = name.Replace(fi.Extension, "");
            }

            // extensionText is given without its dot: C:\d\r.txt with "csv" gives C:\d\r.csv.
            name = name + "." + extensionText;
            return fi.DirectoryName + "\\" + name;
        }

        /// <summary>
        /// Goes through the string overload, with the second argument used as the new extension,
        /// and wraps the result in a new FileInfo.
        /// </summary>
        public static FileInfo? ModifyFileExtension(FileInfo file, string? appendNameText)
        {
            if (file == null)
            {
                return null;
            }

            string? fileFullName = ModifyFileExtension(file.FullName, appendNameText);
            if (StrUtils.IsNullOrEmpty(fileFullName))
            {
                return null;
            }

            return new FileInfo(fileFullName);
        }

        /// <summary>
        /// 创建目录
        /// </summary>
        /// <param name="fi">The fi.</param>
        /// <param name="subDirName">Name of the sub dir.</param>
        /// <returns></returns>
        private static string? CreateSubDir(FileInfo fi, string subDirName)
        {
            string? strBase = null;

            try
            {
                // Both a directory part and a subdirectory name are required; otherwise the method
                // returns null without touching the disk.
                if ((!StrUtils.IsNullOrEmpty(fi.DirectoryName)) && (!StrUtils.IsNullOrEmpty(subDirName)))
                {
                    string newPath = fi.DirectoryName! + "\\" + subDirName;

                    // An existing directory is reused and the built path is returned; a newly
                    // created one returns the DirectoryInfo's full path.
                    if (Directory.Exists(newPath))
                    {
                        strBase = newPath;
                    }
                    else
                    {
                        DirectoryInfo? di = Directory.CreateDirectory(newPath);
                        if (di != null)
                        {
                            strBase = di.FullName;
                        }
                    }
                }
            }
            catch
            {
                // Any failure while creating, such as denied access or an invalid name, gives
                // null.
                strBase = null;
            }

            return strBase;
        }

        /// <summary>
        /// 创建目录
        /// </summary>
        /// <param name="fi">The fi.</param>
        /// <param name="isExist">if set to <c>true</c> [is exist].</param>
        /// <param name="subDirName">Name of the sub dir.</param>
        /// <returns></returns>
        public static string? CreateSubDir(FileInfo fi, bool isExist, string subDirName)
        {
            if (fi == null)
            {
                return null;
            }

            string? strBase = null;
            try
            {
                // isExist true creates the subdirectory only when the file itself is on disk;
                // false creates it whether or not the file exists.
                if (isExist)
                {
                    if (fi.Exists)
                    {
                        strBase = CreateSubDir(fi, subDirName);
                    }
                }
                else
                {
                    strBase = CreateSubDir(fi, subDirName);
                }
            }
            catch
            {
                strBase = null;
            }

            return strBase;
        }

        /// <summary>
        /// Creates subDirName next to fi, but only when fi exists.
        /// </summary>
        public static string? FileExistCreateSubDir(FileInfo fi, string subDirName)
        {
            return CreateSubDir(fi, true, subDirName);
        }

        /// <summary>
        /// Creates subDirName next to fi whether or not fi exists.
        /// </summary>
        public static string? FileNotExistCreateSubDir(FileInfo fi, string subDirName)
        {
            return CreateSubDir(fi, false, subDirName);
        }

        /// <summary>
        /// Creates, next to an existing file, a directory named after the file without its
        /// extension; for C:\d\r.txt that is C:\d\r.
        /// </summary>
        public static string? FileExistCreateFileNameSubDir(FileInfo fi)
        {
            if (fi == null)
            {
                return null;
            }

            string? strBase = null;
            try
            {
                string name = fi.Name;
                // An empty Extension is skipped, because Replace throws on an empty old value.
                if (!StrUtils.IsNullOrEmpty(fi.Extension))
                {
                    name = name.Replace(fi.Extension, "");
                }
                strBase = CreateSubDir(fi, true, name);
            }
            catch
            {
            }

            return strBase;
        }

        /// <summary>
        /// Same directory name as FileExistCreateFileNameSubDir, but it is created even when the
        /// file does not exist.
        /// </summary>
        public static string? FileNotExistCreateFileNameSubDir(FileInfo fi)
        {
            if (fi == null)
            {
                return null;
            }

            string? strBase = null;
            try
            {
                string name = fi.Name;
                if (!StrUtils.IsNullOrEmpty(fi.Extension))
                {
                    name = name.Replace(fi.Extension, "");
                }
                strBase = CreateSubDir(fi, false, name);
            }
            catch
            {
            }

            return strBase;
        }

        /// <summary>
        /// appendSubDir is added to the base name: r.txt with "_parts" gives the directory r_parts
        /// next to the file, and only when the file exists.
        /// </summary>
        public static string? FileExistCreateFileNameSubDir(FileInfo fi, string appendSubDir)
        {
            if (fi == null)
            {
                return null;
            }

            string? strBase = null;
            try
            {
                string name = fi.Name;
                if (!StrUtils.IsNullOrEmpty(fi.Extension))
                {
                    name = name.Replace(fi.Extension, "");
                }
                strBase = CreateSubDir(fi, true, name + appendSubDir);
            }
            catch
            {
            }

            return strBase;
        }

        /// <summary>
        /// Same naming as the overload above, without requiring the file to exist.
        /// </summary>
        public static string? FileNotExistCreateFileNameSubDir(FileInfo fi, string appendSubDir)
        {
            if (fi == null)
            {
                return null;
            }

            string? strBase = null;
            try
            {
                string name = fi.Name;
                if (!StrUtils.IsNullOrEmpty(fi.Extension))
                {
                    name = name.Replace(fi.Extension, "");
                }
                strBase = CreateSubDir(fi, false, name + appendSubDir);
            }
            catch
            {
            }

            return strBase;
        }

        /// <summary>
        /// 计算文件列表中文件的存在长度总和
        /// </summary>
        /// <param name="fileList">The file list.</param>
        /// <returns></returns>
        public static double CalcExistLength(List<FileInfo> fileList)
        {
            double length = 0;
            try
            {
                // Adds up the lengths of the files that are on disk and skips the missing ones.
                // Any error, including a null list or a null entry, sets the total to 0.
                foreach (FileInfo fi in fileList)
                {
                    if (fi.Exists)
                    {
                        length += fi.Length;
                    }
                }
            }
            catch
            {
                length = 0;
            }

            return length;
        }

        public static List<string> ReadLines(string? filename, Encoding encoding, bool removeNoTextLine)
        {
            List<string> lines = new List<string>();
            if (StrUtils.IsNullOrEmpty(filename))
            {
                return lines;
            }

            // A missing file or empty content gives an empty list rather than an exception.
            if (!File.Exists(filename))
            {
                return lines;
            }

            // ReadText removes a BOM only when it belongs to the given encoding, and it returns an
            // empty string on a read error, which leads to the empty list above.
            string? conText = FileHelper.ReadText(filename!, encoding);
            if (StrUtils.IsNullOrEmpty(conText))
            {
                return lines;
            }

            // StrFormater.GetLines splits the text into lines, and removeNoTextLine is passed to
            // it unchanged.
            lines = StrFormater.GetLines(conText, removeNoTextLine);
            return lines;
        }

        public static bool Create(string filename, Encoding encoding, string defString)
        {
            // An existing file counts as success and is left untouched, so defString is only ever
            // written to a new file.
            if (File.Exists(filename))
            {
                return true;
            }

            try
            {
                if (defString == null)
                {
                    WriterText(filename, null, encoding);
                }
                else
                {
                    WriterText(filename, defString, encoding);
                }

                // Success is judged by the file existing after the write; because WriterText skips
                // an empty name, an empty filename ends here as false.
                return File.Exists(filename);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 根据全路径文件名创建文件
        /// </summary>
        /// <param name="fileFullPath">文件全路径名</param>
        /// <returns></returns>
        public static bool Create(string fileFullPath)
        {
            if (File.Exists(fileFullPath))
            {
                return true;
            }

            FileStream? fs = null;
            bool bExist = false;
            try
            {
                // File.Create makes an empty file, and the finally block closes the stream so no
                // handle stays open on it.
                fs = File.Create(fileFullPath);
                if (fs != null)
                {
                    bExist = true;
                }
            }
            catch
            {
                bExist = false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
            }

            return bExist;
        }

        /// <summary>
        /// 根据目录名创建目录
        /// </summary>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        public static bool CreateDirectory(string fullPath)
        {
            if (Directory.Exists(fullPath))
            {
                return true;
            }

            // Directory.CreateDirectory also creates any missing parent directories; its
            // exceptions are raised before the try below and so reach the caller.
            var dir = Directory.CreateDirectory(fullPath);
            bool bExist = false;
            try
            {
                if (dir != null)
                {
                    bExist = true;
                }
            }
            catch
            {
                bExist = false;
            }

            return bExist;
        }

        private static bool ValidFilePath(string path, bool validDirectory, bool includeFileName, bool validFilename)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            string root, directory;
            string? fileName = null;

            try
            {
                // Any exception from these Path calls makes the path count as invalid.
                root = Path.GetPathRoot(path)!;
                directory = Path.GetDirectoryName(path)!;
                if (includeFileName)
                {
                    fileName = Path.GetFileName(path);
                }
            }
            catch
            {
                return false;
            }

            // Only the shape of the path is checked, not whether it exists. A relative path such
            // as a\b.txt has no root and is rejected, and so is a bare root such as C:\, whose
            // directory name is null.
            if (string.IsNullOrEmpty(root))
            {
                return false;
            }

            if (string.IsNullOrEmpty(directory))
            {
                return false;
            }

            if (validFilename)
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    return false;
                }

                // With validFilename, the name part must not be empty and must contain none of the
                // characters from Path.GetInvalidFileNameChars.
                if (fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 有效的目录
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool ValidDirectory(string path)
        {
            // Needs only a root and a directory part: C:\temp passes, while a bare drive root
            // fails because it has no directory part.
            return ValidFilePath(path, true, false, false);
        }

        /// <summary>
        /// 有效的文件名
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool ValidFilename(string filename)
        {
            // Adds the file-name check: C:\temp\a.txt passes, while C:\temp\ fails because its
            // file name is empty.
            return ValidFilePath(filename, true, true, true);
        }
    }
}
