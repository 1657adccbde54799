/*
 * Reads, writes and manages files and directories on the device's shared external storage. A
 * folder is named either by an AndroidFolderFlags value or by a plain folder name. Every operation
 * first resolves a path: ExternalStorageDirectory supplies the storage root, CombineExternalFolder
 * joins it with the standard directory that ToFolder picks for a flag or with the given name, and
 * CombineDirectory adds one more segment. An empty string anywhere in this chain means the path
 * could not be resolved, and the callers then return null, false, empty or nothing without
 * touching the disk. The flag-based and name-based overloads follow the same steps.
 */
using System;
using System.Threading.Tasks;

using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using DefineLibs.Defines;
using DefineLibs.EnumDefines;
using DefineLibs.IFaceDefines;

using Java.IO;
using EvroLio.Utils.IOs;


namespace BusStop.Platforms.Android.Utils.XLibs
    {
    public class AndroidExternalStorageFiles : IAndroidExternalStorageFiles
        {
        /// <summary>
        /// The getter asks Android again on every access, so each call sees the current storage
        /// state. A null root becomes an empty string, and every path built from it is then empty
        /// too.
        /// </summary>
        public string ExternalStorageDirectory
            {
            get
                {
                Java.IO.File externalDir = global::Android.OS.Environment.ExternalStorageDirectory;

                if(externalDir != null)
                    {
                    return externalDir.AbsolutePath;
                    }
                else
                    {
                    return string.Empty;
                    }
                }
            }


        /// <summary>
        /// Maps a flag to a standard Android directory name. A flag with no case here leaves the
        /// empty string, which CombineExternalFolder treats as an unresolved folder.
        /// </summary>
        public string ToFolder(AndroidFolderFlags folder)
            {
            string dirName = string.Empty;

            switch(folder)
                {
                case AndroidFolderFlags.Ringtones:
                    dirName = global::Android.OS.Environment.DirectoryRingtones;
                    break;

                case AndroidFolderFlags.Podcasts:
                    dirName = global::Android.OS.Environment.DirectoryPodcasts;
                    break;


                case AndroidFolderFlags.Picture:
                    dirName = global::Android.OS.Environment.DirectoryPictures;
                    break;

                case AndroidFolderFlags.Notifications:
                    dirName = global::Android.OS.Environment.DirectoryNotifications;
                    break;

                case AndroidFolderFlags.Music:
                    dirName = global::Android.OS.Environment.DirectoryMusic;
                    break;

                case AndroidFolderFlags.Alarms:
                    dirName = global::Android.OS.Environment.DirectoryAlarms;
                    break;

                case AndroidFolderFlags.Downloads:
                    dirName = global::Android.OS.Environment.DirectoryDownloads;
                    break;

                case AndroidFolderFlags.DirectoryDocuments:
                    dirName = global::Android.OS.Environment.DirectoryDocuments;
                    break;


                case AndroidFolderFlags.DirectoryDcim:
                    dirName = global::Android.OS.Environment.DirectoryDcim;
                    break;

                case AndroidFolderFlags.DirectoryMovies:
                    dirName = global::Android.OS.Environment.DirectoryMovies;
                    break;


                case AndroidFolderFlags.BusStopMyDocuments:     // 自訂的 My Documents 
                    // GetSpecialFolder returns a full path rather than a folder name. When that
                    // path is rooted, Path.Combine in CombineExternalFolder drops the storage root
                    // and returns it unchanged, so this flag does not resolve under external
                    // storage.
                    dirName = GetSpecialFolder(AndroidFolderFlags.BusStopMyDocuments);
                    break;
                }

            return dirName;
            }

        /// <summary>
        /// 合併外部Folder
        /// </summary>
        /// <param name="folder">目標Folder</param>
        /// <returns></returns>
        public string CombineExternalFolder(AndroidFolderFlags folder)
            {
            // Example: with root R and the Music flag the result is R joined with the Music
            // directory name. An empty root, or a flag that ToFolder leaves empty, gives an empty
            // string.
            if(!string.IsNullOrWhiteSpace(ExternalStorageDirectory))
                {
                var subDir = ToFolder(folder);

                if(!string.IsNullOrWhiteSpace(subDir))
                    {
                    return System.IO.Path.Combine(ExternalStorageDirectory, subDir);
                    }
                }

            return string.Empty;
            }

        /// <summary>
        /// With a blank name the result is the storage root itself, because combining with an empty
        /// second part leaves the first part unchanged. Only an unavailable root gives an empty
        /// string. Example: root R and "Logs" give R/Logs.
        /// </summary>
        public string CombineExternalFolder(string dirName)
            {
            if(!string.IsNullOrWhiteSpace(ExternalStorageDirectory))
                {
                if(!string.IsNullOrWhiteSpace(dirName))
                    {
                    return System.IO.Path.Combine(ExternalStorageDirectory, dirName);
                    }
                else
                    {
                    return System.IO.Path.Combine(ExternalStorageDirectory, string.Empty);
                    }
                }

            return string.Empty;
            }

        /// <summary>
        /// 確認Folder是否存在
        /// </summary>
        /// <param name="folder">Folder</param>
        /// <returns></returns>
        public bool IsDirectoryExist(AndroidFolderFlags folder)
            {
            string dirPath = CombineExternalFolder(folder);

            // An unresolved folder reports false without checking the file system.
            if(string.IsNullOrWhiteSpace(dirPath))
                {
                return false;
                }
            else
                {
                return System.IO.Directory.Exists(dirPath);
                }
            }


        /// <summary>
        /// Returns the MyDocuments path from System.Environment, which can be an empty string when
        /// the platform has no such folder.
        /// </summary>
        static private string GetSpecialFolder(AndroidFolderFlags folder)
            {
            string dirName = string.Empty;

            if(folder == AndroidFolderFlags.BusStopMyDocuments)
                {
                dirName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                }
            else
                {
                dirName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
                }

            return dirName;
            }


        /// <summary>
        /// 確認檔案是否存在
        /// </summary>
        /// <param name="folder">Folder</param>
        /// <param name="filename">檔案名稱</param>
        /// <returns></returns>
        async public Task<bool> IsFileExist(AndroidFolderFlags folder, string filename)
            {
            bool result = false;

            // The check runs on a thread-pool thread and writes its answer into the captured
            // result, which is read only after the await completes. A blank file name or an
            // unresolved folder leaves it false.
            await Task.Run(() =>
            {
                string dirPath = CombineExternalFolder(folder);

                if(!string.IsNullOrWhiteSpace(dirPath) && !string.IsNullOrWhiteSpace(filename))
                    {
                    string target = System.IO.Path.Combine(dirPath, filename);
                    result = System.IO.File.Exists(target);
                    }
            });

            return result;
            }

        /// <summary>
        /// 讀取檔案
        /// </summary>
        /// <param name="folder">Folder</param>
        /// <param name="filename"></param>
        /// <returns></returns>
        async public Task<string> ReadFile(AndroidFolderFlags folder, string filename)
            {
            // Every failure returns null, including exceptions thrown while opening or reading, so
            // a missing file and an unreadable one look the same to the caller. A file that is
            // found always gives a non-null string.
            try
                {
                if(string.IsNullOrWhiteSpace(filename))
                    {
                    return null;
                    }

                var dir = CombineExternalFolder(folder);

                if(string.IsNullOrWhiteSpace(dir))
                    {
                    return null;
                    }

                var targetFilePath = System.IO.Path.Combine(dir, filename);
                if(targetFilePath == null || !System.IO.File.Exists(targetFilePath))
                    {
                    return null;
                    }

                string fileData = null;
                // The true argument lets the reader choose the encoding from a byte order mark,
                // with UTF-8 otherwise. ReadLineAsync splits on both \r\n and \n, so a file with
                // CRLF endings comes back joined with \n only.
                using(var reader = new System.IO.StreamReader(targetFilePath, true))
                    {
                    // Lines are joined with newlines and the final line break is dropped.
                    // For example, a file holding "a\nb\n" gives "a\nb". An existing empty file gives
                    // an empty string.
                    while(await reader.ReadLineAsync() is string line)
                        {
                        fileData = fileData == null ? line : fileData + "\n" + line;
                        }
                    }

                return fileData ?? string.Empty;
                }
            catch
                {
                return null;
                }
            }

        /// <summary>
        /// 存取檔案
        /// </summary>
        /// <param name="folder">Folder</param>
        /// <param name="filename">檔名</param>
        /// <param name="data">資料</param>
        /// <returns></returns>
        async public Task SaveFile(AndroidFolderFlags folder, string filename, string data)
            {
            // Nothing here is caught, unlike in ReadFile. A missing target directory, a null file
            // name or a write error throws to the caller. An unresolved folder returns without
            // writing.
            var dir = CombineExternalFolder(folder);

            if(string.IsNullOrWhiteSpace(dir))
                {
                return;
                }

            var targetFilePath = System.IO.Path.Combine(dir, filename);

            // CreateText creates the file or replaces an existing one, and writes UTF-8 without a
            // byte order mark. Example: null data leaves a file holding just a line break, which
            // ReadFile returns as an empty string.
            using(var writer = System.IO.File.CreateText(targetFilePath))
                {
                // WriteLineAsync appends a newline, which ReadFile drops again; line breaks inside
                // the data come back as newlines.
                await writer.WriteLineAsync(data);
                }
            }

        /// <summary>
        /// 刪檔
        /// </summary>
        /// <param name="folder">Folder</param>
        /// <param name="filename">檔名</param>
        public void DeleteFile(AndroidFolderFlags folder, string filename)
            {
            // A blank name, an unresolved folder or an absent file ends silently. Only File.Delete
            // itself can throw, for example when access is denied.
            if(string.IsNullOrWhiteSpace(filename))
                {
                return;
                }

            var dir = CombineExternalFolder(folder);

            if(string.IsNullOrWhiteSpace(dir))
                {
                return;
                }

            var targetFilePath = System.IO.Path.Combine(dir, filename);

            if(targetFilePath == null || !System.IO.File.Exists(targetFilePath))
                {
                return;
                }

            System.IO.File.Delete(targetFilePath);
            }


        /// <summary>
        /// 讀取文字檔
        /// </summary>
        /// <param name="folder">Folder</param>
        /// <param name="filename">檔名</param>
        /// <returns></returns>
        async public Task<string> ReadTextFile(AndroidFolderFlags folder, string filename)
            {
            // Returns null only from the three checks below. Once the file is known to exist the
            // result is never null, and exceptions from the read are not caught here.
            string fileData = null;

            if(string.IsNullOrWhiteSpace(filename))
                {
                return null;
                }

            var dir = CombineExternalFolder(folder);

            if(string.IsNullOrWhiteSpace(dir))
                {
                return null;
                }

            var filePath = System.IO.Path.Combine(dir, filename);

            if(filePath == null || !System.IO.File.Exists(filePath))
                {
                return null;
                }

            await Task.Run(() =>
            {
                // Concatenating string.Empty turns a null from ReadTextNoBom into an empty string,
                // so the caller gets a non-null value once the file was found.
                fileData = string.Empty + EvroLio.Utils.IOs.FileHelper.ReadTextNoBom(filePath, System.Text.Encoding.UTF8);
            });

            return fileData;
            }

        /// <summary>
        /// 存取檔案
        /// </summary>
        /// <param name="folder">Folder</param>
        /// <param name="filename">檔名</param>
        /// <param name="data">內容</param>
        /// <returns></returns>
        async public Task SaveTextFile(AndroidFolderFlags folder, string filename, string data)
            {
            // Folder resolution and the call to FileHelper.WriterTextAsync both run on a
            // thread-pool thread. An unresolved folder returns from the lambda without writing.
            // The file name is not checked, so a null name makes Path.Combine throw inside the
            // task, and the exception surfaces at the await.
            await Task.Run(() =>
            {
                var dir = CombineExternalFolder(folder);

                if(string.IsNullOrWhiteSpace(dir))
                    {
                    return;
                    }

                var targetFilePath = System.IO.Path.Combine(dir, filename);

                FileHelper.WriterTextAsync(targetFilePath, data, System.Text.Encoding.UTF8);
            });
            }




        /// <summary>
        /// Adds one segment under a resolved folder. An unresolved folder gives an empty string, an
        /// empty name returns the folder itself, and a null name makes Path.Combine throw
        /// ArgumentNullException.
        /// </summary>
        public string CombineDirectory(AndroidFolderFlags folder, string directoryName)
            {
            var dirName = CombineExternalFolder(folder);

            if(string.IsNullOrWhiteSpace(dirName))
                {
                return string.Empty;
                }

            return System.IO.Path.Combine(dirName, directoryName);
            }

        public bool IsDirectoryExist(AndroidFolderFlags folder, string directoryName)
            {
            var dirCombine = CombineDirectory(folder, directoryName);

            // Directory.Exists returns false for an empty path, so an unresolved folder reports
            // false here.
            return System.IO.Directory.Exists(dirCombine);
            }

        /// <summary>
        /// Also creates any missing parent directories, and returns the path whether or not it was
        /// just created. An unresolved folder gives an empty path, which Directory.CreateDirectory
        /// rejects with an ArgumentException.
        /// </summary>
        public string CreateDirectory(AndroidFolderFlags folder, string directoryName)
            {
            var dirCombine = CombineDirectory(folder, directoryName);

            if(!System.IO.Directory.Exists(dirCombine))
                {
                System.IO.Directory.CreateDirectory(dirCombine);
                }

            return dirCombine;
            }

        /// <summary>
        /// 刪除目錄
        /// </summary>
        /// <param name="folder">External Folder</param>
        /// <param name="directoryName">目錄名</param>
        public void RemoveDirectory(AndroidFolderFlags folder, string directoryName)
            {
            string fullDirName = null;

            // A blank name targets the resolved folder itself rather than a child of it.
            if(string.IsNullOrWhiteSpace(directoryName))
                {
                fullDirName = CombineExternalFolder(folder);
                }
            else
                {
                fullDirName = CombineDirectory(folder, directoryName);
                }

            if(string.IsNullOrWhiteSpace(fullDirName))
                {
                return;
                }

            // GetDirectories throws DirectoryNotFoundException when the target does not exist, so
            // removing a directory that is not there throws instead of doing nothing.
            var dir = new System.IO.DirectoryInfo(fullDirName);

            // Deletes every subfolder with all its contents. A named directory is then removed
            // with its files; a blank name leaves the folder root and its files in place.
            foreach(var di in dir.GetDirectories())
                {
                di.Delete(true);
                }

            if(!string.IsNullOrWhiteSpace(directoryName))
                {
                dir.Delete(true);
                }
            }

        /// <summary>
        /// Both paths are built under the same folder. Example: old "A" and new "B" move F/A to F/B
        /// and return F/B. If F/A is missing, nothing moves and F/B is still returned.
        /// Directory.Move throws when the destination already exists.
        /// </summary>
        public string RenameDirectory(AndroidFolderFlags folder, string oldDirectoryName, string newDirectoryName)
            {
            string fullOldDirName = CombineDirectory(folder, oldDirectoryName);
            string fullNewDirName = CombineDirectory(folder, newDirectoryName);

            if(System.IO.Directory.Exists(fullOldDirName))
                {
                System.IO.Directory.Move(fullOldDirName, fullNewDirName);
                }

            return fullNewDirName;
            }


        /// <summary>
        /// 確認檔案是否存在
        /// </summary>
        /// <param name="folder">Folder</param>
        /// <param name="filename">檔案名稱</param>
        /// <returns></returns>
        async public Task<bool> IsFileExist(string folder, string filename)
            {
            bool result = false;

            // Same check as the flag overload, but the folder is a name under the storage root, so
            // a blank folder name checks for the file directly in the root.
            await Task.Run(() =>
            {
                string dirPath = CombineExternalFolder(folder);

                if(!string.IsNullOrWhiteSpace(dirPath) && !string.IsNullOrWhiteSpace(filename))
                    {
                    string target = System.IO.Path.Combine(dirPath, filename);
                    result = System.IO.File.Exists(target);
                    }
            });

            return result;
            }

        /// <summary>
        /// 讀取檔案
        /// </summary>
        /// <param name="folder">Folder</param>
        /// <param name="filename"></param>
        /// <returns></returns>
        async public Task<string> ReadFile(string folder, string filename)
            {
            // Same rules as the flag-based ReadFile: null on any failure, and the joined lines
            // on success.
            try
                {
                if(string.IsNullOrWhiteSpace(filename))
                    {
                    return null;
                    }

                // A blank folder name resolves to the storage root, so an empty folder argument
                // reads files stored directly there.
                var dir = CombineExternalFolder(folder);

                if(string.IsNullOrWhiteSpace(dir))
                    {
                    return null;
                    }

                var targetFilePath = System.IO.Path.Combine(dir, filename);
                if(targetFilePath == null || !System.IO.File.Exists(targetFilePath))
                    {
                    return null;
                    }

                string fileData = null;
                using(var reader = new System.IO.StreamReader(targetFilePath, true))
                    {
                    while(await reader.ReadLineAsync() is string line)
                        {
                        fileData = fileData == null ? line : fileData + "\n" + line;
                        }
                    }

                return fileData ?? string.Empty;
                }
            catch
                {
                return null;
                }
            }

        /// <summary>
        /// 存取檔案
        /// </summary>
        /// <param name="folder">Folder</param>
        /// <param name="filename">檔名</param>
        /// <param name="data">資料</param>
        /// <returns></returns>
        async public Task SaveFile(string folder, string filename, string data)
            {
            // CreateText replaces any existing file, and the folder must already exist because
            // nothing here creates it. An unavailable root returns without writing, and any other
            // failure reaches the caller.
            var dir = CombineExternalFolder(folder);

            if(string.IsNullOrWhiteSpace(dir))
                {
                return;
                }

            var targetFilePath = System.IO.Path.Combine(dir, filename);

            using(var writer = System.IO.File.CreateText(targetFilePath))
                {
                await writer.WriteLineAsync(data);
                }
            }

        /// <summary>
        /// 刪檔
        /// </summary>
        /// <param name="folder">Folder</param>
        /// <param name="filename">檔名</param>
        public void DeleteFile(string folder, string filename)
            {
            // Silent when the name is blank, the root is unavailable or the file is absent.
            if(string.IsNullOrWhiteSpace(filename))
                {
                return;
                }

            var dir = CombineExternalFolder(folder);

            if(string.IsNullOrWhiteSpace(dir))
                {
                return;
                }

            var targetFilePath = System.IO.Path.Combine(dir, filename);

            if(targetFilePath == null || !System.IO.File.Exists(targetFilePath))
                {
                return;
                }

            System.IO.File.Delete(targetFilePath);
            }


        /// <summary>
        /// 讀取文字檔
        /// </summary>
        /// <param name="folder">Folder</param>
        /// <param name="filename">檔名</param>
        /// <returns></returns>
        async public Task<string> ReadTextFile(string folder, string filename)
            {
            string fileData = null;

            if(string.IsNullOrWhiteSpace(filename))
                {
                return null;
                }

            var dir = CombineExternalFolder(folder);

            if(string.IsNullOrWhiteSpace(dir))
                {
                return null;
                }

            var filePath = System.IO.Path.Combine(dir, filename);

            if(filePath == null || !System.IO.File.Exists(filePath))
                {
                return null;
                }

            var f = new FileHelper();

            await Task.Run(() =>
            {
                // Reads on a thread-pool thread. The empty-string prefix keeps the result non-null
                // once the file has been found.
                fileData = string.Empty + EvroLio.Utils.IOs.FileHelper.ReadTextNoBom(filePath, System.Text.Encoding.UTF8);
            });

            return fileData;
            }

        /// <summary>
        /// 存取檔案
        /// </summary>
        /// <param name="folder">Folder</param>
        /// <param name="filename">檔名</param>
        /// <param name="data">內容</param>
        /// <returns></returns>
        async public Task SaveTextFile(string folder, string filename, string data)
            {
            // With a blank folder name the file is written directly into the storage root.
            // Otherwise this works like the flag overload.
            await Task.Run(() =>
            {
                var dir = CombineExternalFolder(folder);

                if(string.IsNullOrWhiteSpace(dir))
                    {
                    return;
                    }

                var targetFilePath = System.IO.Path.Combine(dir, filename);

                FileHelper.WriterTextAsync(targetFilePath, data, System.Text.Encoding.UTF8);
            });
            }


        /// <summary>
        /// A blank folder name puts directoryName straight under the storage root. A null
        /// directoryName makes Path.Combine throw.
        /// </summary>
        public string CombineDirectory(string folder, string directoryName)
            {
            var dirName = CombineExternalFolder(folder);

            if(string.IsNullOrWhiteSpace(dirName))
                {
                return string.Empty;
                }

            return System.IO.Path.Combine(dirName, directoryName);
            }

        public bool IsDirectoryExist(string folder, string directoryName)
            {
            var dirCombine = CombineDirectory(folder, directoryName);

            // An unavailable root gives an empty path, which Directory.Exists reports as false.
            return System.IO.Directory.Exists(dirCombine);
            }

        public string CreateDirectory(string folder, string directoryName)
            {
            // If the root is unavailable, dirCombine is empty and CreateDirectory below throws
            // ArgumentException. Otherwise any missing parent directories are created as well.
            var dirCombine = CombineDirectory(folder, directoryName);

            if(!System.IO.Directory.Exists(dirCombine))
                {
                System.IO.Directory.CreateDirectory(dirCombine);
                }

            return dirCombine;
            }

        /// <summary>
        /// 刪除目錄
        /// </summary>
        /// <param name="folder">External Folder</param>
        /// <param name="directoryName">目錄名</param>
        public void RemoveDirectory(string folder, string directoryName)
            {
            string fullDirName = null;

            // With both names blank the target is the storage root itself, so every subfolder on
            // the storage root is deleted.
            if(string.IsNullOrWhiteSpace(directoryName))
                {
                fullDirName = CombineExternalFolder(folder);
                }
            else
                {
                fullDirName = CombineDirectory(folder, directoryName);
                }

            if(string.IsNullOrWhiteSpace(fullDirName))
                {
                return;
                }

            // A target that does not exist makes GetDirectories throw DirectoryNotFoundException.
            var dir = new System.IO.DirectoryInfo(fullDirName);

            // Deletes every subfolder with all its contents. A named directory is then removed
            // with its files; with both names blank the storage root and its files stay.
            foreach(var di in dir.GetDirectories())
                {
                di.Delete(true);
                }

            if(!string.IsNullOrWhiteSpace(directoryName))
                {
                dir.Delete(true);
                }
            }

        /// <summary>
        /// Example: folder "F", old "A" and new "B" move root/F/A to root/F/B. A missing source
        /// leaves the disk unchanged, and the new path is returned either way.
        /// </summary>
        public string RenameDirectory(string folder, string oldDirectoryName, string newDirectoryName)
            {
            string fullOldDirName = CombineDirectory(folder, oldDirectoryName);
            string fullNewDirName = CombineDirectory(folder, newDirectoryName);

            if(System.IO.Directory.Exists(fullOldDirName))
                {
                System.IO.Directory.Move(fullOldDirName, fullNewDirName);
                }

            return fullNewDirName;
            }


        }
    }
