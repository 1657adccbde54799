/*
 * Downloads an RSS podcast feed as text and turns it into an ITunesFeed: the title and image of
 * each /rss/channel go into its CFeedChannel, and each item element becomes a CFeed filled one
 * child node at a time. FeedParser drives the walk, handing non-item channel children to
 * ITunesFeed.Read and the children of each item to CFeed.ReadITunesFeed. Parse failures give an
 * empty ITunesFeed rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace EvroLio.Utils.Xmls
{
	public class CFeed
    {
		public string Title { get; set; }
		public string PubDate { get; set; }
		public string Url { get; set; }
		public string Description { get; set; }
		public string Image { get; set; }

		public CFeed()
        {
            Title = "";
            PubDate = "";
            Url = "";
            Description = "";
            Image = "";
        }

		public CFeed(CFeed fd)
		{
            Title = fd.Title;
            PubDate = fd.PubDate;
            Url = fd.Url;
            Description = fd.Description;
            Image = fd.Image;
        }

        /// <summary>
        /// Called once for each child of an item; names are matched case-sensitively including
        /// their prefix, and a later child with the same name overwrites the earlier value. Url
        /// comes from the enclosure's url attribute.
        /// </summary>
        public void ReadITunesFeed(XmlNode item)
        {
            if (item.Name == "title")
            {
                Title = item.InnerText ?? "";
            }
            if (item.Name == "pubDate")
            {
                PubDate = item.InnerText ?? "";
            }
            if (item.Name == "enclosure" && 
                item.Attributes != null && 
                item.Attributes["url"] != null)
            {
                Url = item.Attributes["url"].Value ?? "";
            }
            if (item.Name == "description")
            {
                Description = item.InnerText ?? "";
            }
            // The episode image is the href attribute, as is the channel image.
            if (item.Name == "itunes:image" &&
                item.Attributes != null &&
                item.Attributes["href"] != null)
            {
                Image = item.Attributes["href"].Value ?? "";
            }
        }
	}

	public class CFeedChannel
	{
		public string Title { get; set; }
		public string Image { get; set; }

		public CFeedChannel()
        {
            Title = "";
            Image = "";
        }

		public CFeedChannel(CFeedChannel fd)
		{
            Title = fd.Title;
            Image = fd.Image;
        }
	}

	public class FeedParser
	{
        public FeedParser()
        { }

        /// <summary>
        /// Awaits the download, then parses the Content of its result; parsing never throws, but an
        /// exception from the awaited download is not caught here.
        /// </summary>
        public async System.Threading.Tasks.Task<ITunesFeed> Parse(string url)
        {
            var h = new Webs.HttpClientAsyncs();
            using (var xml = h.GetStringAsync(url))
            {
                await xml;
                return ParseString(xml.Result.Content);
            }
		}

		/// <summary>
		/// Text that is not XML, or a failing XPath, gives an empty feed; an exception while
		/// walking the channels discards the items read so far and also returns an empty feed.
		/// </summary>
		private ITunesFeed ParseString(string xml)
        {
			ITunesFeed feed = new ITunesFeed();
			XmlDocument doc;
			try
			{
				doc = new XmlDocument();
				doc.LoadXml(xml);
			}
			catch
			{
				return feed;
			}
			if (doc == null)
			{
				return feed;
			}
			XmlNodeList nodes;
			try
			{
				nodes = doc.DocumentElement.SelectNodes("/rss/channel");
			}
			catch
			{
				return feed;
			}
			try
			{

				if (nodes != null)
				{
					foreach (XmlNode node in nodes)
					{
						// Non-item children describe the channel itself; each item child becomes a
						// new CFeed, added in document order.
						foreach (XmlNode channel in node.ChildNodes)
						{
							if (channel.Name != "item")
							{
								feed.Read(channel);
							}
							else
							{
								XmlNodeList list2 = channel.ChildNodes;
								CFeed fd = new CFeed();
								foreach (XmlNode item in list2)
								{
									fd.ReadITunesFeed(item);
								}
								feed.Item.Add(fd);
							}
						}
					}
				}
			}
			catch
			{
				feed = new ITunesFeed();
			}
			return feed;
		}
	}

	public class ITunesFeed
	{
		public CFeedChannel Channel { get; set; }
		private readonly List<CFeed> ItemPriv;
		/// <summary>
		/// Exposes the list built in the constructor; it cannot be replaced, but callers can change
		/// its contents.
		/// </summary>
		public List<CFeed> Item
        {
			get
            {
				return ItemPriv;
            }
        }
		
		public ITunesFeed()
        {
            Channel = new CFeedChannel();
            ItemPriv = new List<CFeed>();
        }

		/// <summary>
		/// Only title and itunes:image update the channel; any other node is ignored.
		/// </summary>
		public void Read(XmlNode node)
        {
            if (node.Name == "title")
            {
                Channel.Title = node.InnerText ?? "";
            }
            // Reads the href attribute, falling back to inner text when the attribute is absent.
            if (node.Name == "itunes:image")
            {
                Channel.Image = node.Attributes?["href"]?.Value ?? node.InnerText ?? "";
            }
        }
	}
}
