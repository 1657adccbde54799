/*
 * Builds the resource name of an embedded EV data file from a prefix, the provider and the UI
 * language, and asks the runner for that file's text.
 */
using System;
using System.Threading.Tasks;

namespace HKTrafficFaceLibs.FaceLibs.EvcsLibs
{
    public class RTFiles
    {
        public RTFiles() { }
        public class EmbeddedTextFile
        {
            private string Name_Space { get; set; }
            public EmbeddedTextFile(string name_Space)
            {
                this.Name_Space = name_Space;
            }
            /// <summary>
            /// For example, prefix P with CLP and SC gives "PClpTC.xml", and HKE with English gives
            /// "PHKeEN.csv". The prefix is joined with no separator, so any separator must already
            /// end it.
            /// </summary>
            public async Task<string> ReadEvcs(EVFileType type, Faces.IRtThisRunner rtThisRunner, EvroLio.Utils.UICultureFlags uiCulture)
            {
                string nameSpace = Name_Space;
                nameSpace += (type == EVFileType.CLP ? "Clp" : "HKe");
                string nameLanguage = uiCulture == EvroLio.Utils.UICultureFlags.TC
                                || uiCulture == EvroLio.Utils.UICultureFlags.SC ? "TC" : "EN";
                nameSpace += nameLanguage;

                nameSpace += (type == EVFileType.CLP ? ".xml" : ".csv");
                return await rtThisRunner.GetEmbeddedFileText(nameSpace);
            }
        }
    }
}
