/*
 * Base class for GMB edit-data handling. It exposes file locations and two fixed characters to
 * subclasses, and reads embedded text files through the shared runtime. EditDataLine holds a name
 * and value pair. The file locations are GMB edit-data paths taken from RtConstants.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using IxraTec.ForAllLibs.GmbForAllLibs;
using EvroLio.Utils;

#nullable enable
namespace BusStop.HKTrafficLibs.EditDataLibs
{
    /// <summary>
    /// Name and value pair held as two nullable strings.
    /// </summary>
    internal class EditDataLine
    {
        internal string? Name { get; set; }
        internal string? Value { get; set; }
    }

    internal class GmbEditDataBase
    {
        /// <summary>
        /// Both paths are read from RtConstants on every access, so they follow the current
        /// platform's path format.
        /// </summary>
        protected string FileNameSpace => RtConstants.Ins.Gmb_EditDataLibs_FileNameSpace;
        protected string FileNameViews5ItemModify => RtConstants.Ins.Gmb_EditDataLibs_FileNameViews5ItemModify;
        /// <summary>
        /// The characters '&gt;' and ':' are exposed as fixed values to derived classes.
        /// </summary>
        protected char SpDataChar => '>';
        protected char SpLineChar => ':';

        internal async Task ModifyRouteStopFile()
        {
            //先做個空的
            await Task.Run(() =>
            {

            });
        }

        internal async Task ReadRoute()
        {
            //先做個空的
            await Task.Run(() =>
             {

             });
        }

        internal async Task ReadRouteStop()
        {
            //先做個空的
            await Task.Run(() =>
             {

             });
        }

        /// <summary>
        /// Delegates to Rt.Ins.GetEmbeddedFileText with the path as given; callers must pass a full
        /// path in the platform's format from RtConstants.
        /// </summary>
        protected async Task<string> ReadEmbeddedFileText(string fileFullPath)
        {
            return await Rt.Ins.GetEmbeddedFileText(fileFullPath);
        }

        /// <summary>
        /// 讀取補加資料單位
        /// </summary>
        /// <returns></returns>
        protected async Task<string> ReadViews5ItemModifyFile()
        {
            //先做個空的
            await Task.Run(() =>
             {

             });
            return string.Empty;
        }

        protected EditDataLine? SplitLine(string line, string name)
        {
            return null;
        }

        protected string? SetRouteString(string v, GmbSearchRouteStrTypeEnum type)
        {
            return null;
        }

        protected int? GetInt(string v, string name)
        {
            return null;
        }

        protected string? SetRouteStopString(string v, GmbSearchRouteStopStrTypeEnum type)
        {
            return null;
        }

        protected double? GetDouble(string v, string name)
        {
            return null;
        }

        protected void SetRouteStringFor(List<GmbSearchRoute> result, List<String> listOrg, GmbSearchRouteStrTypeEnum type)
        {
        }

        protected int? SetRouteId(string v, string name)
        {
            return null;
        }

        protected int? SetRouteSeq(string v, string name)
        {
            return null;
        }

        protected void GetIntFor(List<GmbSearchRouteStop> result, List<String> listOrg, GmbSearchRouteStopIntTypeEnum type, string name)
        {
        }

        protected void SetRouteStopStringFor(List<GmbSearchRouteStop> result, List<String> listOrg, GmbSearchRouteStopStrTypeEnum type)
        {
        }

        protected void GetDoubleFor(List<GmbSearchRouteStop> result, List<String> listOrg, GmbSearchRouteStopDoubleTypeEnum type, string name)
        {
        }
    }
}
