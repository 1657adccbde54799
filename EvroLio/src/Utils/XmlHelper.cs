/*
 * Helpers around System.Xml: creating, serializing and loading XmlDocument instances, checking and
 * stripping characters XML does not allow, and walking node trees one level at a time. GetNodeList
 * steps down one level to each node's children, GetNodes flattens a list of lists into single
 * nodes, and the attribute overload filters nodes into a list the caller supplies. Methods that
 * catch exceptions return null or false instead, while LoadXmlText and Load let errors propagate.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Net;

namespace EvroLio.Utils
{
	public class XmlHelper
	{
		public XmlHelper() 
		{ 
		}

		/// <summary>
		/// An XML declaration has to be the document's first node, so call this on an empty
		/// document before adding the root element.
		/// </summary>
		public static XmlNode AppendUTF8Header(XmlDocument doc)
		{
			return doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
		}

		/// <summary>
		/// A null document, or any failure while writing, gives null; both writers are closed in
		/// finally whether writing succeeded or not.
		/// </summary>
		public static string XmlDocumentToString(XmlDocument doc)
		{
			if (doc == null)
			{
				return null;
			}
			string result = null;
			StringWriter sw = null;
			XmlTextWriter xt = null;
			try
			{
				sw = new StringWriter();
				xt = new XmlTextWriter(sw);
				doc.WriteTo(xt);
				result = sw.ToString();
			}
			catch
			{
				result = null;
			}
			finally
			{
				if (xt != null)
				{
					xt.Close();
				}
				if (sw != null)
				{
					sw.Close();
				}
			}
			return result;
		}

		/// <summary>
		/// The XPath is evaluated from the root element; malformed text, an invalid expression or a
		/// missing root all end in null.
		/// </summary>
		public static XmlNodeList LoadSelectNodes(string text, string node)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(text);
				return doc.DocumentElement.SelectNodes(node);
			}
			catch 
			{
				return null;
			}
		}

		/// <summary>
		/// VerifyXmlChars throws on the first character XML does not allow, which the catch turns
		/// into false; a null text ends there as well.
		/// </summary>
		public static bool IsValidXmlString(string text)
		{
			try
			{
				return System.Xml.XmlConvert.VerifyXmlChars(text) != null;
			}
			catch
			{
				return false;
			}
		}

		public static string RemoveInvalidXmlChars(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}

			int length = text.Length;
			StringBuilder sb = new StringBuilder(length);
			for(int i = 0;i < length; i++)
			{
				if (System.Xml.XmlConvert.IsXmlChar(text[i]))
				{
					sb.Append(text[i]);
				}
				else if (
					i + 1 < length &&
					System.Xml.XmlConvert.IsXmlSurrogatePair(text[i + 1], text[i]))
				{
					sb.Append(text[i]);
					sb.Append(text[i + 1]);
					i++;
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// One entry per input node, holding that node's children, so the result sits one level
		/// further down.
		/// </summary>
		public static List<XmlNodeList> GetNodeList(XmlNodeList list)
		{
			List<XmlNodeList> res = new List<XmlNodeList>();
			if (list != null)
			{
				foreach (XmlNode node in list)
				{
					XmlNodeList xxList = node.ChildNodes;
					if (xxList != null)
					{
						res.Add(xxList);
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Same step applied to every list, with all results gathered into one list.
		/// </summary>
		public static List<XmlNodeList> GetNodeList(List<XmlNodeList> list)
		{
			List<XmlNodeList> res = new List<XmlNodeList>();
			if (list != null)
			{
				foreach (XmlNodeList xlist in list)
				{
					foreach (XmlNode node in xlist)
					{
						XmlNodeList xxList = node.ChildNodes;
						if (xxList != null)
						{
							res.Add(xxList);
						}
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Flattens the lists into single nodes in their original order.
		/// </summary>
		public static List<XmlNode> GetNodes(List<XmlNodeList> list)
		{
			List<XmlNode> tag = new List<XmlNode>();
			if (list != null)
			{
				foreach (XmlNodeList xlist in list)
				{
					foreach (XmlNode node in xlist)
					{
						tag.Add(node);
					}
				}
			}
			return tag;
		}

		/// <summary>
		/// Adds each node that has an attribute named attsName whose value equals an entry of
		/// attsValue, ignoring the value's case. Only the attribute's name is lowercased, so
		/// attsName must be given in lower case to match. A node is added once per matching entry,
		/// so a repeated value adds it again; an empty attsName or attsValue adds nothing.
		/// </summary>
		public static void GetNodes(List<XmlNode> result, XmlNodeList list,
			string attsName, string[] attsValue)
		{
			if (StrUtils.IsNullOrEmpty(attsName))
			{
				return;
			}
			if (CollectionHelper.IsNullOrEmpty(attsValue))
			{
				return;
			}

			if (list != null)
			{
				foreach (XmlNode node in list)
				{
					XmlAttributeCollection xalist = node.Attributes;
					if (xalist != null)
					{
						foreach (XmlAttribute xa in xalist)
						{
							if (!StrUtils.IsNullOrEmpty(xa.Name) &&
								xa.Name.ToLower() == attsName &&
								!StrUtils.IsNullOrEmpty(xa.Value))
							{
								foreach (string s in attsValue)
								{
									if (xa.Value.ToLower() == s.ToLower())
									{
										result.Add(node);
									}
								}
							}
						}
					}
				}
			} 
		}

		/// <summary>
		/// Inner text of the first child whose name matches nodeName ignoring case, or "" when none
		/// does; src must not be null.
		/// </summary>
		public static string GetInnerText(XmlNode src, string nodeName)
		{
			string result = "";
			XmlNodeList list = src.ChildNodes;
			if (list != null)
			{
				bool bbreak = false;
				foreach (XmlNode node in list)
				{
					if (!StrUtils.IsNullOrEmpty(node.Name) &&
						node.Name.ToLower() == nodeName.ToLower())
					{
						result = node.InnerText ?? "";
						bbreak = true;
					}
					if (bbreak)
					{
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Runs synchronously and gives the same result as GetNodeList.
		/// </summary>
		public static List<XmlNodeList> GetNodeListAsync(XmlNodeList list)
		{
			List<XmlNodeList> res = new List<XmlNodeList>();
			if (list != null)
			{
				foreach (XmlNode node in list)
				{
					XmlNodeList xxList = node.ChildNodes;
					if (xxList != null)
					{
						res.Add(xxList);
					}
				}
			}
			return res;
		}

		public static List<XmlNodeList> GetNodeListAsync(List<XmlNodeList> list)
		{
			List<XmlNodeList> res = new List<XmlNodeList>();
			if (list != null)
			{
				foreach (XmlNodeList xlist in list)
				{
					foreach (XmlNode node in xlist)
					{
						XmlNodeList xxList = node.ChildNodes;
						if (xxList != null)
						{
							res.Add(xxList);
						}
					}
				}
			}
			return res;
		}

		public static List<XmlNode> GetNodesAsync(List<XmlNodeList> list)
		{
			List<XmlNode> tag = new List<XmlNode>();
			if (list != null)
			{
				foreach (XmlNodeList xlist in list)
				{
					foreach (XmlNode node in xlist)
					{
						tag.Add(node);
					}
				}
			}
			return tag;
		}

		/// <summary>
		/// Same filtering as the attribute overload of GetNodes, run synchronously.
		/// </summary>
		public static void GetNodesAsync(List<XmlNode> result, XmlNodeList list,
			string attsName, string[] attsValue)
		{
			if (StrUtils.IsNullOrEmpty(attsName))
			{
				return;
			}
			if (CollectionHelper.IsNullOrEmpty(attsValue))
			{
				return;
			}

			if (list != null)
			{
				foreach (XmlNode node in list)
				{
					XmlAttributeCollection xalist = node.Attributes;
					if (xalist != null)
					{
						foreach (XmlAttribute xa in xalist)
						{
							if (!StrUtils.IsNullOrEmpty(xa.Name) &&
								xa.Name.ToLower() == attsName &&
								!StrUtils.IsNullOrEmpty(xa.Value))
							{
								foreach (string s in attsValue)
								{
									if (xa.Value.ToLower() == s.ToLower())
									{
										result.Add(node);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Null and empty input both give "", e.g. "&lt;b&gt;" becomes "&amp;lt;b&amp;gt;".
		/// </summary>
		public static string HtmlEncode(string src)
		{
			var vSrc = src ?? "";
			if (!string.IsNullOrEmpty(vSrc))
			{
				return WebUtility.HtmlEncode(vSrc);
			}
			return vSrc;
		}

		public static string HtmlDecode(string src)
		{
			var vSrc = src ?? "";
			if (!string.IsNullOrEmpty(vSrc))
			{
				return WebUtility.HtmlDecode(vSrc);
			}
			return vSrc;
		}

		/// <summary>
		/// Unlike LoadSelectNodes, malformed text throws here.
		/// </summary>
		public static XmlDocument LoadXmlText(string xmlText)
		{
			XmlDocument d = new XmlDocument();
			d.LoadXml(xmlText);
			return d;
		}

		private static XmlDocument LoadFromXmlReader(string urlOrFilename)
		{
			XmlDocument d = new XmlDocument();

			using (XmlReader r = XmlReader.Create(urlOrFilename))
			{
				d.Load(r);
			}
			return d;
		}

		/// <summary>
		/// XmlReader.Create accepts a file path or a URI, so the argument may name either; read
		/// errors propagate to the caller.
		/// </summary>
		public static XmlDocument Load(string urlOrFilename)
		{
			return LoadFromXmlReader(urlOrFilename);
		}
	} 
}
