using DefineLibs.IFaceDefines;
using System.Text;

namespace DefineLibs.Classes {
    public class SpecialFiles : SpecialFilesBase, ISpecialFiles {
        public Environment.SpecialFolder FolderDefault { get; } = Environment.SpecialFolder.MyDocuments;
        /// <summary>
        /// MyDocuments appears twice, so GetFolders returns its path twice whenever it resolves.
        /// </summary>
        public Environment.SpecialFolder[] AndroidSpecialFolders { get; } = {
                Environment.SpecialFolder.ApplicationData,
                Environment.SpecialFolder.Desktop, // 通常是空的
                Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolder.MyDocuments,
                Environment.SpecialFolder.MyMusic,
                Environment.SpecialFolder.MyPictures,
                Environment.SpecialFolder.MyVideos,
                Environment.SpecialFolder.MyDocuments,
        };

        public SpecialFiles() {
            DB.IsWriteLog = true;
            DB.IsWriteFileLine = false;
        }
        /// <summary>
        /// 取得內定的資料夾
        /// </summary>
        /// <returns></returns>
        public string GetDefaultFolder() {
            return Environment.GetFolderPath(FolderDefault);
        }
        /// <summary>
        /// 取得指定的資料夾
        /// </summary>
        /// <param name="specialFolder"></param>
        /// <returns></returns>
        public string GetSpecialFolder(Environment.SpecialFolder specialFolder) {
            return Environment.GetFolderPath(specialFolder);
        }
        /// <summary>
        /// 取得預定義的資料夾
        /// </summary>
        /// <returns></returns>
        public IList<string> GetFolders() {
            IList<string> list = new List<string>();
            // Folders that throw or resolve to blank are skipped, so the list can be shorter than
            // the array, or empty.
            if (AndroidSpecialFolders != null && AndroidSpecialFolders.Length != 0) {
                foreach (Environment.SpecialFolder specialFolder in AndroidSpecialFolders) {
                    string folderDir;
                    try {
                        // C:\Users\Administrator\AppData\Roaming
                        // ApplicationData
                        folderDir = GetSpecialFolder(specialFolder);
                    } catch {
                        folderDir = string.Empty;
                    }
                    if (!string.IsNullOrWhiteSpace(folderDir)) {
                        // 中途可能有使用者中包含用空檔，都需一併取得
                        list.Add(folderDir);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// 取得指定的檔案路徑
        /// </summary>
        /// <param name="specialFolder"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string MakeFilePath(Environment.SpecialFolder specialFolder, string filename) {
            // A rooted filename makes Path.Combine drop the folder and return filename unchanged.
            return Path.Combine(GetSpecialFolder(specialFolder), filename);
        }

        #region 在指定資料夾 修改檔案
        /// <summary>
        /// 在指定資料夾 檢測檔名是否已存在
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public async Task<bool> IsFileExist(Environment.SpecialFolder folder, string filename) {
            bool isFileExist = false;

            // The path is built and tested on a thread-pool thread; a null filename makes
            // Path.Combine throw, and that exception reaches the caller through the awaited task.
            await Task.Run(() => {
                // 檢測檔案路徑
                string file = Path.Combine(GetSpecialFolder(folder), filename);

                // 檢測檔案
                isFileExist = File.Exists(file);
                DB.WriteLine("IsFileExist: " + file + ", Exist: " + isFileExist.ToString());
            });
            return isFileExist;
        }

        /// <summary>
        /// 在指定資料夾  讀取文字
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public async Task<string?> ReadFile(Environment.SpecialFolder folder, string filename) {
            try {
                string? fileData = null;

                if (string.IsNullOrWhiteSpace(filename)) return fileData;

                // 檢測檔案路徑
                string? filePath = Path.Combine(GetSpecialFolder(folder), filename);
                // Path.Combine does not return null, so this guard never fires.
                if (filePath == null) return fileData;

                // 檢測檔案是否存在
                if (!File.Exists(filePath)) {
                    return fileData;
                }

                // 讀取檔案
                fileData = string.Empty;
                // The true argument turns on BOM detection; with no BOM the reader uses UTF-8.
                using (StreamReader reader = new StreamReader(filePath, true)) {
                    string? line;
                    string sep = string.Empty;
                    // Lines are joined with Environment.NewLine, and the final line break is
                    // dropped. Example: "a\nb\n" returns "a", a line break, then "b". An existing
                    // empty file returns an empty string, not null.
                    while ((line = await reader.ReadLineAsync()) != null) {
                        fileData += sep + line;
                        sep = Environment.NewLine;
                    }
                }
                return fileData;
            } catch {
                return null;
            }
        }
        /// <summary>
        /// 讀取文字檔
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="filename"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public async Task<string?> ReadStreamFile(Environment.SpecialFolder folder, string filename, Encoding encoding) {
            try {
                string? fileData = null;

                if (string.IsNullOrWhiteSpace(filename)) return fileData;

                // 檢測檔案路徑
                string? filePath = Path.Combine(GetSpecialFolder(folder), filename);
                if (filePath == null) return fileData;

                // 檢測檔案是否存在
                if (!File.Exists(filePath)) return fileData;

                // 讀取檔案
                fileData = string.Empty;
                // A BOM at the start of the file overrides the encoding argument; the argument
                // applies only to files with no BOM.
                using (StreamReader reader = new StreamReader(filePath, encoding, true)) {
                    string? line;
                    string sep = string.Empty;
                    while ((line = await reader.ReadLineAsync()) != null) {
                        fileData += sep + line;
                        sep = Environment.NewLine;
                    }
                }
                return fileData;
            } catch {
                return null;
            }
        }
        /// <summary>
        /// 寫檔
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="filename"></param>
        /// <param name="encoding"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task WriteStreamFile(Environment.SpecialFolder folder, string filename, Encoding encoding, string data) {
            FileStream? stream = null;
            try {
                if (string.IsNullOrWhiteSpace(filename)) return;

                // 檢測檔案路徑
                string filePath = Path.Combine(GetSpecialFolder(folder), filename);

                // Only opening the stream runs on the pool; FileMode.Create truncates an existing
                // file or creates a new one.
                await Task.Run(() => {
                    stream = new FileStream(filePath, FileMode.Create);
                });
                // Disposing the writer also disposes the stream, so the later Dispose in finally
                // is a second, harmless call.
                using (StreamWriter writer = new StreamWriter(stream, encoding)) {
                    await writer.WriteAsync(data);
                }
            } finally {
                stream?.Dispose();
            }
        }

        #region 相同 特別是 Android 部分怪怪的无法使用内部路径
        /// <summary>
        /// 在預設資料夾  寫檔
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="encoding"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task WriteStreamFile(string filename, Encoding encoding, string data) {
            await WriteStreamFile(FolderDefault, filename, encoding, data);
        }
        /// <summary>
        /// 在預設資料夾  讀取文字
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public async Task<string?> ReadStreamFile(string filename, Encoding encoding) {
            try {
                string? fileData = null;

                if (string.IsNullOrWhiteSpace(filename)) return fileData;

                // 檢測檔案路徑
                string? filePath = Path.Combine(GetSpecialFolder(FolderDefault), filename);
                if (filePath == null) return fileData;

                // 檢測檔案是否存在
                if (!File.Exists(filePath)) return fileData;

                // 讀取檔案
                fileData = string.Empty;
                using (StreamReader reader = new StreamReader(filePath, encoding, true)) {
                    string? line;
                    string sep = string.Empty;
                    while ((line = await reader.ReadLineAsync()) != null) {
                        fileData += sep + line;
                        sep = Environment.NewLine;
                    }
                }
                return fileData;
            } catch {
                return null;
            }
        }
        #endregion

        /// <summary>
        /// 在指定資料夾  儲存純文字檔
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="filename"></param>
        /// <param name="data"></param>
        public async Task SaveFile(Environment.SpecialFolder folder, string filename, string data) {
            // 檢測檔案路徑
            string filePath = Path.Combine(GetSpecialFolder(folder), filename);

            // 寫檔
            using (StreamWriter writer = File.CreateText(filePath)) {
                // WriteLineAsync appends a line break after data, which ReadFile drops again; line
                // breaks inside data come back as Environment.NewLine.
                await writer.WriteLineAsync(data);
            }
        }
        /// <summary>
        /// 指定資料夾  刪除檔案
        /// </summary>
        /// <param name="folder">Enum : 指定資料夾類別, root = SpecialFolder.MyDocuments</param>
        /// <param name="filename">a filename, example: test.json</param>
        public void DeleteFile(Environment.SpecialFolder folder, string filename) {
            try {
                if (string.IsNullOrWhiteSpace(filename)) return;

                // 檢測檔案路徑
                string? filePath = Path.Combine(GetSpecialFolder(folder), filename);
                if (filePath == null) return;

                // 檢測檔案是否存在
                if (!File.Exists(filePath)) return;

                // Exceptions from Delete, such as access denied or a locked file, reach the
                // caller; the empty finally catches nothing.
                File.Delete(filePath);
            } finally {
            }
        }
        /// <summary>
        /// 在指定資料夾  讀取文字檔
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public async Task<string?> ReadTextFile(Environment.SpecialFolder folder, string filename) {
            string? fileData = null;

            if (string.IsNullOrWhiteSpace(filename)) return fileData;

            // 檢測檔案路徑
            string? filePath = Path.Combine(GetSpecialFolder(folder), filename);
            if (filePath == null) return fileData;

            // 檢測檔案是否存在
            if (!File.Exists(filePath)) return fileData;

            // 讀取檔案
            await Task.Run(() => {
                // Concatenating with string.Empty turns a null result into an empty string, so an
                // existing file always gives a non-null value, and read errors give an empty
                // string too.
                fileData = string.Empty + ReadTextNoBom(filePath, Encoding.UTF8);
            });
            return fileData;
        }

        /// <summary>
        /// 在指定資料夾  儲存純文字檔
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="filename"></param>
        /// <param name="data"></param>
        public async Task SaveTextFile(Environment.SpecialFolder folder, string filename, string data) {
            // 寫檔
            await Task.Run(() => {
                // Runs synchronously inside Task.Run despite the name; a blank combined path makes
                // it return without writing.
                WriterTextAsync(Path.Combine(GetSpecialFolder(folder), filename), data, Encoding.UTF8);
            });
        }
        /// <summary>
        /// 相同於 Path.Combine, 但組合成 In Android Environment 可用的格式
        /// </summary>
        /// <param name="root"></param>
        /// <param name="subPath"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string Combine(Environment.SpecialFolder root, string subPath, string filename) {
            // A rooted subPath or filename drops every part to its left, because Path.Combine does
            // this.
            return Path.Combine(Path.Combine(GetSpecialFolder(root), subPath), filename);
        }
        /// <summary>
        /// 相同於 Path.Combine, 但組合成 In Android Environment 可用的格式
        /// </summary>
        /// <param name="root"></param>
        /// <param name="subPath"></param>
        /// <returns></returns>
        public string Combine(Environment.SpecialFolder root, string subPath) {
            return Path.Combine(GetSpecialFolder(root), subPath);
        }

        /// <summary>
        /// 在指定資料夾  檢測檔名是否已存在
        /// </summary>
        /// <param name="root"></param>
        /// <param name="subPath"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public async Task<bool> IsFileExist(Environment.SpecialFolder root, string subPath, string filename) {
            bool isFileExist = false;

            await Task.Run(() => {
                // 檢測檔案路徑
                string file = Combine(root, subPath, filename);

                // 檢測檔案
                isFileExist = File.Exists(file);
                DB.WriteLine("IsFileExist: " + file + ", Exist: " + isFileExist.ToString());
            });
            return isFileExist;
        }

        /// <summary>
        /// 在指定資料夾  讀取文字
        /// </summary>
        /// <param name="root"></param>
        /// <param name="subPath"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public async Task<string?> ReadFile(Environment.SpecialFolder root, string subPath, string filename) {
            try {
                string? fileData = null;

                if (string.IsNullOrWhiteSpace(filename)) return fileData;

                // 檢測檔案路徑
                string? filePath = Combine(root, subPath, filename);

                // 檢測檔案是否存在
                if (!File.Exists(filePath)) {
                    return fileData;
                }

                // 讀取檔案
                fileData = string.Empty;
                // Same line-joining rule as the folder overload; a null subPath makes Combine
                // throw, and the catch turns that into null.
                using (StreamReader reader = new StreamReader(filePath, true)) {
                    string? line;
                    string sep = string.Empty;
                    while ((line = await reader.ReadLineAsync()) != null) {
                        fileData += sep + line;
                        sep = Environment.NewLine;
                    }
                }
                return fileData;
            } catch {
                return null;
            }
        }
        /// <summary>
        /// 在指定資料夾  儲存純文字檔
        /// </summary>
        /// <param name="root"></param>
        /// <param name="subPath"></param>
        /// <param name="filename"></param>
        /// <param name="data"></param>
        public async Task SaveFile(Environment.SpecialFolder root, string subPath, string filename, string data) {
            // 檢測檔案路徑
            string filePath = Combine(root, subPath, filename);

            // 寫檔
            using (StreamWriter writer = File.CreateText(filePath)) {
                await writer.WriteLineAsync(data);
            }
        }
        /// <summary>
        /// 指定資料夾  刪除檔案
        /// </summary>
        /// <param name="root">Enum : 資料夾, root = SpecialFolder.MyDocuments</param>
        /// <param name="subPath">a path, example: /www-not-public/</param>
        /// <param name="filename">a filename, example: test.json</param>
        public void DeleteFile(Environment.SpecialFolder root, string subPath, string filename) {
            try {
                if (string.IsNullOrWhiteSpace(filename)) return;

                // 檢測檔案路徑
                string? filePath = Combine(root, subPath, filename);

                // 檢測檔案是否存在
                if (!File.Exists(filePath)) return;

                File.Delete(filePath);
            } finally {
            }
        }

        /// <summary>
        /// 在指定資料夾  讀取文字檔
        /// </summary>
        /// <param name="root"></param>
        /// <param name="subPath"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public async Task<string?> ReadTextFile(Environment.SpecialFolder root, string subPath, string filename) {
            string? fileData = null;

            if (string.IsNullOrWhiteSpace(filename)) return fileData;

            // 檢測檔案路徑
            string? filePath = Combine(root, subPath, filename);

            // 檢測檔案是否存在
            if (!File.Exists(filePath)) return fileData;

            // 讀取檔案
            await Task.Run(() => {
                // Reads the whole file with its line breaks as stored, unlike ReadFile.
                fileData = string.Empty + ReadTextNoBom(filePath, Encoding.UTF8);
            });
            return fileData;
        }

        /// <summary>
        /// 在指定資料夾  儲存純文字檔
        /// </summary>
        /// <param name="root"></param>
        /// <param name="subPath"></param>
        /// <param name="filename"></param>
        /// <param name="data"></param>
        public async Task SaveTextFile(Environment.SpecialFolder root, string subPath, string filename, string data) {
            await Task.Run(() => {
                WriterTextAsync(Combine(root, subPath, filename), data, Encoding.UTF8);
            });
        }
        #endregion

        #region 在預設資料夾, 修改檔案
        /// <summary>
        /// 在預設資料夾  檢測檔名是否已存在
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public async Task<bool> IsFileExist(string filename) {
            bool isFileExist = false;

            // Unlike the other overloads, this one does not write to the log.
            await Task.Run(() => {
                // 檢測檔案路徑
                string file = Path.Combine(GetSpecialFolder(FolderDefault), filename);

                // 檢測檔案
                isFileExist = File.Exists(file);
            });
            return isFileExist;
        }

        /// <summary>
        /// 在預設資料夾  讀取純文字檔
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public async Task<string?> ReadFile(string filename) {
            try {
                string? fileData = null;

                if (string.IsNullOrWhiteSpace(filename)) return fileData;

                // 檢測檔案路徑
                string? filePath = Path.Combine(GetSpecialFolder(FolderDefault), filename);
                if (filePath == null) return fileData;

                // 檢測檔案是否存在
                if (!File.Exists(filePath)) return fileData;

                // 讀取檔案
                fileData = string.Empty;
                using (StreamReader reader = new StreamReader(filePath, true)) {
                    string? line;
                    string sep = string.Empty;
                    while ((line = await reader.ReadLineAsync()) != null) {
                        fileData += sep + line;
                        sep = Environment.NewLine;
                    }
                }
                return fileData;
            } catch {
                return null;
            }
        }
        /// <summary>
        /// 在預設資料夾  儲存純文字檔
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="data"></param>
        public async Task SaveFile(string filename, string data) {
            // 檢測檔案路徑
            string filePath = Path.Combine(GetSpecialFolder(FolderDefault), filename);

            // 寫檔
            using (StreamWriter writer = File.CreateText(filePath)) {
                await writer.WriteLineAsync(data);
            }
        }
        /// <summary>
        /// 預設資料夾  刪除檔案
        /// </summary>
        /// <param name="filename">Enum : 資料夾, root = SpecialFolder.MyDocuments</param>
        public void DeleteFile(string filename) {
            try {
                if (string.IsNullOrWhiteSpace(filename)) return;

                // 檢測檔案路徑
                string? filePath = Path.Combine(GetSpecialFolder(FolderDefault), filename);
                if (filePath == null) return;

                // 檢測檔案是否存在
                if (!File.Exists(filePath)) return;

                File.Delete(filePath);
            } finally {
            }
        }
        /// <summary>
        /// 讀取文字檔
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public async Task<string?> ReadTextFile(string filename) {
            string? fileData = null;

            if (string.IsNullOrWhiteSpace(filename)) return fileData;

            // 檢測檔案路徑
            string? filePath = Path.Combine(GetSpecialFolder(FolderDefault), filename);
            if (filePath == null) return fileData;

            // 檢測檔案是否存在
            if (!File.Exists(filePath)) return fileData;

            // 讀取檔案
            await Task.Run(() => {
                fileData = string.Empty + ReadTextNoBom(filePath, Encoding.UTF8);
            });
            return fileData;
        }

        /// <summary>
        /// 儲存純文字檔
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="data"></param>
        public async Task SaveTextFile(string filename, string data) {
            await Task.Run(() => {
                WriterTextAsync(Path.Combine(GetSpecialFolder(FolderDefault), filename), data, Encoding.UTF8);
            });
        }
        #endregion

        #region 檔案存取
        /// <summary>
        /// 在指定資料夾  檢測資料夾是否已存在
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        public async Task<bool> IsRootExist(Environment.SpecialFolder root) {
            bool isRootExist = false;

            await Task.Run(() => {
                // 檢測根資料夾
                string dir = GetSpecialFolder(root);

                // 檢測資料夾
                isRootExist = Directory.Exists(dir);
            });
            return isRootExist;
        }

        /// <summary>
        /// 在指定資料夾  檢測資料夾是否已存在
        /// </summary>
        /// <param name="root"></param>
        /// <param name="folder"></param>
        /// <returns></returns>
        public async Task<bool> IsFolderExist(Environment.SpecialFolder root, string folder) {
            // The root must exist first; a blank folder then reports the root's own state.
            bool isRootExist = await IsRootExist(root);
            if (!isRootExist) return false;

            bool isFolderExist = false;
            if (string.IsNullOrWhiteSpace(folder)) return isRootExist;

            await Task.Run(() => {
                // 檢測根資料夾
                string dir = Path.Combine(GetSpecialFolder(root), folder);

                // 檢測資料夾
                isFolderExist = Directory.Exists(dir);
            });
            return isFolderExist;
        }

        /// <summary>
        /// 在指定資料夾  新增 兒童資料夾, 若資料夾已存在則傳回 null
        /// </summary>
        /// <param name="root"></param>
        /// <param name="folder"></param>
        /// <returns></returns>
        public async Task<DirectoryInfo?> CreateFolder(Environment.SpecialFolder root, string folder) {
            // Returns null both when the folder already exists and, with a blank name, when the
            // root exists; Directory.CreateDirectory would also create a missing root.
            if (await IsFolderExist(root, folder)) return null;

            DirectoryInfo? dir = null;

            await Task.Run(() => {
                // 檢測兒童資料夾
                string childDir = Path.Combine(GetSpecialFolder(root), folder);

                // 資料夾不存在, 新增資料夾
                dir = Directory.CreateDirectory(childDir);
            });

            return dir;
        }
        #endregion

        #region 在指定資料夾, 修改資料夾名稱
        /// <summary>
        /// 在指定資料夾 組合資料夾路徑
        /// </summary>
        /// <param name="root"></param>
        /// <param name="folderName"></param>
        /// <returns></returns>
        public string CombineDirectory(Environment.SpecialFolder root, string folderName) {
            return Path.Combine(GetSpecialFolder(root), folderName);
        }

        /// <summary>
        /// 在指定資料夾 檢測指定檔名和新檔名, 並且新檔名是否已存在, 若不存在則修改指定檔名為新檔名.
        /// 先寫入完成新檔再刪除舊檔, 避免檔名存在時, 直接更名的錯誤狀況.
        /// </summary>
        /// <param name="root"></param>
        /// <param name="oldFolderName">指定檔名</param>
        /// <param name="newFolderName">新檔名</param>
        /// <returns>新檔名路徑</returns>
        public string RenameDirectory(Environment.SpecialFolder root, string oldFolderName, string newFolderName) {
            string oldFolderNamePath = CombineDirectory(root, oldFolderName);
            string newFolderNamePath = CombineDirectory(root, newFolderName);
            // Moves only when the old folder exists and the new name is free; the new path is
            // returned either way, so callers must check Directory.Exists themselves.
            if (!string.IsNullOrWhiteSpace(oldFolderName) && Directory.Exists(oldFolderNamePath) && !Directory.Exists(newFolderNamePath))// source - oldFileName
                Directory.Move(oldFolderNamePath, newFolderNamePath);// target - newFileName

            return newFolderNamePath;
        }

        /// <summary>
        /// 在指定資料夾 檢測指定檔名和新檔名, 並且兌換檔名(刪除後再更名)
        /// 先寫入完成新檔再刪除舊檔, 避免檔名存在時, 直接更名的錯誤狀況.
        /// </summary>
        /// <param name="root"></param>
        /// <param name="oldFileName">指定檔名</param>
        /// <param name="newFileName">新檔名</param>
        /// <param name="deleteOldFile">刪除舊檔</param>
        /// <returns>新檔名路徑</returns>
        public string RenameFile(Environment.SpecialFolder root, string oldFileName, string newFileName, bool deleteOldFile = true) {
            string oldFileNamePath = CombineDirectory(root, oldFileName);
            string newFileNamePath = CombineDirectory(root, newFileName);
            if (File.Exists(oldFileNamePath)) {
                //source - oldFileName
                //target - newFileName
                File.Copy(oldFileNamePath, newFileNamePath, true);
                // v.1 先寫入完成才刪除
                if (deleteOldFile) File.Delete(oldFileNamePath);
            }
            return newFileNamePath;
        }

        /// <summary>
        /// 在指定資料夾 檢測指定檔名和新檔名, 並且兌換檔名(刪除後再更名)
        /// 先寫入完成新檔再刪除舊檔, 避免檔名存在時, 直接更名的錯誤狀況.
        /// </summary>
        /// <param name="root"></param>
        /// <param name="subPath"></param>
        /// <param name="oldFileName">指定檔名</param>
        /// <param name="newFileName">新檔名</param>
        /// <param name="deleteOldFile">刪除舊檔</param>
        /// <returns>新檔名路徑</returns>
        public string RenameFile(Environment.SpecialFolder root, string subPath, string oldFileName, string newFileName, bool deleteOldFile = true) {
            // The source stays in place when deleteOldFile is false, which leaves two copies.
            string oldFileNamePath = Combine(root, subPath, oldFileName);
            string newFileNamePath = Combine(root, subPath, newFileName);
            if (File.Exists(oldFileNamePath)) {
                //source - oldFileName
                //target - newFileName
                File.Copy(oldFileNamePath, newFileNamePath, true);
                // v.1 先寫入完成才刪除
                if (deleteOldFile) File.Delete(oldFileNamePath);
            }
            return newFileNamePath;
        }

        #endregion

        #region 在指定資料夾, 取得檔名清單
        /// <summary>
        /// 在指定資料夾  取得檔名清單
        /// </summary>
        /// <param name="root"></param>
        /// <param name="subPath"></param>
        /// <returns></returns>
        public async Task<List<string>> GetFilenameList(Environment.SpecialFolder root, string subPath) {
            // A missing folder gives an empty list instead of reaching Directory.GetFiles.
            if (!await IsFolderExist(root, subPath)) return new List<string>();

            // 檢測檔案路徑
            string filePath = Combine(root, subPath);

            // 讀取檔名清單
            List<string> list = new();
            // Full paths are returned, not bare names, in whatever order the file system lists
            // them; subfolders are left out.
            foreach (string filename in Directory.GetFiles(filePath)) {
                list.Add(filename.Trim());
            }
            return list;
        }
        #endregion

    }
}
