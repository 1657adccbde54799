/*
 * Routes file access, connectivity, clipboard, sharing and app closing through static helpers that
 * choose an implementation by platform. The class carries Obsolete with error set to true, so any
 * reference to it stops compilation, and its instance methods are marked the same way. File
 * helpers send WinUI calls to an IUwpFiles and every other platform to a new SpecialFiles. The
 * instance methods resolve that IUwpFiles through DependencyService, while the static ones take it
 * from the caller. The remaining helpers forward to XFNet, the MAUI Clipboard and Share APIs, and
 * a confirmation dialog that closes the app.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using DefineLibs.Classes;
using DefineLibs.EnumDefines;
using DefineLibs.IFaceDefines;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using QLibUI.Utils.UIs;
using QLibUI.Utils.Webs;

namespace QLibUI.Utils.XFs
{
    [Obsolete("Maui Backup not used", true)]
    public class XFHelperOld
    {
        [Obsolete("移除因編譯出現問題", true)]
        protected IUwpFiles DependencyServiceGet()
        {
            // NewInstance makes DependencyService build a fresh IUwpFiles object on each call
            // instead of returning a shared one.
            return DependencyService.Get<IUwpFiles>(DependencyFetchTarget.NewInstance);
        }

        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task<bool> IsPlatformFileExist(string filename)
        {
            bool exist = default(bool);
            // The platform is matched by comparing Device.RuntimePlatform with the literal
            // "WinUI", whereas the static overloads below use AppHelper.Platforms.WinUI.
            if (Device.RuntimePlatform == "WinUI")
            {
                exist = await DependencyServiceGet().IsFileExist(filename);
            }
            else
            {
                // A new SpecialFiles is built per call, and no state is carried between calls.
                SpecialFiles spfile = new SpecialFiles();
                exist = await spfile.IsFileExist(filename);
            }
            return exist;
        }

        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task<string> ReadPlatformTextFile(string filename)
        {
            if (Device.RuntimePlatform == "WinUI")
            {
                return await DependencyServiceGet().ReadTextFile(filename);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                return await spfile.ReadTextFile(filename);
            }
        }

        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task WritePlatformTextFile(string filename, string data)
        {
            if (Device.RuntimePlatform == "WinUI")
            {
                await DependencyServiceGet().SaveTextFile(filename, data);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                await spfile.SaveTextFile(filename, data);
            }
        }

        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task DeletePlatformFile(string filename)
        {
            // The WinUI deletion is awaited through IUwpFiles, while on other platforms
            // SpecialFiles.DeleteFile is called directly.
            if (Device.RuntimePlatform == "WinUI")
            {
                await DependencyServiceGet().DeleteFile(filename);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                spfile.DeleteFile(filename);
            }
        }

        /// <summary>
        /// Only one of the two folder arguments is used: uwpFolder on WinUI and spfolder elsewhere.
        /// Callers pass both so the same call works on each platform.
        /// </summary>
        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task<bool> IsPlatformFileExist(UwpFolder uwpFolder, Environment.SpecialFolder spfolder, string filename)
        {
            bool exist = default(bool);
            if (Device.RuntimePlatform == "WinUI")
            {
                exist = await DependencyServiceGet().IsFileExist(uwpFolder, filename);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                exist = await spfile.IsFileExist(spfolder, filename);
            }
            return exist;
        }

        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task<string> ReadPlatformTextFile(UwpFolder uwpFolder, Environment.SpecialFolder spfolder, string filename)
        {
            if (Device.RuntimePlatform == "WinUI")
            {
                return await DependencyServiceGet().ReadTextFile(uwpFolder, filename);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                return await spfile.ReadTextFile(spfolder, filename);
            }
        }

        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task WritePlatformTextFile(UwpFolder uwpFolder, Environment.SpecialFolder spfolder, string filename, string data)
        {
            if (Device.RuntimePlatform == "WinUI")
            {
                await DependencyServiceGet().SaveTextFile(uwpFolder, filename, data);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                await spfile.SaveTextFile(spfolder, filename, data);
            }
        }

        [Obsolete("移除因編譯出現問題, 使用同名稱有 IUwpFiles 函數", true)]
        public async Task DeletePlatformFile(UwpFolder uwpFolder, Environment.SpecialFolder spfolder, string filename)
        {
            if (Device.RuntimePlatform == "WinUI")
            {
                await DependencyServiceGet().DeleteFile(uwpFolder, filename);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                spfile.DeleteFile(spfolder, filename);
            }
        }

        #region 可移除之舊函數

        /// <summary>
        /// The caller supplies the IUwpFiles, and it is touched only on WinUI, so other platforms
        /// may pass null.
        /// </summary>
        public static async Task<bool> IsPlatformFileExist(IUwpFiles uwpFiles, string filename)
        {
            bool exist = default(bool);
            if (AppHelper.Platforms.WinUI)
            {
                exist = await uwpFiles.IsFileExist(filename);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                exist = await spfile.IsFileExist(filename);
            }
            return exist;
        }

        public static async Task<string> ReadPlatformTextFile(IUwpFiles uwpFiles, string filename)
        {
            if (AppHelper.Platforms.WinUI)
            {
                return await uwpFiles.ReadTextFile(filename);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                return await spfile.ReadTextFile(filename);
            }
        }

        public static async Task WritePlatformTextFile(IUwpFiles uwpFiles, string filename, string data)
        {
            if (AppHelper.Platforms.WinUI)
            {
                await uwpFiles.SaveTextFile(filename, data);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                await spfile.SaveTextFile(filename, data);
            }
        }

        /// <summary>
        /// On WinUI the encoding argument is ignored and the file is read through ReadTextFile.
        /// Elsewhere SpecialFiles reads it with the given encoding.
        /// </summary>
        public static async Task<string> ReadStreamFile(IUwpFiles uwpFiles, string filename, Encoding encoding)
        {
            if (AppHelper.Platforms.WinUI)
            {
                return await uwpFiles.ReadTextFile(filename);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                return await spfile.ReadStreamFile(filename, encoding);
            }
        }

        /// <summary>
        /// Likewise, WinUI writes through SaveTextFile without using the encoding, while other
        /// platforms write through SpecialFiles with it.
        /// </summary>
        public static async Task WriteStreamFile(IUwpFiles uwpFiles, string filename, Encoding encoding, string data)
        {
            if (AppHelper.Platforms.WinUI)
            {
                await uwpFiles.SaveTextFile(filename, data);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                await spfile.WriteStreamFile(filename, encoding, data);
            }
        }

        public static async Task DeletePlatformFile(IUwpFiles uwpFiles, string filename)
        {
            if (AppHelper.Platforms.WinUI)
            {
                await uwpFiles.DeleteFile(filename);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                spfile.DeleteFile(filename);
            }
        }

        /// <summary>
        /// As in the instance overload, uwpFolder serves WinUI and spfolder serves the other
        /// platforms.
        /// </summary>
        public static async Task<bool> IsPlatformFileExist(IUwpFiles uwpFiles, UwpFolder uwpFolder, Environment.SpecialFolder spfolder, string filename)
        {
            bool exist = default(bool);
            if (AppHelper.Platforms.WinUI)
            {
                exist = await uwpFiles.IsFileExist(uwpFolder, filename);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                exist = await spfile.IsFileExist(spfolder, filename);
            }
            return exist;
        }

        public static async Task<string> ReadPlatformTextFile(IUwpFiles uwpFiles, UwpFolder uwpFolder, Environment.SpecialFolder spfolder, string filename)
        {
            if (AppHelper.Platforms.WinUI)
            {
                return await uwpFiles.ReadTextFile(uwpFolder, filename);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                return await spfile.ReadTextFile(spfolder, filename);
            }
        }

        public static async Task WritePlatformTextFile(IUwpFiles uwpFiles, UwpFolder uwpFolder, Environment.SpecialFolder spfolder, string filename, string data)
        {
            if (AppHelper.Platforms.WinUI)
            {
                await uwpFiles.SaveTextFile(uwpFolder, filename, data);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                await spfile.SaveTextFile(spfolder, filename, data);
            }
        }

        public static async Task DeletePlatformFile(IUwpFiles uwpFiles, UwpFolder uwpFolder, Environment.SpecialFolder spfolder, string filename)
        {
            if (AppHelper.Platforms.WinUI)
            {
                await uwpFiles.DeleteFile(uwpFolder, filename);
            }
            else
            {
                SpecialFiles spfile = new SpecialFiles();
                spfile.DeleteFile(spfolder, filename);
            }
        }

        public static bool IsNetConnected()
        {
            // A new XFNet per call is enough because XFNet holds no state.
            XFNet xfNet = new XFNet();
            return xfNet.IsNetConnected();
        }

        public static bool IsWifiConnected()
        {
            XFNet xfNet = new XFNet();
            return xfNet.IsWifiConnected();
        }

        /// <summary>
        /// These three helpers pass straight through to the MAUI Clipboard.
        /// </summary>
        public static bool IsClipboardHasText()
        {
            return Clipboard.HasText;
        }

        public static async Task<string> GetClipboardTextAsync()
        {
            return await Clipboard.GetTextAsync();
        }

        public static async Task SetClipboardTextAsync(string src)
        {
            await Clipboard.SetTextAsync(src);
        }

        public static async Task ShareText(string title, string text, string subject)
        {
            // Share.RequestAsync opens the system share sheet with this text, title and subject.
            var request = new ShareTextRequest
            {
                Text = text,
                Title = title,
                Subject = subject
            };
            await Share.RequestAsync(request);
        }

        public static async Task ShareUri(string title, string uri, string subject)
        {
            // The link goes in the request's Uri property and Text stays unset.
            var request = new ShareTextRequest
            {
                Uri = uri,
                Title = title,
                Subject = subject
            };
            await Share.RequestAsync(request);
        }

        /// <summary>
        /// Convenience overload that passes finlishAndroid as false, so the Android close always
        /// uses the parameterless CloseApp.
        /// </summary>
        public static bool OnCloseApp(ContentPage page, string msgTitle, string msg, string comfirmButton, string noComfirmButton,
            Func<bool> pageOnBackButtonPressed, Func<bool> pageBaseOnBackButtonPressed, Func<Task> userOnCloseFunc)
        {
            return OnCloseApp(page, false, msgTitle, msg, comfirmButton, noComfirmButton, pageOnBackButtonPressed, pageBaseOnBackButtonPressed, userOnCloseFunc);
        }

        public static bool OnCloseApp(ContentPage page, bool finlishAndroid, string msgTitle, string msg, string comfirmButton, string noComfirmButton,
            Func<bool> pageOnBackButtonPressed, Func<bool> pageBaseOnBackButtonPressed, Func<Task> userOnCloseFunc)
        {
            // The returned bool is read as soon as UIHelper.UIMainThread returns. The false
            // assignment below happens only after the user answers the alert inside the async
            // delegate, so in the usual case the method returns true at once and the close happens
            // later on confirmation.
            bool resultOnBackButtonPressed = true;
            UIHelper.UIMainThread(async delegate
            {
                // DisplayAlert resolves to true for the confirm button and false for the other. On
                // false nothing else happens and the page stays open.
                bool response = await page.DisplayAlert(msgTitle, msg, comfirmButton, noComfirmButton);
                if (response)
                {
                    // On confirm, the caller's async cleanup runs to completion first, then both
                    // back-button callbacks, then the platform close. Both callbacks must be
                    // non-null, and their return values are discarded.
                    if (userOnCloseFunc != null)
                    {
                        await userOnCloseFunc();
                    }
                    pageOnBackButtonPressed();
                    pageBaseOnBackButtonPressed();
                    resultOnBackButtonPressed = false;

                    if (DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.Android)
                    {
                        // GlobalInstance reuses one shared IAndroidMethods. If none is registered,
                        // Get returns null and the app is not closed on Android.
                        IAndroidMethods droidApp = DependencyService.Get<IAndroidMethods>(DependencyFetchTarget.GlobalInstance);
                        if (droidApp != null)
                        {
                            // finlishAndroid selects the CloseApp(true) overload. What that
                            // argument does lies in the IAndroidMethods implementation.
                            if (finlishAndroid)
                            {
                                droidApp.CloseApp(true);
                            }
                            else
                            {
                                droidApp.CloseApp();
                            }
                        }
                    }
                    else
                    {
                        // On other platforms the current process is asked to close its main
                        // window. Close then releases the Process object's resources without
                        // terminating the process.
                        System.Diagnostics.Process.GetCurrentProcess().CloseMainWindow();
                        System.Diagnostics.Process.GetCurrentProcess().Close();
                    }
                }
            });

            return resultOnBackButtonPressed;
        }

        public static string ReadSteamText(System.IO.Stream s, Encoding encoding)
        {
            string result = string.Empty;
            // The reader starts at the stream's current position, and a byte-order mark in the
            // stream takes precedence over encoding. An empty stream yields an empty string.
            // Disposing the reader also closes the stream passed in, so the caller cannot use it
            // afterwards.
            using (System.IO.StreamReader reader = new System.IO.StreamReader(s, encoding))
            {
                result = reader.ReadToEnd();
            }
            return result;
        }

        #endregion
    }
}
