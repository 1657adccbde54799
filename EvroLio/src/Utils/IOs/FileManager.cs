/*
 * Static and instance helpers over System.IO for checking, listing, measuring, searching and
 * copying directories and files. Most listing helpers swallow errors and return whatever they had
 * gathered, while SearchFiles, CountDirectories and IsDirectoryEmpty let exceptions reach the
 * caller. The recursive walkers DirectoryList, CountDirectorySize, CountDirectories and
 * SearchFiles are instance methods that call themselves once per subdirectory, either adding to a
 * list the caller owns or adding up a number. FileManagerBase supplies the base type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvroLio.Utils.IOs
{
    public class FileManager : FileManagerBase
    {
        public FileManager()
        {
        }

        /// <summary>
        /// 文件是否存在？
        /// </summary>
        /// <param name="filePathName"></param>
        /// <returns></returns>
        public static bool IsFileExist(string filePathName)
        {
            return File.Exists(filePathName);
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="filePathName"></param>
        public static void DeteleFile(string filePathName)
        {
            // A missing file is a no-op; other delete errors reach the caller.
            if (IsFileExist(filePathName))
            {
                File.Delete(filePathName);
            }
        }

        /// <summary>
        /// 检测一个目录是否存在
        ///判断path表示的目录是否存在。
        /// </summary>
        /// <param name="path"></param>
        public static bool IsDirectoryExist(string path)
        {
            // StrUtils.IsDirectory must accept the path string first, and only then is the disk
            // checked.
            if (!StrUtils.IsDirectory(path))
            {
                return false;
            }

            return Directory.Exists(path);
        }

        /// <summary>
        /// 判断某類文件是否非內部系統資料
        /// </summary>
        /// <param name="fab"></param>
        /// <returns></returns>
        public static bool IsSystemAttributes(FileAttributes fab)
        {
            // Returns true when the System attribute is not set, so a system file gives false.
            if ((fab & FileAttributes.System) != FileAttributes.System)
            {
                return true;
            }

            return false;
        }

        public static List<FileInfo> FileList(string dirPath)
        {
            List<FileInfo> files = new List<FileInfo>();
            try
            {
                if (FileManager.IsDirectoryExist(dirPath))
                {
                    // 指定的目录列出目录下的所有文件 
                    DirectoryInfo dir = new DirectoryInfo(dirPath);
                    // GetFiles lists only the top level; files inside subdirectories are not
                    // included.
                    foreach (var fi in dir.GetFiles())
                    {
                        files.Add(fi);
                    }
                }

                return files;
            }
            catch
            {
            }

            return files;
        }

        public static List<string>? FileNameList(string dirPath)
        {
            List<string> files = new List<string>();
            try
            {
                if (FileManager.IsDirectoryExist(dirPath))
                {
                    List<FileInfo>? list = FileList(dirPath);
                    // An existing directory with no files gives null, while a missing directory
                    // gives an empty list, so callers have to handle both.
                    if (list == null)
                    {
                        return null;
                    }

                    if (list.Count <= 0)
                    {
                        return null;
                    }

                    // 指定的目录列出目录下的所有文件 
                    foreach (var fi in list)
                    {
                        files.Add(fi.Name);
                    }
                }

                return files;
            }
            catch
            {
            }

            return files;
        }

        /// <summary>
        /// 获取指定目录的FileSystemInfo对象集合
        /// 指定的目录列出目录下的所有子目录及文件 
        /// </summary>
        /// <param name="dirPath"></param>
        /// <returns></returns>
        public static List<FileSystemInfo> DirFileList(string dirPath)
        {
            List<FileSystemInfo> infos = new List<FileSystemInfo>();

            try
            {
                // 如果目录存在列出目录下的文件
                if (FileManager.IsDirectoryExist(dirPath))
                {
                    DirectoryInfo dir = new DirectoryInfo(dirPath);
                    // The directory itself is the first entry, followed by its top-level files;
                    // subdirectories are not listed.
                    infos.Add(dir);

                    // 循环列出目录或文件
                    FileInfo[] fileinfo = dir.GetFiles();
                    foreach (var f in fileinfo)
                    {
                        infos.Add(f);
                    }
                }

                // 返回目录信息
                return infos;
            }
            catch
            {
            }

            return infos;
        }

        /// <summary>
        /// Adds all children of a directory to result before walking into them, then recurses into
        /// each child in turn. An error at any level is swallowed, so a branch that cannot be read
        /// is simply left out.
        /// </summary>
        public void DirectoryList(string dirPath, List<DirectoryInfo> result, bool bRecursive)
        {
            try
            {
                // 指定的目录列出目录下的所有目录
                DirectoryInfo dir = new DirectoryInfo(dirPath);
                DirectoryInfo[] dpPathArray = dir.GetDirectories();
                result.AddRange(dpPathArray);
                if (bRecursive)
                {
                    foreach (DirectoryInfo dp1 in dpPathArray)
                    {
                        DirectoryList(dp1, result, bRecursive);
                    }
                }
            }
            catch
            {
            }
        }

        public void DirectoryList(DirectoryInfo root, List<DirectoryInfo> result, bool bRecursive)
        {
            try
            {
                // 指定的目录列出目录下的所有目录
                DirectoryInfo[] dpPathArray = root.GetDirectories();
                result.AddRange(dpPathArray);
                if (bRecursive)
                {
                    foreach (DirectoryInfo dp1 in dpPathArray)
                    {
                        DirectoryList(dp1, result, bRecursive);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 获取当前程序工作目录
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentDirectory()
        {
            return Directory.GetCurrentDirectory();
        }

        /// <summary>
        /// 设置当前程序工作目录
        /// </summary>
        /// <returns></returns>
        public static bool SetCurrentDirectory(string path)
        {
            string val = path.Trim();
            if (StrUtils.IsDirectory(val))
            {
                if (IsDirectoryExist(val))
                {
                    Directory.SetCurrentDirectory(val);
                    // Returns true only when GetCurrentDirectory gives exactly the trimmed input
                    // string, so a relative input that resolves to a longer path reports false
                    // even though the directory was changed.
                    if (GetCurrentDirectory() == val)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static string[]? GetDirectoryFiles(string path)
        {
            try
            {
                // Gives the top-level file paths only; any error, including a missing directory,
                // gives null.
                return Directory.GetFiles(path);
            }
            catch
            {
                return null;
            }
        }

        public long CountDirectorySize(DirectoryInfo directory, bool includeSubdirectories)
        {
            long size = 0;
            try
            {
                // Adds up the file lengths at this level and recurses when asked. A failing
                // subdirectory catches its own error and adds 0, while an error at this level
                // returns whatever had been added so far.
                FileInfo[] fileInfos = directory.GetFiles();
                foreach (FileInfo fi in fileInfos)
                {
                    size += fi.Length;
                }

                if (includeSubdirectories)
                {
                    DirectoryInfo[] dis = directory.GetDirectories();
                    foreach (DirectoryInfo di in dis)
                    {
                        size += CountDirectorySize(di, true);
                    }
                }
            }
            catch
            {
            }

            return size;
        }

        public int CountDirectories(DirectoryInfo dir)
        {
            // Counts the subdirectories at every depth; exceptions such as denied access reach the
            // caller.
            DirectoryInfo[] subDirs = dir.GetDirectories();
            int num = subDirs.Length;
            foreach (DirectoryInfo d in subDirs)
            {
                num += CountDirectories(d);
            }

            return num;
        }

        // 搜索文件
        public void SearchFiles(DirectoryInfo dir, string target, List<FileInfo> outList)
        {
            FileInfo[] subFile = dir.GetFiles();
            foreach (FileInfo fiSub in subFile)
            {
                // A case-sensitive, culture-sensitive substring match on the name; matching files
                // are added before the walk goes into subdirectories.
                if (fiSub.Name.IndexOf(target) > -1)
                {
                    outList.Add(fiSub);
                }
            }

            DirectoryInfo[] subDirs = dir.GetDirectories();
            foreach (DirectoryInfo d in subDirs)
            {
                SearchFiles(d, target, outList);
            }
        }

        ////to find empty directory  
        public static bool IsDirectoryEmpty(string path)
        {
            return IsDirectoryEmpty(new DirectoryInfo(path));
        }

        public static bool IsDirectoryEmpty(DirectoryInfo directory)
        {
            // Empty means no files and no subdirectories directly inside the directory.
            FileInfo[] subFiles = directory.GetFiles();

            DirectoryInfo[] subDirectorys = directory.GetDirectories();
            return subFiles.Length == 0 && subDirectorys.Length == 0;
        }

        #region 文件夹的复制

        /// <summary>
        /// 将srcDir文件夹及文件夹中的文件复制到destDir
        /// </summary>
        /// <param name="srcDir"></param>
        /// <param name="destDir"></param>
        public static void CopyDirectory(string srcDir, string destDir)
        {
            try
            {
                System.IO.Directory.CreateDirectory(destDir);
                // The whole directory tree is created first so every File.Copy target directory
                // exists. Paths are mapped by text replacement, e.g. C:\s\a\b.txt with srcDir C:\s
                // and destDir D:\d becomes D:\d\a\b.txt.
                foreach (string dirPath in System.IO.Directory.GetDirectories(srcDir, "*", System.IO.SearchOption.AllDirectories))
                {
                    System.IO.Directory.CreateDirectory(dirPath.Replace(srcDir, destDir));
                }

                foreach (string newPath in System.IO.Directory.GetFiles(srcDir, "*.*", System.IO.SearchOption.AllDirectories))
                {
                    // Existing destination files are overwritten; any error stops the copy without
                    // a report and leaves a partial tree.
                    System.IO.File.Copy(newPath, newPath.Replace(srcDir, destDir), true);
                }
            }
            catch
            {
            }
        }

        #endregion 文件夹的复制
    }
}
