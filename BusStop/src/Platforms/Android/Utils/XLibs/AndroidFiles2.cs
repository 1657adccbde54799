/*
 * Wraps Android and .NET file APIs behind IAndroidFiles2: it resolves app-specific external
 * storage paths, maps AndroidFolderFlags to Android directory names, and reads, writes, renames
 * and deletes files and folders under a caller-supplied directory. Most path methods first reject
 * a blank dir and then build the path with Path.Combine, so a blank base yields null, false, an
 * empty string or no action instead of a relative path. File content goes through two pairs:
 * ReadFile and SaveFile join and split lines with StreamReader and StreamWriter, while
 * ReadTextFile and SaveTextFile go through FileHelper with UTF-8. The MediaStore properties list
 * one images URI per external volume.
 */
using Android.App;
using Android.OS;
using Android.Provider;
using BusStop.Platforms.Android.Utils.XLibs;
using DefineLibs.EnumDefines;
using DefineLibs.IFaceDefines;
using Microsoft.Maui.Storage;
using EvroLio.Utils.IOs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using static Android.OS.Environment;
using static BusStop.Platforms.Android.Utils.XLibs.Kits;

namespace BusStop.Platforms.Android.Utils.XLibs;

public class AndroidFiles2 : IAndroidFiles2
{
  public static string AppFilesDir
  {
    get
    {
      // The Java.IO.File is disposed once its path has been read, so the Java wrapper is not held.
      // When external storage is unavailable, GetExternalFilesDir returns null and the property
      // returns an empty string.
      global::Android.Content.Context ctx = global::Android.App.Application.Context;
      Java.IO.File? extFilesDir = ctx.GetExternalFilesDir(null);
      if (extFilesDir is not null)
      {
        var p = extFilesDir.AbsolutePath;
        extFilesDir.Dispose();
        return p;
      }
      return string.Empty;
    }
  }

  public string GetExternalFilesDir(AndroidFolderFlags folder)
  {
    string p = string.Empty;
    Java.IO.File? extFilesDir;
    global::Android.Content.Context ctx = global::Android.App.Application.Context;
#pragma warning disable IDE0010
    // None and MyDocments both resolve to the app's root external files folder. MyDocments must
    // not reach ToFolder, which would turn it into a full .NET path rather than a subfolder name.
    switch (folder)
    {
      case AndroidFolderFlags.None:
        extFilesDir = ctx.GetExternalFilesDir(null);
        break;
      case AndroidFolderFlags.MyDocments:
        extFilesDir = ctx.GetExternalFilesDir(null);
        break;
      default:
        extFilesDir = ctx.GetExternalFilesDir(ToFolder(folder));
        break;
    }
    if (extFilesDir is not null)
    {
      p = extFilesDir.AbsolutePath;
      extFilesDir.Dispose();
    }
    return p;
  }

  /// <summary>
  /// Strips the "Android/data/&lt;package&gt;/files" part from the app's external files path,
  /// leaving the storage root. For example "/storage/emulated/0/Android/data/&lt;package&gt;/files"
  /// becomes "/storage/emulated/0/". Returns null when no external files dir is available.
  /// </summary>
  protected static Java.IO.File? GetPackageDirReplaceToExternalStorage(global::Android.Content.Context ctx)
  {
    string p = string.Empty;
    Java.IO.File? extFilesDir = ctx.GetExternalFilesDir(null);
    if (extFilesDir is not null)
      p = extFilesDir.AbsolutePath;
    string packageName = "Android/data/" + Microsoft.Maui.ApplicationModel.AppInfo.PackageName + "/files";
    if (!string.IsNullOrWhiteSpace(p))
    {
      p = p.Replace(packageName, string.Empty);
      return new Java.IO.File(p);
    }
    return null;
  }

  public string GetSpecialFolder(System.Environment.SpecialFolder folder)
  {
    return System.Environment.GetFolderPath(folder);
  }

  /// <summary>
  /// 외부 저장소가 읽기 전용으로 마운트되었는지 여부를 가져옵니다. 프로퍼티 값은 true 이면 마운트된 저장소는 읽기 전용입니다.
  /// </summary>
  public bool IsExternalStorageReadOnly => global::Android.OS.Environment.MediaMountedReadOnly.Equals(global::Android.OS.Environment.ExternalStorageState);

  /// <summary>
  /// 외부 저장소가 쓰기가 가능한지 여부를 가져옵니다. 프로퍼티 값은 true 이면 마운트된 저장소가 쓰기가 허용됩니다.
  /// </summary>
  public bool IsExternalStorageWriteable => global::Android.OS.Environment.MediaMounted.Equals(global::Android.OS.Environment.ExternalStorageState);

  /// <summary>
  /// Returns an Android directory type name such as Pictures or Download, for use as a subfolder
  /// name. MyDocments is the only exception and yields a full .NET special-folder path. Unmapped
  /// flags yield an empty string.
  /// </summary>
  public string ToFolder(AndroidFolderFlags folder)
  {
    string result;
#pragma warning disable IDE0072
    switch (folder)
    {
      case AndroidFolderFlags.Ringtones:
        result = global::Android.OS.Environment.DirectoryRingtones;
        break;
      case AndroidFolderFlags.Podcasts:
        result = global::Android.OS.Environment.DirectoryPodcasts;
        break;
      case AndroidFolderFlags.Pictures:
        result = global::Android.OS.Environment.DirectoryPictures;
        break;
      case AndroidFolderFlags.Notifications:
        result = global::Android.OS.Environment.DirectoryNotifications;
        break;
      case AndroidFolderFlags.Music:
        result = global::Android.OS.Environment.DirectoryMusic;
        break;
      case AndroidFolderFlags.Alarms:
        result = global::Android.OS.Environment.DirectoryAlarms;
        break;
      case AndroidFolderFlags.Download:
        result = global::Android.OS.Environment.DirectoryDownloads;
        break;
      case AndroidFolderFlags.Documents:
        result = global::Android.OS.Environment.DirectoryDocuments;
        break;
      case AndroidFolderFlags.DCIM:
        result = global::Android.OS.Environment.DirectoryDcim;
        break;
      case AndroidFolderFlags.Movies:
        result = global::Android.OS.Environment.DirectoryMovies;
        break;
      case AndroidFolderFlags.MyDocments:
        result = GetSpecialFolder(System.Environment.SpecialFolder.MyDocuments);
        break;
      default:
        result = string.Empty;
        break;
    }
#pragma warning restore IDE0072
    return result;
  }

  /// <summary>
  /// Same mapping as ToFolder, except that MyDocments falls through to an empty string. Every
  /// result is therefore a plain Android directory name or empty.
  /// </summary>
  public string ToEnvironmentFolder(AndroidFolderFlags folder)
  {
    string result;
#pragma warning disable IDE0072
    switch (folder)
    {
      case AndroidFolderFlags.Ringtones:
        result = global::Android.OS.Environment.DirectoryRingtones;
        break;
      case AndroidFolderFlags.Podcasts:
        result = global::Android.OS.Environment.DirectoryPodcasts;
        break;
      case AndroidFolderFlags.Pictures:
        result = global::Android.OS.Environment.DirectoryPictures;
        break;
      case AndroidFolderFlags.Notifications:
        result = global::Android.OS.Environment.DirectoryNotifications;
        break;
      case AndroidFolderFlags.Music:
        result = global::Android.OS.Environment.DirectoryMusic;
        break;
      case AndroidFolderFlags.Alarms:
        result = global::Android.OS.Environment.DirectoryAlarms;
        break;
      case AndroidFolderFlags.Download:
        result = global::Android.OS.Environment.DirectoryDownloads;
        break;
      case AndroidFolderFlags.Documents:
        result = global::Android.OS.Environment.DirectoryDocuments;
        break;
      case AndroidFolderFlags.DCIM:
        result = global::Android.OS.Environment.DirectoryDcim;
        break;
      case AndroidFolderFlags.Movies:
        result = global::Android.OS.Environment.DirectoryMovies;
        break;
      default:
        result = string.Empty;
        break;
    }
#pragma warning restore IDE0072
    return result;
  }

  public async Task<bool> IsFileExist(string dir, string filename)
  {
    bool result = false;
    // The existence check runs on a worker thread and writes into the captured result. A blank dir
    // leaves result false.
    await Task.Run(() =>
    {
      string? p = dir;
      if (string.IsNullOrWhiteSpace(p) || string.IsNullOrWhiteSpace(p))
        return;
      string fullFilename = Path.Combine(p, filename);
      result = File.Exists(fullFilename);
    });
    return result;
  }

  /// <summary>
  /// 파일을 읽습니다.
  /// </summary>
  /// <param name="filename">입력할 파일의 이름을 입력합니다.</param>
  /// <returns></returns>
  public async Task<string?> ReadFile(string dir, string filename)
  {
    try
    {
      if (string.IsNullOrWhiteSpace(filename))
        return null;
      string? p = dir;
      if (string.IsNullOrWhiteSpace(p)) return null;
      string? filePath = Path.Combine(p, filename);
      if ((filePath is null) || !File.Exists(filePath))
        return null;
      string? fileData = null;
      // The true argument lets the reader detect the encoding from a byte order mark. With no
      // mark, StreamReader reads UTF-8.
      using var reader = new StreamReader(filePath, true);
      // Lines are joined with newlines and the final line break is dropped; an empty
      // file returns an empty string.
      while (await reader.ReadLineAsync() is { } temp)
      {

#pragma warning disable IDE0059
        fileData = fileData is null ? temp : fileData + "\n" + temp;
#pragma warning restore IDE0059
      }
      return fileData ?? string.Empty;
    }
    catch
    {
      // Any I/O or decoding failure gives null, the same as a blank name, a blank dir or a missing
      // file. An empty file gives an empty string instead.
      return null;
    }
  }

  /// <param name="data">빈 문자열이나 빈 리스트의 열이 리스트에 추가되지 않도록 주의하세요.(공백이 출력되지 않습니다.)</param>
  public async Task SaveFile(string? dir, string filename, string data)
  {
    string? p = dir;
    if (string.IsNullOrWhiteSpace(p))
      return;
    string fullFilename = Path.Combine(p, filename);
    using StreamWriter writer = File.CreateText(fullFilename);
    await writer.WriteLineAsync(data);
  }

  public static void DeleteFile(string? dir, string filename)
  {
    if (string.IsNullOrWhiteSpace(filename))
      return;
    string? p = dir;
    if (string.IsNullOrWhiteSpace(p)) return;

    string? fileName = Path.Combine(p, filename);
    if (fileName is null) return;
    if (!File.Exists(fileName))
      return;
    File.Delete(fileName);
  }

  public async Task<string?> ReadTextFile(string? dir, string filename)
  {
    string? fileData = null;
    if (string.IsNullOrWhiteSpace(filename))
      return null;
    string? p = dir;
    if (string.IsNullOrWhiteSpace(p)) return null;

    string? filePath = Path.Combine(p, filename);
    if (filePath is null || !File.Exists(filePath))
      return null;
    await Task.Run(() =>
    {
      // Concatenating with string.Empty turns a null result from the helper into an empty string,
      // so null only comes from the earlier guards.
      fileData = string.Empty + FileHelper.ReadTextNoBom(filePath, Encoding.UTF8);
    });
    return fileData;
  }

  public async Task SaveTextFile(string? dir, string filename, string data)
  {
    await Task.Run(() =>
    {
      string? p = dir;
      if (string.IsNullOrWhiteSpace(p))
        return;
      string? fileName = Path.Combine(p, filename);
      FileHelper.WriterTextAsync(fileName, data, Encoding.UTF8);
    });
  }

  /// <summary>
  /// Returns an empty string for a blank dir. The overloads that use it then see "", for which
  /// Directory.Exists is false.
  /// </summary>
  public string CombineDirectory(string? dir, string folderName)
  {
    string? p = dir;
    if (string.IsNullOrWhiteSpace(p))
      return string.Empty;
    return Path.Combine(p, folderName);
  }

  public bool IsDirectoryExist(string? dir)
  {
    string p = string.Empty;
    if (!string.IsNullOrWhiteSpace(dir))
      p = dir;
    bool isDirExist = Directory.Exists(p);
    return isDirExist;
  }

  public bool IsDirectoryExist(string? dir, string folderName)
  {
    string p = CombineDirectory(dir, folderName);
    bool isDirExist = Directory.Exists(p);
    return isDirExist;
  }

  /// <summary>
  /// Directory.CreateDirectory also creates any missing parent folders. Returns the path, or an
  /// empty string when dir is blank.
  /// </summary>
  public string CreateDirectory(string? dir)
  {
    string p = string.Empty;
    if (string.IsNullOrWhiteSpace(dir))
      return p;
    else
      p = dir;
    bool isDirExist = Directory.Exists(p);
    if (!isDirExist)
      Directory.CreateDirectory(p);
    return p;
  }

  public string CreateDirectory(string? dir, string folderName)
  {
    string p = CombineDirectory(dir, folderName);
    bool isDirExist = Directory.Exists(p);
    if (!isDirExist)
      Directory.CreateDirectory(p);
    return p;
  }

  /// <summary>
  /// Deletes every subfolder recursively, then a named folder with its top-level files. A
  /// blank folderName targets dir directly and keeps it.
  /// </summary>
  public void RemoveDirectory(string? dir, string? folderName)
  {
    string p;
    if (string.IsNullOrWhiteSpace(folderName))
      p = dir!;
    else
      p = CombineDirectory(dir, folderName);
    if (string.IsNullOrWhiteSpace(p))
      return;
    var dirInfo = new DirectoryInfo(p);
    var dirs = dirInfo.GetDirectories();
    foreach (var dir2 in dirs)
    {
      dir2.Delete(true);
    }
    if (!string.IsNullOrWhiteSpace(folderName))
      dirInfo.Delete(true);
  }

  public string RenameDirectory(string? dir, string oldFolderName, string newFolderName)
  {
    string oldDir = CombineDirectory(dir, oldFolderName);
    string newDir = CombineDirectory(dir, newFolderName);
    // Returns the new path even when the old folder did not exist and nothing moved.
    // Directory.Move throws if the destination already exists.
    if (Directory.Exists(oldDir))
      Directory.Move(oldDir, newDir);
    return newDir;

  }

  public string RenameFile(string? dir, string oldFileName, string newFileName, bool deleteOldFile = true)
  {
    string oldFilePath = CombineDirectory(dir, oldFileName);
    string newFilePath = CombineDirectory(dir, newFileName);
    if (File.Exists(oldFilePath))
    {
      // The copy overwrites an existing target. A false deleteOldFile therefore leaves two copies,
      // and a true one makes the call act as a rename.
      File.Copy(oldFilePath, newFilePath, true);
      if (deleteOldFile)
      {
        File.Delete(oldFilePath);
      }
    }
    return newFilePath;
  }
  /// <summary>
  /// Captured once when the object is constructed. ReadTextFileFromAppPath reads
  /// FileSystem.AppDataDirectory again instead of this value.
  /// </summary>
  public string AppDataDirectory { get; } = FileSystem.AppDataDirectory;

  public async Task SaveTextFileToAppPath(string fileName, string data)
  {
    string? fileNamePath = Path.Combine(AppDataDirectory, fileName);
    using StreamWriter writer = File.CreateText(fileNamePath);
    // WriteAsync adds no trailing newline, unlike SaveFile.
    await writer.WriteAsync(data);
  }
  public async Task<string> ReadTextFileFromAppPath(string fileName)
  {
    string xmlString = string.Empty;
    string? fileNamePath = Path.Combine(FileSystem.AppDataDirectory, fileName);
    if ((fileNamePath is null) || !File.Exists(fileNamePath))
      return xmlString;
    using var streamReader = new StreamReader(fileNamePath, Encoding.UTF8);
    xmlString = await streamReader.ReadToEndAsync();
    return xmlString;
  }
  public List<string> GetFilenameList(string dir)
  {
    List<string> tempFiles = new();
    if (string.IsNullOrWhiteSpace(dir))
      return tempFiles;
    var isExist = IsDirectoryExist(dir);
    if (!isExist)
      return tempFiles;
    // GetFiles returns full paths of top-level files only, with no recursion into subfolders.
    var filenames = Directory.GetFiles(dir);
    foreach (var filename in filenames)
    {
      tempFiles.Add(filename.Trim());
    }
    return tempFiles;
  }
  public List<string> GetFilenameList(string dir, string subPath)
  {
    // If subPath is rooted, Path.Combine returns subPath alone and ignores dir.
    string fullPath = Path.Combine(dir, subPath);
    return GetFilenameList(fullPath);
  }
  public static IList<global::Android.Net.Uri?> MediaStoreUriList
  {
    get
    {
      IList<global::Android.Net.Uri?> result = new List<global::Android.Net.Uri?>();
      var x = (int)Build.VERSION.SdkInt;
      // SDK level 29 is Android 10, where MediaStore.GetExternalVolumeNames first exists. On older
      // devices the list stays empty.
      if (x >= 29)
      {
        global::Android.Content.Context? context = global::Android.App.Application.Context;
        if (context is not null)
        {
#pragma warning disable CA1416 // 이 호출 사이트는 모든 플랫폼에서 접근할 수 있습니다.
          var volumeNames = MediaStore.GetExternalVolumeNames(context);
#pragma warning restore CA1416 // 이 호출 사이트는 모든 플랫폼에서 접근할 수 있습니다.
          foreach (var volumeName in volumeNames)
          {
            // Adds one images collection URI per external volume, for example the primary volume
            // plus any mounted SD card.
            result.Add(MediaStore.Images.Media.GetContentUri(volumeName));
          }
        }
      }
      return result;
    }
  }

  public IList<string> MediaStoreUriListStrings
  {
    get
    {
      IList<string> result = new List<string>();
      var uriList = MediaStoreUriList;
      if (uriList.Count <= 0)
        return result;
      foreach (var uri in uriList)
      {
        // The null-forgiving operators assume GetContentUri never returned null for a listed
        // volume.
        result.Add(uri!.ToString()!);
      }
      return result;
    }
  }
}
