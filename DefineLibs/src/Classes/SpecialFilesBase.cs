/*
 * Shared base for the file helpers: it holds one DebugGet logger and offers static helpers to read
 * and write whole text files. ReadTextNoBom reads all bytes through ReadAllBytesNoBom, which hands
 * them to ReadAutoNoBomString. That method tries the UTF-8, UTF-32, UTF-16 little-endian and
 * UTF-16 big-endian preambles in order, strips the first match and decodes with that encoding.
 * Otherwise it decodes all bytes with the caller's encoding. Any read failure becomes an empty
 * string.
 */
using System.Text;

namespace DefineLibs.Classes {
    public class SpecialFilesBase {
        /// <summary>
        /// Created with the instance and never replaced, since the property has only a getter;
        /// SpecialFiles sets its flags in its constructor.
        /// </summary>
        public DebugGet DB { get; } = new DebugGet();

        protected SpecialFilesBase() { }

        /// <summary>
        /// 讀文字檔(並且刪除最開始的tag)
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="ascii_Or_Utf8">備呼叫方切換編碼之用</param>
        /// <returns></returns>
        protected static string ReadTextNoBom(string fileName, Encoding ascii_Or_Utf8) {
            string fileData;
            try {
                fileData = string.Empty;
                // Exceptions from the read, such as a missing file, are swallowed here and turn
                // into an empty string.
                fileData = ReadAllBytesNoBom(fileName, ascii_Or_Utf8);
            } catch {
                fileData = string.Empty;
            }
            return fileData;
        }
        /// <summary>
        /// 寫檔
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="src"></param>
        /// <param name="encoding"></param>
        protected static void WriterTextAsync(string fileName, string src, Encoding encoding) {
            // A null, empty or blank path writes nothing; an existing file is overwritten.
            if (string.IsNullOrWhiteSpace(fileName)) return;
            File.WriteAllText(fileName, src, encoding);
        }
        /// <summary>
        /// 讀取檔案
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static byte[]? ReadAllBytes(string fileName) {
            return File.ReadAllBytes(fileName);
        }
        /// <summary>
        /// 使用指定編碼, 切除Boom, 如果沒有用預設編碼(utf8)
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ascii_Or_Utf8">備呼叫方切換編碼之用</param>
        /// <returns></returns>
        private static string ReadAutoNoBomString(byte[] data, Encoding ascii_Or_Utf8) {
            // UTF-8 without BOM
            Encoding encoding = ascii_Or_Utf8;
            // Number of leading preamble bytes to skip; it stays 0 when no preamble matches.
            int prefixlen = 0;//偏差位,會去除起始為TAG的長度
            Encoding[] Utf8List = new[] {
                    Encoding.UTF8,
                    Encoding.UTF32,
                    Encoding.Unicode,
                    Encoding.BigEndianUnicode
                };
            // Order matters: the UTF-32 little-endian preamble FF FE 00 00 begins with the UTF-16
            // little-endian preamble FF FE, so UTF-32 must be tested before Unicode.
            foreach (Encoding item in Utf8List) {
                byte[] bomSignature = item.GetPreamble();
                byte[]? tag = CheckStartsWithBom(data, bomSignature);
                if (tag != null) {
                    prefixlen = tag.Length;
                    encoding = item;
                    break;
                }
            }
            // Example: a file starting EF BB BF and then the byte for 'A' matches UTF-8 with
            // prefixlen 3 and decodes only 'A'. Without a preamble, the whole array is decoded
            // with the caller's encoding.
            if (prefixlen > 0)
                //跳过标签，返回字符串
                return encoding.GetString(data, prefixlen, data.Length - prefixlen);
            else
                //返回全部
                return encoding.GetString(data);
        }
        /// <summary>
        /// 檢測源碼是否以另外碼源為起始字元
        /// </summary>
        /// <param name="src"></param>
        /// <param name="other"></param>
        /// <returns></returns>
        private static byte[]? CheckStartsWithBom(byte[] src, byte[] other) {
            if (src == null)
                return null;
            if (other == null)
                return null;
            // A source shorter than the preamble cannot start with it. An empty preamble leaves
            // the list below empty and also returns null.
            if (src.Length < other.Length)
                return null;

            // Holds one true or false for each preamble byte; the match holds only if none of them
            // is false.
            List<bool> cc = new();//compare count
            for (int i = 0; i < other.Length; i++) {
                if (src[i] != other[i])
                    cc.Add(false);
                else
                    cc.Add(true);
            }
            if (cc.Count > 0) {
                bool flag = false;
                foreach (bool item in cc)//check any false
                {
                    if (item == false) {
                        flag = true;
                        break;
                    }
                }
                //not any false
                if (flag == false)
                    return other;
            }
            return null;
        }
        /// <summary>
        /// 讀取純文字檔, 並且刪除開頭的Boom字元
        /// </summary>
        /// <param name="fileName"></param>
        private static string? ReadAllBytesNoBom(string fileName, Encoding ascii_Or_Utf8) {
            // File.ReadAllBytes throws rather than returning null, so errors reach the catch in
            // ReadTextNoBom.
            byte[]? bytes = ReadAllBytes(fileName);
            if (bytes != null) {
                return ReadAutoNoBomString(bytes, ascii_Or_Utf8);
            }
            return null;
        }
    }
}
