/*
 * Helpers for a .NET MAUI app that read embedded manifest resources from a given assembly as text,
 * streams or images, and wrap a localized resource manager.
 * LoadProjectEmbeddedTextFileWithUICulture picks one of three file names from the current UI
 * culture and hands it to LoadProjectEmbeddedTextFile, which finds the resource by name suffix.
 * Image updates go through RunUiThreadAsync so the control is changed on the UI thread.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using EvroLio.Utils;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace QUIAssembly.Utils.UIAssemblys
{
    public class UIAssembly
    {
        public static string GetResxFile(ResourceManagerLocalized res, string key)
        {
            // Concatenating with an empty string turns a null lookup result into an empty string
            // rather than null.
            string result = string.Empty + res[key];
            return result;
        }
        public static ResourceManagerLocalized InitResource(string fullResourceClassname, Assembly mainContentPage, System.ComponentModel.PropertyChangedEventHandler resource_PropertyChanged)
        {
            ResourceManagerLocalized resource = new(fullResourceClassname, mainContentPage);

            if (resource is not null)
            {
                // Changes on the resource manager are forwarded to the caller's handler from here
                // on.
                resource.PropertyChanged += resource_PropertyChanged.Invoke;
            }

            return resource;

        }

        /// <summary>
        /// The filename must be the exact manifest resource name, including its namespace prefix,
        /// because it is passed straight to GetManifestResourceStream.
        /// </summary>
        public static string GetEmbeddedFileText(Assembly assembly, string filename, Encoding encoding)
        {
            string output = "";
            using (var textStream = assembly.GetManifestResourceStream(filename))
            {
                using (var textReader = new StreamReader(textStream, encoding))
                {
                    output = textReader.ReadToEnd();
                }
            }
            return output;


        }
        public static void DebugCheckEmbeddedFiles(Assembly contentPage)
        {
        }


        public static string[] GetManifestResourceNameArray(Assembly extension)
        {
            return extension.GetManifestResourceNames();
        }

        public static string LoadProjectEmbeddedTextFile(Assembly assembly, string fileName, Encoding encoding)
        {

            string output = string.Empty;
            // Matching by suffix lets callers pass just the file name, e.g. "Help.txt" finds
            // "App.Resources.Help.txt"; Single throws if no name or more than one name matches.
            var resourceName = assembly.GetManifestResourceNames()
                .Single(str => str.EndsWith(fileName));

            using var stream = assembly.GetManifestResourceStream(resourceName);

            if (stream is not null)
            {

                using var reader = new StreamReader(stream, encoding);
                output = reader.ReadToEnd();
            }
            return output;


        }
        public static string LoadProjectEmbeddedTextFileWithUICulture(Assembly page, Encoding encoding, string fileNameEng, string fileNameTChi, string fileNameSChi)
        {

            // Any blank file name returns an empty string before the culture is read.
            if (string.IsNullOrWhiteSpace(fileNameEng)) return string.Empty;
            if (string.IsNullOrWhiteSpace(fileNameTChi)) return string.Empty;
            if (string.IsNullOrWhiteSpace(fileNameSChi)) return string.Empty;


            var culture = CultureHelper.Ins.GetUICulture();

            // A culture other than the three listed falls back to the English file.
            var filename = culture switch
            {
                UICultureFlags.ENG => fileNameEng,
                UICultureFlags.TChi => fileNameTChi,
                UICultureFlags.SChi => fileNameSChi,
                _ => fileNameEng,
            };
            return LoadProjectEmbeddedTextFile(page, filename, encoding);


        }
        public static Stream GetProjectEmbeddedSteam(Assembly page, string filename)
        {
            return page.GetManifestResourceStream(filename);
        }
   
        public static async Task SetEmbeddedImageSource(Assembly page, Image ctrl, string embeddedPath)
        {

            // A null control is ignored, so nothing is loaded.
            if (ctrl != null)
            {
                await RunUiThreadAsync(ctrl, () =>
                {
                    ctrl.Source = ImageSource.FromResource(embeddedPath, page);
                });

            }
        }
     
        /// <summary>
        /// The returned task completes once the action has been handed to the UI thread, not when
        /// it has finished running; WinUI uses the control's own dispatcher, other platforms use
        /// the main thread.
        /// </summary>
        private static async Task RunUiThreadAsync(View ctrl, Action action)
        {
            if (DeviceInfo.Platform == DevicePlatform.WinUI)
            {
                await Task.Run(() => ctrl.Dispatcher.Dispatch(action));
            }
            else
            {
                await Task.Run(() =>
                {
                    MainThread.BeginInvokeOnMainThread(() => action());
                });
            }
        }
 

    }

}
