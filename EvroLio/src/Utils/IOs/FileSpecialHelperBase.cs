/*
 * Supplies shared file and buffer helpers for derived classes: whole-file writes and appends,
 * stream copying and reading, splitting a length into fixed-size chunks and naming the chunk
 * files, and deleting files that exist. The read, write and copy helpers catch exceptions and
 * report failure as false or null, while the Delete overloads let errors from deletion propagate.
 * The public Running field is shared state: BinaryReaderRead sets it true only during its read,
 * ReadToEnd keeps reading only while it is true, and the read failures clear it.
 */
namespace EvroLio.Utils.IOs
{
    public class FileSpecialHelperBase : DebugerWithName
    {
        public FileSpecialHelperBase()
        {

        }

        /// <summary>
        /// Volatile, so a clear from another thread is seen by a running loop. ReadToEnd needs it
        /// true when called; otherwise it performs one read, discards it and returns an empty
        /// array.
        /// </summary>
        public volatile bool Running = false;
        /// <summary>
        /// 3 MiB, used as the FileStream buffer for writes and as the block size in Copy.
        /// </summary>
        private const int m_BufferSize = 3 * 1024 * 1024;

        /// <summary>
        /// These are thin wrappers for derived classes. BlockCopy counts bytes and accepts only
        /// arrays of primitive types, whereas Array.Copy counts elements.
        /// </summary>
        protected static void BufferBlockCopy(Array src, int srcOffset, Array dst, int dstOffset, int count)
        {
            Buffer.BlockCopy(src, srcOffset, dst, dstOffset, count);
        }

        protected static void ArrayCopy(Array srcArray, Array destArray, int length)
        {
            Array.Copy(srcArray, destArray, length);
        }
        protected static void ArrayCopy(Array srcArray, Array destArray, long length)
        {
            Array.Copy(srcArray, destArray, length);
        }

        protected static void ArrayCopy(Array srcArray, int srcIndex, Array destArray, int destIndex, int length)
        {
            Array.Copy(srcArray, srcIndex, destArray, destIndex, length);
        }
        protected static void ArrayCopy(Array srcArray, int srcIndex, Array destArray,  int destIndex, long length)
        {
            // The casts to long select the Array.Copy overload that takes 64-bit indexes.
            Array.Copy(srcArray, (long)srcIndex, destArray, (long)destIndex, length);
        }

        public int CalcSplitFileCount(long fileLength, int iBufferSize)
        {
            // Rounds the quotient up: 10 bytes in chunks of 4 gives 2.5, and 2.5 % 2 = 0.5, so c
            // becomes 3.5 and the cast returns 3. 8 / 4 = 2 divides exactly and returns 2. Below
            // 1, (int)c is 0 and c % 0 is NaN, which differs from 0, so 0.5 becomes 1.5 and
            // returns 1. A zero length returns 0.
            double c = (double)fileLength / (double)iBufferSize;
            WriteLine("CalcSplitFileCount:" + c);
            if (c > 0 && (c % (int)c) != 0)
            {
                c++;
            }

            WriteLine("CalcSplitFileCount:" + c);
            return (int)c;
        }
        public List<int> CalcSplitFileSize(long fileLength, int iBufferSize, int count)
        {
            List<int> sizes = new List<int>();
            long last = fileLength;
            // Every chunk except the last gets iBufferSize, and last drops by iBufferSize for each
            // later index. The final entry is therefore fileLength - (count - 1) * iBufferSize: 10
            // bytes, size 4 and count 3 give 4, 4, 2. A count of 0 returns an empty list.
            for (int i = 0; i < count; i++)
            {
                if (i > 0)
                {
                    last -= iBufferSize;
                }
                if (i != count - 1)
                {
                    sizes.Add(iBufferSize);
                }
                else
                {
                    sizes.Add((int)last);
                }
            }
            WriteLine("CalcSplitFileSize lastSize:" + last);
            for (int i = 0; i < sizes.Count; i++)
            {
                WriteLine("CalcSplitFileSize " + i + ":" + sizes[i]);
            }
            return sizes;
        }

        #region IO-Read-Write

        private static bool WriteOrAppendPri(string fileOut, byte[] bs, bool bAppend)
        {
            var bRet = false;
            try
            {
                // Create truncates an existing file or makes a new one, and Append opens or
                // creates the file and writes at its end. Either way, the initial Open is always
                // replaced.
                FileMode fileMode = FileMode.Open;
                if (!bAppend)
                {
                    fileMode = FileMode.Create;
                }
                else
                {
                    fileMode = FileMode.Append;
                }
                // FileShare.Read lets other readers open the file during the write. A missing
                // directory or a locked file throws, and the method then returns false.
                using (var outputStream = new FileStream(fileOut, fileMode, FileAccess.Write, FileShare.Read, m_BufferSize))
                {
                    if (outputStream == null)
                    {
                        return bRet;
                    }

                    using (var outBinaryWriter = new BinaryWriter(outputStream))
                    {
                        outBinaryWriter.Write(bs, 0, bs.Length);
                        outBinaryWriter.Flush();
                        outBinaryWriter.Close();
                        outBinaryWriter.Dispose();
                        // Set only after the whole array has been written and flushed.
                        bRet = true;
                    }
                    outputStream.Close();
                    outputStream.Dispose();
                }
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        public static bool Write(string fileOut, byte[] bs)
        {
            return WriteOrAppendPri(fileOut, bs, false);
        }
        public static bool Append(string fileOut, byte[] bs)
        {
            return WriteOrAppendPri(fileOut, bs, true);
        }

        public static bool Copy(Stream input, Stream output)
        {
            bool bRet = false;
            try
            {
                byte[] buffer = new byte[m_BufferSize]; // Fairly arbitrary size
                int bytesRead;

                // Reads until Read returns 0 and writes exactly the bytes read each time. Neither
                // stream is rewound or disposed, and an exception partway through returns false
                // with output partly written.
                while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, bytesRead);
                }
                bRet = true;
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

        public byte[] ReadToEnd(Stream stream)
        {
            byte[] readBuffer = null;

            // A null stream returns null before any state is touched.
            if (stream == null)
                return null;

            var originalPosition = 0L;

            // A seekable stream is read from position 0, and its original position is restored in
            // finally on every exit.
            if (stream.CanSeek)
            {
                originalPosition = stream.Position;
                stream.Position = 0;
            }

            try
            {
                var buffer = new byte[4096];

                int totalBytesRead = 0;
                int bytesRead;

                // Each read fills the buffer from totalBytesRead onward. A chunk read on the pass
                // where Running is false is not counted.
                while ((bytesRead = stream.Read(buffer, totalBytesRead, buffer.Length - totalBytesRead)) > 0 && Running)
                {
                    totalBytesRead += bytesRead;

                    // When the buffer is full, one extra byte is probed. If one exists, the buffer
                    // doubles (4096 to 8192), the byte is stored at index totalBytesRead and the
                    // count grows by one. If the probe hits end of stream, the next Read asks for
                    // zero bytes, returns 0 and ends the loop.
                    if (totalBytesRead == buffer.Length)
                    {
                        var nextByte = stream.ReadByte();
                        if (nextByte != -1)
                        {
                            var temp = new byte[buffer.Length * 2];
                            Buffer.BlockCopy(buffer, 0, temp, 0, buffer.Length);
                            Buffer.SetByte(temp, totalBytesRead, (byte)nextByte);
                            buffer = temp;
                            totalBytesRead++;
                        }
                    }
                }

                readBuffer = buffer;
                // Trims to the exact count; a stream of exactly 4096 bytes returns the buffer
                // itself without a copy.
                if (buffer.Length != totalBytesRead)
                {
                    readBuffer = new byte[totalBytesRead];
                    Buffer.BlockCopy(buffer, 0, readBuffer, 0, totalBytesRead);
                }

                return readBuffer;
            }
            catch
            {
                // readBuffer is still null when the loop throws, so a failure returns null.
                Running = false;
            }
            finally
            {
                if (stream.CanSeek) stream.Position = originalPosition;
            }
            return readBuffer;
        }

        public byte[] Read(string file)
        {
            // Returns the whole file's bytes, or null on any failure.
            return BinaryReaderRead(file);
        }

        /// <summary>
        /// Inserts appendNameText between the base name and the extension. For example,
        /// "C:\a\b.txt" with "_1" becomes "C:\a\b_1.txt". The result is joined with the platform's
        /// separator. Empty text returns the full path unchanged.
        /// </summary>
        public static string ModifyFileFullName(string fileFullName, string appendNameText)
        {
            var fileOut = new FileInfo(fileFullName);
            // FileInfo resolves a relative path against the current directory, so even the
            // unchanged result is absolute. A null or empty path throws here.
            if (StrUtils.IsNullOrEmpty(appendNameText)) return fileOut.FullName;

            string fileName = fileOut.Name;
            if (!StrUtils.IsNullOrEmpty(fileOut.Extension))
            {
                // Replace strips every occurrence of the extension text, not only the trailing
                // one: for "a.txt.txt", the base becomes "a".
                fileName = fileName.Replace(fileOut.Extension, "");
            }
            fileName = fileName + appendNameText;
            return Path.Combine(fileOut.DirectoryName, fileName + fileOut.Extension);
        }
        public static string ModifyFileExtension(string fileFullName, string extensionText)
        {
            var fileOut = new FileInfo(fileFullName);
            if (StrUtils.IsNullOrEmpty(extensionText)) return fileOut.FullName;

            string fileName = fileOut.Name;
            if (!StrUtils.IsNullOrEmpty(fileOut.Extension))
            {
                fileName = fileName.Replace(fileOut.Extension, "");
            }
            // extensionText is given without the dot: "C:\a\b.txt" with "bin" gives "C:\a\b.bin",
            // and a name without an extension simply gains one.
            fileName = fileName + "." + extensionText;
            return Path.Combine(fileOut.DirectoryName, fileName);
        }
        /// <summary>
        /// Because the error flag is true, calls fail to compile. fileIn is ignored, and the body
        /// matches the static overload.
        /// </summary>
        [Obsolete("Maui 使用沒有 fileIn 參數的 GetSplitFilename", true)]
        public string GetSplitFilename(string fileIn, string fileFullNameOut, string optAppendFileNameText, string? optFileExtensionText, int index)
        {
            string? result = null;
            try
            {
                result = ModifyFileExtension(ModifyFileFullName(fileFullNameOut, optAppendFileNameText + index), optFileExtensionText ?? "");
            }
            catch
            {

            }
            return result;
        }


        /// <summary>
        /// Builds the name of chunk number index. "out.dat" with "_part", "bin" and 2 gives
        /// "out_part2.bin" in the same directory. A null extension keeps the original one, and any
        /// exception yields null.
        /// </summary>
        public static string? GetSplitFilename(string fileFullNameOut, string optAppendFileNameText, string? optFileExtensionText, int index)
        {
            string? result = null;
            try
            {
                result = ModifyFileExtension(ModifyFileFullName(fileFullNameOut, optAppendFileNameText + index), optFileExtensionText ?? "");
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// Produces count names with indexes 0 to count - 1 inserted before the original extension:
        /// "log.txt", "_" and 2 give "log_0.txt" and "log_1.txt". A count of zero or less returns
        /// an empty list.
        /// </summary>
        public static List<string> MakeFileFullNames(string fileFullNameOut, string appendFileNameText, int count)
        {
            List<string> ts = new List<string>();
            if (count <= 0)
            {
                return ts;
            }
            for (int i = 0; i < count; i++)
            {
                string fileName = ModifyFileFullName(fileFullNameOut, appendFileNameText + i);
                ts.Add(fileName);
            }

            return ts;
        }

        #endregion IO-Read-Write

        private byte[] BinaryReaderRead(string file)
        {
            byte[] readBuffer = null;
            try
            {
                // FileShare.ReadWrite lets other processes keep reading and writing the file
                // during the read.
                using (FileStream reader = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (reader == null)
                    {
                        return readBuffer;
                    }

                    using (BinaryReader binaryReader = new BinaryReader(reader))
                    {
                        // The loop body runs once, so the whole file is read by a single ReadBytes
                        // call sized by its length. Running is true only for that call, and
                        // finally leaves it false on every exit path.
                        Running = true;
                        while (Running)
                        {
                            readBuffer = binaryReader.ReadBytes((int)reader.Length);
                            Running = false;
                        }
                        Running = false;
                        binaryReader.Close();
                        binaryReader.Dispose();
                    }
                    reader.Close();
                    reader.Dispose();
                }
            }
            catch
            {
                Running = false;
            }
            finally
            {
                Running = false;
            }
            return readBuffer;
        }

        /// <summary>
        /// Reads in 16 MiB chunks and returns null for an empty file, for running false, or on any
        /// error.
        /// </summary>
        public static byte[] FileStreamRead(string file1, bool running)
        {
            byte[] result = null;
            try
            {
                using (FileStream reader = new FileStream(file1, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (reader == null)
                    {
                        return result;
                    }

                    if (reader == null)
                        return result;

                    if (reader.Length == 0)
                        return result;

                    var buffer = new byte[16 * 1024 * 1024];
                    int n = 0;

                    var bytesRead = 0;
                    // running is a by-value argument and cannot change during the loop. The
                    // non-short-circuit & still performs one Read when it is false, after which
                    // the loop ends with result null.
                    while ((bytesRead = reader.Read(buffer, 0, 16 * 1024 * 1024)) > 0 & running)
                    {
                        byte[] newByte = new byte[bytesRead];

                        if (n == 0)
                        {
                            Buffer.BlockCopy(buffer, 0, newByte, 0, bytesRead);
                            result = newByte;
                        }
                        else if (n > 0)
                        {
                            Buffer.BlockCopy(buffer, 0, newByte, 0, bytesRead);
                            // Each later chunk is passed together with the accumulated result to
                            // ValueHelper.Combine.
                            result = ValueHelper.Combine<byte>(result, newByte);
                        }
                        n++;
                    }
                    reader.Close();
                    reader.Dispose();
                }
            }
            catch
            {

            }
            return result;
        }

        #region Delete

        public static void Delete(string filenames)
        {
            // Null or empty names are ignored, and the file is deleted only when
            // FileManager.IsFileExist reports it. Errors from File.Delete propagate.
            if (StrUtils.IsNullOrEmpty(filenames))
            {
                return;
            }

            bool b = FileManager.IsFileExist(filenames);
            if (b)
            {
                File.Delete(filenames);
            }

        }
        public static void Delete(FileInfo file)
        {
            if (file == null)
            {
                return;
            }
            if (file.Exists)
            {
                file.Delete();
            }
        }
        public static void Delete(string[] filenames)
        {
            if (CollectionHelper.IsNullOrEmpty<string>(filenames))
            {
                return;
            }
            // Names are handled in order, and an exception from one deletion stops the remaining
            // ones.
            foreach (var item in filenames)
            {
                bool bHave = FileManager.IsFileExist(item);
                if (bHave)
                {
                    File.Delete(item);
                }
            }
        }
        public static void Delete(FileInfo[] files)
        {
            if (CollectionHelper.IsNullOrEmpty<FileInfo>(files))
            {
                return;
            }
            foreach (var item in files)
            {
                // FileInfo.Exists can be a value cached when the info was first queried.
                if (item.Exists)
                {
                    item.Delete();
                }
            }
        }
        public static void Delete(List<FileInfo> files)
        {
            if (CollectionHelper.IsNullOrEmpty<FileInfo>(files))
            {
                return;
            }
            // Converts the list to an array so the FileInfo[] overload does the deleting.
            Delete(files.ToArray());
        }
        #endregion

        public static void WriteOrAppend(string fileOut, byte[] bs,bool bAppend)
        {
            // Chooses Write or Append by the flag; their success result is not returned to the
            // caller.
            if (!bAppend)
            {
                Write(fileOut, bs);
            }
            else
            {
                Append(fileOut, bs);
            }
        }
    }
}
