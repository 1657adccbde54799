/*
 * Pairs one nearby stop with the search items shown for it.
 */
using GuiView.Libs.Models;

#nullable enable

namespace IxraTec.ForAllLibs.AllSearchForAllLibs.Classes
{
	public class NearbyStopMapParam
	{
		public NearbyStopSource? Stop { get; set; }
		public List<SearchAllDataItem>? Datas { get; set; }
	}
}
