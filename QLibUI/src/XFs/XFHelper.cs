using DefineLibs.Classes;
using DefineLibs.EnumDefines;
using DefineLibs.IFaceDefines;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using QLibUI.Utils.UIs;
using QLibUI.Utils.Webs;

namespace QLibUI.Utils.XFs
{
    /// <summary>
    /// Xamarin.Form 在 Android, Windows 平台的幫手
    /// </summary>
    public class XFHelper
    {
        /// <summary>
        /// 移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數
        /// </summary>
        /// <returns>IUwpFiles</returns>
        [Obsolete("移除因編譯出現問題", true)]
        protected IUwpFiles? DependencyServiceGet()
        {
            // NewInstance returns a new object on each call instead of a shared one.
            return DependencyService.Get<IUwpFiles>(DependencyFetchTarget.NewInstance);
        }

        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task<bool> IsPlatformFileExist(string filename)
        {
            bool result;
            // Marked obsolete with error=true, so any call to this method fails to compile.
            if (Device.RuntimePlatform == Device.WinUI)
            {
                var wndFilesMethod = DependencyServiceGet();
                result = await wndFilesMethod.IsFileExist(filename);
            }
            else
            {
                result = await new SpecialFiles().IsFileExist(filename);
            }
            return result;
        }

        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task<string> ReadPlatformTextFile(string filename)
        {
            if (Device.RuntimePlatform == Device.WinUI)
            {
                var wndFilesMethod = DependencyServiceGet();
                return await wndFilesMethod.ReadTextFile(filename);
            }
            else
            {
                return await new SpecialFiles().ReadTextFile(filename);
            }
        }

        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task WritePlatformTextFile(string filename, string data)
        {
            if (Device.RuntimePlatform == Device.WinUI)
            {
                var wndFilesMethod = DependencyServiceGet();
                await wndFilesMethod.SaveTextFile(filename, data);
            }
            else
            {
                await new SpecialFiles().SaveTextFile(filename, data);
            }
        }

        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task DeletePlatformFile(string filename)
        {
            if (Device.RuntimePlatform == Device.WinUI)
            {
                var wndFilesMethod = DependencyServiceGet();
                await wndFilesMethod.DeleteFile(filename);
            }
            else
            {
                // Not awaited here, unlike the WinUI branch.
                new SpecialFiles().DeleteFile(filename);
            }
        }

        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task<bool> IsPlatformFileExist(UwpFolder uwpFolder, Environment.SpecialFolder spfolder, string filename)
        {
            bool result;
            if (Device.RuntimePlatform == Device.WinUI)
            {
                var wndFilesMethod = DependencyServiceGet();
                result = await wndFilesMethod.IsFileExist(uwpFolder, filename);
            }
            else
            {
                result = await new SpecialFiles().IsFileExist(spfolder, filename);
            }
            return result;
        }

        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task<string> ReadPlatformTextFile(UwpFolder uwpFolder, Environment.SpecialFolder spfolder, string filename)
        {
            if (Device.RuntimePlatform == Device.WinUI)
            {
                var wndFilesMethod = DependencyServiceGet();
                return await wndFilesMethod.ReadTextFile(uwpFolder, filename);
            }
            else
            {
                return await new SpecialFiles().ReadTextFile(spfolder, filename);
            }
        }

        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task WritePlatformTextFile(UwpFolder uwpFolder, Environment.SpecialFolder spfolder, string filename, string data)
        {
            if (Device.RuntimePlatform == Device.WinUI)
            {
                var wndFilesMethod = DependencyServiceGet();
                await wndFilesMethod.SaveTextFile(uwpFolder, filename, data);
            }
            else
            {
                await new SpecialFiles().SaveTextFile(spfolder, filename, data);
            }
        }

        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task DeletePlatformFile(UwpFolder uwpFolder, Environment.SpecialFolder spfolder, string filename)
        {
            if (Device.RuntimePlatform == Device.WinUI)
            {
                var wndFilesMethod = DependencyServiceGet();
                await wndFilesMethod.DeleteFile(uwpFolder, filename);
            }
            else
            {
                new SpecialFiles().DeleteFile(spfolder, filename);
            }
        }

        /// <summary>
        /// 檔名是否存在, 有平台確認, 需要兩個 Dependency Service 的函數 IUwpFiles
        /// </summary>
        /// <param name="filename">檔名</param>
        /// <returns></returns>
        public static async Task<bool> IsPlatformFileExist(IWndFiles uwpFiles, string filename)
        {
            bool result;
            // WinUI uses the given IWndFiles; every other platform uses a new SpecialFiles, so
            // uwpFiles may be null off Windows.
            if (AppHelper.Platforms.WinUI)
            {
                result = await uwpFiles.IsFileExist(filename);
            }
            else
            {
                result = await new SpecialFiles().IsFileExist(filename);
            }
            return result;
        }

        /// <summary>
        /// 讀取檔案, 有平台確認, 需要兩個 Dependency Service 的函數 IUwpFiles
        /// </summary>
        /// <param name="filename">設定檔名</param>
        /// <returns></returns>
        public static async Task<string> ReadPlatformTextFile(IWndFiles uwpFiles, string filename)
        {
            if (AppHelper.Platforms.WinUI)
            {
                return await uwpFiles.ReadTextFile(filename);
            }
            else
            {
                return await new SpecialFiles().ReadTextFile(filename);
            }
        }

        /// <summary>
        /// 存出檔案, 有平台確認, 需要兩個 Dependency Service 的函數 IUwpFiles
        /// </summary>
        /// <param name="filename">設定檔名</param>
        public static async Task WritePlatformTextFile(IWndFiles uwpFiles, string filename, string data)
        {
            if (AppHelper.Platforms.WinUI)
            {
                await uwpFiles.SaveTextFile(filename, data);
            }
            else
            {
                await new SpecialFiles().SaveTextFile(filename, data);
            }
        }

        /// <summary>
        /// 讀取檔案 (非空模式), 有平台確認, 需要兩個 Dependency Service 的函數 IUwpFiles
        /// </summary>
        /// <param name="filename">設定檔名</param>
        /// <param name="encoding">檔案編碼型態</param>
        /// <returns></returns>
        public static async Task<string> ReadStreamFile(IWndFiles uwpFiles, string filename, System.Text.Encoding encoding)
        {
            // On WinUI the encoding is ignored and ReadTextFile is used.
            if (AppHelper.Platforms.WinUI)
            {
                return await uwpFiles.ReadTextFile(filename);
            }
            return await new SpecialFiles().ReadStreamFile(filename, encoding);
        }

        /// <summary>
        /// 存出檔案 (非空模式), 有平台確認, 需要兩個 Dependency Service 的函數 IUwpFiles
        /// </summary>
        /// <param name="filename">設定檔名</param>
        /// <param name="encoding">檔案編碼型態</param>
        public static async Task WriteStreamFile(IWndFiles uwpFiles, string filename, System.Text.Encoding encoding, string data)
        {
            if (AppHelper.Platforms.WinUI)
            {
                // On WinUI the encoding is ignored.
                await uwpFiles.SaveTextFile(filename, data);
            }
            else
            {
                await new SpecialFiles().WriteStreamFile(filename, encoding, data);
            }
        }

        /// <summary>
        /// 刪除檔案, 有平台確認, 需要兩個 Dependency Service 的函數 IUwpFiles
        /// </summary>
        /// <param name="filename">檔名</param>
        public static async Task DeletePlatformFile(IWndFiles uwpFiles, string filename)
        {
            if (AppHelper.Platforms.WinUI)
            {
                await uwpFiles.DeleteFile(filename);
            }
            else
            {
                // A synchronous delete on non-Windows platforms; the Task completes once it
                // returns.
                new SpecialFiles().DeleteFile(filename);
            }
        }

        /// <summary>
        /// 檔名是否存在(帶特殊檔案夾類型), 有平台確認, 需要兩個 Dependency Service 的函數 IUwpFiles
        /// </summary>
        /// <param name="uwpFolder">Windows 下為 UWP Global 各作用服務檔案夾類型</param>
        /// <param name="spfolder">Android 下的檔案夾類型 </param>
        /// <param name="filename">檔名</param>
        /// <returns></returns>
        public static async Task<bool> IsPlatformFileExist(IWndFiles uwpFiles, WndFolderEnums uwpFolder, Environment.SpecialFolder spfolder, string filename)
        {
            bool result;
            if (AppHelper.Platforms.WinUI)
            {
                // uwpFolder is used only on WinUI and spfolder only elsewhere; the unused one is
                // ignored.
                result = await uwpFiles.IsFileExist(uwpFolder, filename);
            }
            else
            {
                result = await new SpecialFiles().IsFileExist(spfolder, filename);
            }
            return result;
        }

        /// <summary>
        /// 讀取檔案(帶特殊檔案夾類型.), 有平台確認, 需要兩個 Dependency Service 的函數 IUwpFiles
        /// </summary>
        /// <param name="uwpFolder">Windows 下為 UWP Global 各作用服務檔案夾類型</param>
        /// <param name="spfolder">Android 下的檔案夾類型 </param>
        /// <param name="filename">設定檔名</param>
        /// <returns></returns>
        public static async Task<string> ReadPlatformTextFile(IWndFiles uwpFiles, WndFolderEnums uwpFolder, Environment.SpecialFolder spfolder, string filename)
        {
            if (AppHelper.Platforms.WinUI)
            {
                return await uwpFiles.ReadTextFile(uwpFolder, filename);
            }
            else
            {
                return await new SpecialFiles().ReadTextFile(spfolder, filename);
            }
        }

        /// <summary>
        /// 存出檔案(帶特殊檔案夾類型.), 有平台確認, 需要兩個 Dependency Service 的函數 IUwpFiles
        /// </summary>
        /// <param name="uwpFolder">Windows 下為 UWP Global 各作用服務檔案夾類型</param>
        /// <param name="spfolder">Android 下的檔案夾類型 </param>
        /// <param name="filename">設定檔名</param>
        public static async Task WritePlatformTextFile(IWndFiles uwpFiles, WndFolderEnums uwpFolder, Environment.SpecialFolder spfolder, string filename, string data)
        {
            if (AppHelper.Platforms.WinUI)
            {
                await uwpFiles.SaveTextFile(uwpFolder, filename, data);
            }
            else
            {
                await new SpecialFiles().SaveTextFile(spfolder, filename, data);
            }
        }

        /// <summary>
        /// 刪除檔案, 有平台確認, 需要兩個 Dependency Service 的函數 IUwpFiles
        /// </summary>
        /// <param name="uwpFolder">Windows 下為 UWP Global 各作用服務檔案夾類型</param>
        /// <param name="spfolder">Android 下的檔案夾類型 </param>
        /// <param name="filename">設定檔名</param>
        public static async Task DeletePlatformFile(IWndFiles uwpFiles, WndFolderEnums uwpFolder, Environment.SpecialFolder spfolder, string filename)
        {
            if (AppHelper.Platforms.WinUI)
            {
                await uwpFiles.DeleteFile(uwpFolder, filename);
            }
            else
            {
                new SpecialFiles().DeleteFile(spfolder, filename);
            }
        }

        /// <summary>
        /// 確定網路是否有連線
        /// </summary>
        /// <returns>確認是否</returns>
        public static bool IsNetConnected()
        {
            // Makes a new XFNet on every call.
            XFNet xfNet = new();
            return xfNet.IsNetConnected();
        }

        /// <summary>
        /// 確定是否 Wifi 有連線
        /// </summary>
        /// <returns>確認是否</returns>
        public static bool IsWifiConnected()
        {
            XFNet xfNet = new();
            return xfNet.IsWifiConnected();
        }

        /// <summary>
        /// 檢查剪貼簿可否貼上文字的狀態 
        /// <para>   Default = 否 (False)</para>
        /// </summary>
        /// <returns>檢查剪貼簿可否貼上文字的狀態</returns>
        public static bool IsClipboardHasText()
        {
            return Clipboard.HasText;
        }

        /// <summary>
        /// 從剪貼簿複製文字
        /// </summary>
        /// <returns>剪貼簿的文字內容</returns>
        public static async Task<string> GetClipboardTextAsync()
        {
            return await Clipboard.GetTextAsync();
        }

        /// <summary>
        /// 發送文字到剪貼簿中
        /// </summary>
        /// <param name="src">發送內容</param>
        public static async Task SetClipboardTextAsync(string src)
        {
            await Clipboard.SetTextAsync(src);
        }

        /// <summary>
        /// 分享文字內容到各 App
        /// </summary>
        /// <param name="title">分享選單標題</param>
        /// <param name="text">分享內容文字</param>
        /// <param name="subject">分享對象(主題)</param>
        public static async Task ShareText(string title, string text, string subject)
        {
            var request = new ShareTextRequest
            {
                Text = text
            };
            // Title and Subject are set after the initializer; their effect depends on the
            // platform share sheet.
            request.Title = title;
            request.Subject = subject;
            await Share.RequestAsync(request);
        }

        /// <summary>
        /// 分享連結內容到各 App
        /// </summary>
        /// <param name="title">分享選單標題</param>
        /// <param name="uri">連結內容</param>
        /// <param name="subject">分享對象(主題)</param>
        public static async Task ShareUri(string title, string uri, string subject)
        {
            var request = new ShareTextRequest
            {
                Uri = uri
            };
            request.Title = title;
            request.Subject = subject;
            await Share.RequestAsync(request);
        }

        /// <summary>
        /// App 關閉確認
        /// </summary>
        /// <param name="page">頁面 ContentPage, 通常就是 this</param>
        /// <param name="msgTitle">顯示的離開 APP 的標題字串</param>
        /// <param name="msg">顯示的離開 APP 的描述字串</param>
        /// <param name="comfirmButton">顯示的離開 APP 按鈕的文字</param>
        /// <param name="noComfirmButton">顯示的取消離開 APP 按鈕的文字</param>
        /// <param name="pageOnBackButtonPressed">回傳 Android home 鍵做 true, else 做 false</param>
        /// <param name="pageBaseOnBackButtonPressed">回傳 base.OnBackButtonPressed();</param>
        /// <param name="userOnCloseFunc">退出時可自動執行的 user function( ex : QLibUI.Utils.SecureCrypt.AesCrypt 的位元數和 SecureKey 記憶體釋放的方法 )</param>
        /// <returns>離開 APP 的判斷結果</returns>
        public static bool OnCloseApp(ContentPage page, string msgTitle, string msg, string comfirmButton, string noComfirmButton, Func<bool> pageOnBackButtonPressed, Func<bool> pageBaseOnBackButtonPressed, Func<Task> userOnCloseFunc)
        {
            // Same as the full overload with finlishAndroid set to false.
            return OnCloseApp(page, false, msgTitle, msg, comfirmButton, noComfirmButton, pageOnBackButtonPressed, pageBaseOnBackButtonPressed, userOnCloseFunc);
        }

        /// <summary>
        /// App 關閉確認
        /// </summary>
        /// <param name="page">頁面 ContentPage, 通常就是 this</param>
        /// <param name="finlishAndroid">通常要用在 Android 去使用, 確保 App 關閉完美, default = false</param>
        /// <param name="msgTitle">顯示的離開 APP 的標題字串</param>
        /// <param name="msg">顯示的離開 APP 的描述字串</param>
        /// <param name="comfirmButton">顯示的離開 APP 按鈕的文字</param>
        /// <param name="noComfirmButton">顯示的取消離開 APP 按鈕的文字</param>
        /// <param name="pageOnBackButtonPressed">回傳 Android home 鍵做 true, else 做 false</param>
        /// <param name="pageBaseOnBackButtonPressed">回傳 base.OnBackButtonPressed();</param>
        /// <param name="userOnCloseFunc">退出時可自動執行的 user function( ex : QLibUI.Utils.SecureCrypt.AesCrypt 的位元數和 SecureKey 記憶體釋放的方法 )</param>
        /// <returns>離開 APP 的判斷結果</returns>
        public static bool OnCloseApp(ContentPage page, bool finlishAndroid, string msgTitle, string msg, string comfirmButton, string noComfirmButton, Func<bool> pageOnBackButtonPressed, Func<bool> pageBaseOnBackButtonPressed, Func<Task> userOnCloseFunc)
        {
            // The dialog runs on the main thread and is not awaited, so this method usually
            // returns true before the user answers; the later change to false does not reach the
            // caller in that case.
            bool result = true;
            UIHelper.UIMainThread(async () =>
            {
                // DisplayAlert returns true for the confirm button and false for the cancel
                // button.
                bool status = await page.DisplayAlert(msgTitle, msg, comfirmButton, noComfirmButton);
                if (status)
                {
                    // The user's cleanup runs before the page callback and before the app is
                    // closed.
                    if (userOnCloseFunc != null) { await userOnCloseFunc(); }
                    pageOnBackButtonPressed();
                    pageBaseOnBackButtonPressed();
                    result = false;
                    if (AppHelper.Platforms.Android)
                    {
                        // When no IAndroidMethods is registered, nothing is closed on Android.
                        if (DependencyService.Get<IAndroidMethods>() is { } services)
                        {
                            if (finlishAndroid) { services.CloseApp(true); } else { services.CloseApp(); }
                        }
                    }
                    else
                    {
                        // Non-Android platforms close the main window and then release the process
                        // object.
                        System.Diagnostics.Process.GetCurrentProcess().CloseMainWindow();
                        System.Diagnostics.Process.GetCurrentProcess().Close();
                    }
                }
            });
            return result;
        }

        /// <summary>
        /// 讀出 SteamText 字串
        /// </summary>
        /// <param name="s">輸入 Steam</param>
        /// <param name="encoding">編碼方式</param>
        /// <returns>字串</returns>
        public static string ReadSteamText(Stream s, System.Text.Encoding encoding)
        {
            string result = string.Empty;
            // Disposing the reader also disposes the stream s passed in, so the caller cannot use
            // it afterwards.
            using (StreamReader sr = new(s, encoding))
            {
                result = sr.ReadToEnd();
            }
            return result;
        }
    }
}
