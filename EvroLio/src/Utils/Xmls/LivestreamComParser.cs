/*
 * Trims the text with StrUtils.TrimPower and adds CR LF after every comma, e.g. "a,b" gives
 * "a,\r\nb"; empty input gives "".
 */
using System;

namespace EvroLio.Utils.Xmls
{
	public class LivestreamComParser
	{
		public string TrimAndReplaceCommaToREndLine(string src)
		{
			string vSource = StrUtils.TrimPower(src);
			string result = "";
			if (StrUtils.IsNullOrEmpty(vSource)) return result;
			var vStr = vSource.Replace(",", ",\r\n");
			if (StrUtils.IsNullOrEmpty(vStr)) return result;
			return vStr;
		}

		public LivestreamComParser()
		{ }
	}
}
