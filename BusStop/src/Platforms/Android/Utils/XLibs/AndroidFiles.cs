/*
 * Offers the same file and directory operations as the shared-storage helper, but takes its root
 * from the app's own external files directory. GetPackageDirReplaceToExternalStorage asks the
 * application context for that directory and removes the Android/data/<package>/files segment from
 * its path, leaving the storage location that contains it. Each operation resolves a path through
 * ExternalStorageDirectory, CombineExternalFolder and, where needed, CombineDirectory. An empty
 * result at any step makes the operation return null, false, empty or nothing. Flag-based and
 * name-based overloads share that chain, and RenameFile adds a copy-then-delete rename built on
 * CombineDirectory.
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

using Microsoft.Extensions.DependencyInjection;

using DefineLibs.Defines;
using DefineLibs.EnumDefines;
using DefineLibs.IFaceDefines;

using EvroLio;


using Java.IO;

using EvroLio.Utils.IOs;
using AndroidX.Lifecycle;

namespace BusStop.Platforms.Android.Utils.XLibs
     {
     /// <summary>
     /// 查詢該應用程式的 /Android/data/[PackageName]/files
     /// </summary>
     public class AndroidFiles : IAndroidFiles
          {
          /// <summary>
          /// The root is recomputed from the application context on every read. When the external
          /// files directory is unavailable the value is empty, and so is every path built from it.
          /// </summary>
          public string ExternalStorageDirectory
               {
               get
                    {
                    Java.IO.File externalDir = GetPackageDirReplaceToExternalStorage(global::Android.App.Application.Context);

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
          /// Example: an app files path of R/Android/data/P/files, where P is the package name,
          /// becomes R/ after the replace. The match is exact text, so a path that does not contain
          /// the segment is kept whole. A null from GetExternalFilesDir gives a null result.
          /// </summary>
          private static Java.IO.File GetPackageDirReplaceToExternalStorage(global::Android.Content.Context ctx)
               {
               string externalDir = string.Empty;

               // A null type asks Android for the root of the app-specific external files
               // directory rather than a typed subfolder.
               var dirs = ctx.GetExternalFilesDir(null);
               if(dirs != null)
                    {
                    externalDir = dirs.AbsolutePath;
                    }

               var apkDir = $@"Android/data/{Microsoft.Maui.ApplicationModel.AppInfo.PackageName}/files";

               // 代替目錄名稱
               if(!string.IsNullOrWhiteSpace(externalDir))
                    {
                    // String.Replace removes every occurrence of the segment, not only a trailing
                    // one.
                    externalDir = externalDir.Replace(apkDir, string.Empty);

                    return new Java.IO.File(externalDir);
                    }

               return null;
               }



          /// <summary>
          /// Turns a flag into a standard Android directory name. A flag without a case stays
          /// empty, which stops CombineExternalFolder from building a path.
          /// </summary>
          public string ToFolder(AndroidFolderFlags folder)
               {
               string dirName = string.Empty;

               switch (folder)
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
                         // GetSpecialFolder gives a full path. When it is rooted, Path.Combine
                         // keeps it unchanged, so the derived storage root is not part of the
                         // result for this flag.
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
               // Each read of ExternalStorageDirectory queries the context again. With root R and
               // the Downloads flag the result is R joined with the Downloads directory name. An
               // empty root or an unmapped flag gives an empty string.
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
          /// A blank name yields the derived root itself, because combining with an empty part
          /// leaves the root unchanged. An empty root yields an empty string.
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

               // An unresolved flag or an unavailable root returns false without checking the file
               // system.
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
          /// Returns the MyDocuments path from System.Environment, which is an empty string when
          /// the platform has none.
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

               // Runs on a thread-pool thread and writes into the captured result, which is read
               // only after the await. A blank file name or an unresolved folder leaves it false.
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
               // Null on any failure or exception; on success the lines joined with newlines, and an empty
               // string for an empty file.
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
                    // The reader picks its encoding from a byte order mark and defaults to UTF-8.
                    // Both \r\n and \n end a line, so CRLF text is returned with \n separators.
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
          async public Task SaveFile(AndroidFolderFlags folder, string filename, string data)
               {
               // Exceptions are not caught, so a missing target directory, a null file name or an
               // IO error throws to the caller. An unresolved folder returns without writing.
               var dir = CombineExternalFolder(folder);

               if(string.IsNullOrWhiteSpace(dir))
                    {
                    return;
                    }

               var targetFilePath = System.IO.Path.Combine(dir, filename);

               // CreateText makes a new file or truncates an existing one and writes UTF-8 without
               // a byte order mark. WriteLineAsync adds a trailing line break, which ReadFile
               // drops on the way back in.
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
          public void DeleteFile(AndroidFolderFlags folder, string filename)
               {
               // Every missing piece (name, folder, file) ends quietly. File.Delete can still
               // throw, for example on a permission error.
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
               // Null comes only from the checks below. After the existence check the result is
               // non-null, and errors from the read propagate to the caller.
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
                    // Prefixing string.Empty turns a null from ReadTextNoBom into an empty string.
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
               // The whole step runs on a thread-pool thread and hands the write to
               // FileHelper.WriterTextAsync. A null file name makes Path.Combine throw inside the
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
          /// An unresolved folder gives an empty string, an empty directoryName returns the folder
          /// itself, and a null directoryName makes Path.Combine throw ArgumentNullException.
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

               // An empty combined path counts as not existing, so an unresolved folder gives
               // false.
               return System.IO.Directory.Exists(dirCombine);
               }

          /// <summary>
          /// Creates missing parent directories too and returns the path either way. An empty path
          /// from an unresolved folder makes Directory.CreateDirectory throw ArgumentException.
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

               // A blank name means the resolved folder itself is the target.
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

               var dir = new System.IO.DirectoryInfo(fullDirName);

               // Throws if the folder is missing; subfolders are deleted, then a named directory
               // with its files.
               foreach(var di in dir.GetDirectories())
                    {
                    di.Delete(true);
                    }

               // With a blank name the resolved folder and its own files stay; only its subfolders
               // were removed.
               if(!string.IsNullOrWhiteSpace(directoryName))
                    {
                    dir.Delete(true);
                    }
               }

          /// <summary>
          /// Example: old "A" and new "B" under folder F move F/A to F/B and return F/B. A missing
          /// F/A moves nothing but still returns F/B. An existing F/B makes Directory.Move throw.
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

               // The folder is a name under the derived root, and a blank name means the root
               // itself. A blank file name returns false.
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
               // Null on any failure; the lines joined with newlines on success.
               try
                    {
                    if(string.IsNullOrWhiteSpace(filename))
                         {
                         return null;
                         }

                    // A blank folder name resolves to the derived root, so files stored directly
                    // there can be read.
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
               // The target directory must already exist. CreateText replaces any file of the same
               // name, and failures are not caught.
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
               // A blank name, an unavailable root or an absent file returns without deleting.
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

               await Task.Run(() =>
               {
                    // The read runs on a thread-pool thread. The empty-string prefix keeps the
                    // result non-null once the file was found.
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
               // With a blank folder name the file goes directly into the derived root. A null
               // file name throws inside the task and surfaces at the await.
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
          /// A blank folder name places directoryName directly under the derived root. A null
          /// directoryName throws ArgumentNullException.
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

               // Directory.Exists treats the empty path from an unavailable root as not existing.
               return System.IO.Directory.Exists(dirCombine);
               }

          public string CreateDirectory(string folder, string directoryName)
               {
               // When the root is unavailable, dirCombine is empty and CreateDirectory below
               // throws ArgumentException.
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

               // A blank directoryName targets the folder itself. With the folder name blank as
               // well, that is the derived root.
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

               // GetDirectories throws DirectoryNotFoundException if the target is missing. Every
               // subfolder is then deleted recursively, and a named directory is removed together
               // with its files, while a blank name leaves the folder and its own files in place.
               var dir = new System.IO.DirectoryInfo(fullDirName);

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
          /// changes nothing, the new path is returned either way, and an existing destination
          /// makes Directory.Move throw.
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



          /// <summary>
          /// 重新命名檔名
          /// </summary>
          /// <param name="dir">目錄名稱</param>
          /// <param name="oldFileName">舊檔名</param>
          /// <param name="newFileName">新檔名</param>
          /// <param name="deleteOldFile">true刪除舊檔</param>
          /// <returns>新檔名的全名:包含路徑</returns>
          public string RenameFile(string dir, string oldFileName, string newFileName, bool deleteOldFile = true)
               {
               // Both names resolve under the same folder name through CombineDirectory, so a
               // blank dir means the derived root. Example: dir "D", old "a.txt" and new "b.txt"
               // copy root/D/a.txt to root/D/b.txt, then delete a.txt.
               string fullOldFileName = CombineDirectory(dir, oldFileName);
               string fullNewFileName = CombineDirectory(dir, newFileName);

               if(System.IO.File.Exists(fullOldFileName))
                    {
                    // Copy overwrites an existing target. The old file is deleted only after the
                    // copy succeeds and only when deleteOldFile is true, so false leaves both
                    // files. A missing old file changes nothing, but the new path is still
                    // returned.
                    System.IO.File.Copy(fullOldFileName, fullNewFileName, true);

                    if(deleteOldFile)
                         {
                         System.IO.File.Delete(fullOldFileName);
                         }
                    }

               return fullNewFileName;
               }

          }
     }
