/*
 * Contract for a page exposing a search method type, a SearchAllDataItem search parameter, a
 * read-only Stop list and a search-message visibility query.
 */
using GuiView.Libs.Models;
using SRuntime.Runtimes;
using STraffic.STrafficLibs.GmbLibs.Gmb;
using System.Collections.Generic;

namespace IxraTec.ForAllLibs.ViewModels
{
    public interface IGmbPage
    {
        public MethodTypeSearchFlags MethodType { get; set; }

        public SearchAllDataItem ParamSearch { get; set; }

        public List<Stop> Stops { get; }

        public bool LbSearchMsgIsVisible();
    }
}
