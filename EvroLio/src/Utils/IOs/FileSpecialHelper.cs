/*
 * Cuts a file into byte pieces and joins pieces back together, using FileSpecialHelperBase to
 * rewrite names, write and read. Each Split reads the source in chunks of splitFileSize bytes and
 * writes each chunk to one output file: the static overload builds the output names itself, and
 * the instance overloads fill the names the caller supplies, in order. Merge reads each input
 * whole, writes the first one with appending off and every later one with appending on.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace EvroLio.Utils.IOs
{
    public class FileSpecialHelper : FileSpecialHelperBase
    {
        public FileSpecialHelper()
        {
        }

        #region 不建议使用

        /// <summary>
        /// 分割文件
        /// 1.注意，分割文件大小不宜过小，可能会产生无数文件
        /// </summary>
        /// <param name="fileIn">需要源文件，绝对路径</param>
        /// <param name="fileFullNameOut">输出文件，拼接分割序号作为分割文件标识</param>
        /// <param name="optAppendFileNameText">可选的，文件之后附加名</param>
        /// <param name="optFileExtensionText">可选的，文件后缀名替换</param>
        /// <param name="splitFileSize">分割文件大小</param>
        /// <returns>分割后的文件名列表</returns>
        public static List<string> Split(string fileIn, String? fileFullNameOut, string? optAppendFileNameText, string? optFileExtensionText, int splitFileSize)
        {
            // Writes one part per buffer read, numbered from 0; every error is swallowed and an
            // empty list is returned.
            var result = new List<string>();
            bool bOperateOK = false;

            try
            {
                /*
                 *  如果分割数 ≤ 0或者总文件大小不足以执行切分，取消分割
                 */
                if (splitFileSize <= 0)
                {
                    return result;
                }

                using FileStream? fileStream = new FileStream(fileIn, FileMode.Open, FileAccess.Read, FileShare.Read);
                if (fileStream == null)
                {
                    return result;
                }

                /*
                 *  计算出每一个分割文件大小
                 */
                int bufferSize = splitFileSize;
                // The whole chunk is held in memory, so splitFileSize bytes are allocated up
                // front.
                byte[] buffer = new byte[bufferSize];

                int readBytes = -1;
                int part = 0;
                // A Read can return fewer bytes than asked, and each read still becomes its own
                // part, so a part holds at most splitFileSize bytes; with 2500 bytes and a size of
                // 1000 the parts hold 1000, 1000 and 500.
                while ((readBytes = fileStream.Read(buffer, 0, bufferSize)) > 0)
                {
                    bOperateOK = false;
                    if (readBytes > 0)
                    {
                        do
                        {
                            // The name text is the optional suffix joined with the part number,
                            // e.g. "_p" and 2 give "_p2", and a null suffix gives just "2";
                            // FileSpecialHelperBase builds the name from it.
                            string outfile = FileSpecialHelperBase.ModifyFileFullName(fileFullNameOut!, optAppendFileNameText + part);
                            // A null extension is passed to
                            // FileSpecialHelperBase.ModifyFileExtension as an empty string.
                            outfile = FileSpecialHelperBase.ModifyFileExtension(outfile!, optFileExtensionText ?? "");

                            // Only the bytes actually read are copied, so a shorter last part does
                            // not carry old buffer contents.
                            byte[] data = new byte[readBytes];
                            Array.Copy(buffer, data, readBytes);

                            // 写入数据块
                            FileSpecialHelperBase.Write(outfile!, data);
                            result.Add(outfile!);
                        }
                        while (!(bOperateOK = true));

                        part++;
                    }
                }

                fileStream.Close();
                fileStream.Dispose();
            }
            catch
            {
                // On any error the names already collected are cleared from the result, but the
                // part files written so far stay on disk.
                bOperateOK = true;
                result.Clear();
            }
            finally
            {
                bOperateOK = true;
            }

            return result;
        }

        public bool Split(string fileIn, string[] dstFilenames, int splitFileSize)
        {
            bool bOperateOK = false;

            try
            {
                /*
                 *  如果分割数 ≤ 0或者总文件大小不足以执行切分，取消分割
                 */
                if (splitFileSize <= 0)
                {
                    return bOperateOK;
                }

                using FileStream? fileStream = new FileStream(fileIn, FileMode.Open, FileAccess.Read, FileShare.Read);
                if (fileStream == null)
                {
                    return bOperateOK;
                }

                /*
                 *  计算出每一个分割文件大小
                 */
                int bufferSize = splitFileSize;
                byte[] buffer = new byte[bufferSize];

                int readBytes = -1;
                long positionTotal = 0L;

                WriteFormat("Split dstNames len:{0}", dstFilenames.Length);
                // Each destination name gets one chunk, because the inner while reads once and
                // breaks after writing. Names past the end of the data get nothing, and data past
                // the last name is not written; e.g. 2500 bytes, a size of 1000 and three names
                // give 1000, 1000 and 500.
                for (int i = 0; i < dstFilenames.Length; i++)
                {
                    WriteFormat("Split dstNames:{0}", dstFilenames[i]);
                    while ((readBytes = fileStream.Read(buffer, 0, bufferSize)) > 0)
                    {
                        if (readBytes <= 0)
                        {
                            break;
                        }

                        positionTotal += readBytes;
                        WriteFormat("Split pos:{0}, read:{1}, total:{2}", fileStream.Position, readBytes, positionTotal);

                        byte[] data = new byte[readBytes];
                        Array.Copy(buffer, data, readBytes);

                        // 写入数据块
                        Write(dstFilenames[i], data);
                        break;
                    }
                }

                fileStream.Close();
                fileStream.Dispose();
                bOperateOK = true;
            }
            catch
            {
                bOperateOK = false;
            }

            return bOperateOK;
        }

        public bool Split(string fileIn, FileInfo[] dstFilenames, int splitFileSize)
        {
            bool bOperateOK = false;

            try
            {
                /*
                 *  如果分割数 ≤ 0或者总文件大小不足以执行切分，取消分割
                 */
                if (splitFileSize <= 0)
                {
                    return bOperateOK;
                }

                // Unlike the string[] overload, a missing source file returns false before the
                // file is opened.
                if (!File.Exists(fileIn))
                {
                    return bOperateOK;
                }

                using FileStream? fileStream = new FileStream(fileIn, FileMode.Open, FileAccess.Read, FileShare.Read);
                if (fileStream == null)
                {
                    return bOperateOK;
                }

                /*
                 *  计算出每一个分割文件大小
                 */
                int bufferSize = splitFileSize;
                byte[] buffer = new byte[bufferSize];

                int readBytes = -1;
                long positionTotal = 0L;

                WriteFormat("Split dstNames len:{0}", dstFilenames.Length);
                // The chunks are handed out in array order, one per FileInfo, and written to its
                // full path through FileSpecialHelperBase.Write.
                foreach (FileInfo fi in dstFilenames)
                {
                    WriteFormat("Split dstNames:{0}", fi.FullName);
                    while ((readBytes = fileStream.Read(buffer, 0, bufferSize)) > 0)
                    {
                        if (readBytes <= 0)
                        {
                            break;
                        }

                        positionTotal += readBytes;
                        WriteFormat("Split pos:{0}, read:{1}, total:{2}", fileStream.Position, readBytes, positionTotal);

                        byte[] data = new byte[readBytes];
                        Array.Copy(buffer, data, readBytes);

                        // 写入数据块
                        FileSpecialHelperBase.Write(fi.FullName, data);
                        break;
                    }
                }

                fileStream.Close();
                fileStream.Dispose();
                bOperateOK = true;
            }
            catch
            {
                bOperateOK = false;
            }

            return bOperateOK;
        }

        /// <summary>
        /// 合并文件
        /// </summary>
        /// <param name="fileIn">需要合并的文件，绝对路径</param>
        /// <param name="fileFullNameOut">合并后的目标文件名</param>
        /// <returns></returns>
        public bool Merge(string[]? fileIn, string? fileFullNameOut)
        {
            if (fileIn == null)
            {
                return false;
            }

            if (fileIn.Length == 0)
            {
                return false;
            }

            bool bResult = false;
            int index = 0;

            foreach (var f in fileIn)
            {
                // An empty name or a missing file stops the merge with false and leaves whatever
                // was already written in the output.
                if (StrUtils.IsNullOrEmpty(f))
                {
                    return false;
                }

                if (!FileManager.IsFileExist(f))
                {
                    return false;
                }

                try
                {
                    byte[]? data = null;
                    data = Read(f);
                    if (data != null)
                    {
                        if (data.Length > 0)
                        {
                            // The first input overwrites the output and later inputs are appended.
                            // If the first input is empty, nothing is written for it, and the next
                            // input is appended to whatever the output already held.
                            if (index == 0)
                            {
                                FileSpecialHelperBase.WriteOrAppend(fileFullNameOut, data, false);
                            }
                            else if (index > 0)
                            {
                                FileSpecialHelperBase.WriteOrAppend(fileFullNameOut, data, true);
                            }
                        }
                    }

                    index++;
                    // The result is true only when every input was handled; an exception during a
                    // read or write skips the index increment, so the result stays false while the
                    // loop goes on to the next input.
                    if (index == fileIn.Length)
                    {
                        bResult = true;
                    }
                }
                catch
                {
                }
            }

            return bResult;
        }

        #endregion 不建议使用
    }
}
