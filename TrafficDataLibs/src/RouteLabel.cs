/*
 * Represents one route as an index, a bus number and two endpoints, built either directly or by
 * parsing labels shaped like number: origin - destination. To does the parsing; its indexed
 * overload first rejects labels without a colon and then stamps the index. GetBusNumber, GetLeft
 * and GetRight each reparse a label to return one part, or empty text when parsing fails. ToString
 * and ToLabel turn the fields back into comma-separated text, and ToLabel can swap the endpoints.
 */
using EvroLio.Utils;
using System;

namespace TrafficDataLibs.BusLibs
{
    public class RouteLabel
    {
        /// <summary>
        /// 索引
        /// </summary>
        public int Index { get; set; } = -1;

        /// <summary>
        /// Bus Number
        /// </summary>
        public string BusNumber { get; set; } = string.Empty;

        /// <summary>
        /// 左方: 起點
        /// </summary>
        public string Left { get; set; } = string.Empty;

        /// <summary>
        /// 右方: 終點
        /// </summary>
        public string Right { get; set; } = string.Empty;

        /// <summary>
        /// label
        /// </summary>
        public RouteLabel()
        {
            // Index defaults to -1; To(label) leaves it there, and only To(label, index) or the
            // four-argument constructor assigns another value.
            this.Index = -1;
            this.BusNumber = string.Empty;
            this.Left = string.Empty;
            this.Right = string.Empty;
        }

        public RouteLabel(int index, string route, string org, string dest)
        {
            this.Index = index;
            this.BusNumber = route;
            this.Left = org;
            this.Right = dest;
        }

        /// <summary>
        /// Copies all four fields; the strings are immutable, so the copy and the source share no
        /// mutable state.
        /// </summary>
        public RouteLabel(RouteLabel other)
        {
            if (other != this)
            {
                this.Index = other.Index;
                this.BusNumber = other.BusNumber;
                this.Left = other.Left;
                this.Right = other.Right;
            }
        }

        /// <summary>
        /// to 0025,GP023,機場(地面運輸中心),太湖巴士總站
        /// </summary>
        public override string ToString()
        {
            // A default-constructed label prints as -1,,, because the empty strings leave bare
            // commas.
            return string.Empty
                + Index.ToString() + BusConstants.Comma
                + BusNumber + BusConstants.Comma
                + Left + BusConstants.Comma 
                + Right;
        }

        /// <summary>
        /// Leaves Index out. leftRight true gives number,origin,destination; false swaps the
        /// endpoints, so origin A and destination B on GP023 give GP023,B,A.
        /// </summary>
        public string ToLabel(bool leftRight)
        {
            string label = string.Empty;
            label += this.BusNumber + BusConstants.Comma;
            if (leftRight)
            {
                label += this.Left + BusConstants.Comma;
                label += this.Right;
            }
            else 
            {
                label += this.Right + BusConstants.Comma;
                label += this.Left;
            }
            return label;
        }

        /// <summary>
        /// Accepts a label only if splitting on colons yields at least two parts, the same test To
        /// applies.
        /// </summary>
        private static bool CheckingLabel(string label)
        {
            string[] dataStrs = (string.Empty + label).Trim()
                     .Split(BusConstants.Colon);
            if (dataStrs.IsNullOrEmpty<string>())
                return false;
            if (dataStrs.Length < 2)
                return false;
            return true;
        }

        /// <summary>
        /// to convert dest-list.json label
        /// </summary>
        /// <param name="label">GP023: 機場(地面運輸中心) - 太湖巴士總站</param>
        public static RouteLabel? To(string label)
        {
            RouteLabel routeLabel = new RouteLabel();
            // Splits on every colon but reads only the first two parts, so text after a second
            // colon is dropped; a label with no colon returns null.
            string[] dataStrs = (string.Empty + label).Trim()
                             .Split(BusConstants.Colon);
            if (dataStrs.IsNullOrEmpty<string>())
                return null;
            if (dataStrs.Length < 2)
                return null;

            routeLabel.BusNumber = (string.Empty + dataStrs[0]).Trim();
            string right = (string.Empty + dataStrs[1]).Trim();
            // Empty text after the colon still returns a label with both endpoints empty; for
            // example, N1: gives BusNumber N1 only.
            if (!string.IsNullOrWhiteSpace(right))
            {
                // Both sides are trimmed, so A1: X - Y and A1:X-Y parse alike.
                string[] rights = right.Split(BusConstants.Hiven, 2);
                if (rights.IsNullOrEmpty<string>())
                    return null;

                // One part sets only the origin. The first hyphen splits origin from destination,
                // so a destination may itself hold hyphens.
                if (rights.Length == 1)
                {
                    routeLabel.Left = (string.Empty + rights[0]).Trim();
                }

                if (rights.Length == 2)
                {
                    routeLabel.Left = (string.Empty + rights[0]).Trim();
                    routeLabel.Right = (string.Empty + rights[1]).Trim();
                }
            }
            return routeLabel;
        }

        /// <summary>
        /// to convert 
        /// </summary>
        public static RouteLabel? To(string label, int index)
        {
            if(!CheckingLabel(label))
                return null;

            RouteLabel? routeLabel = RouteLabel.To(label);
            if (routeLabel != null) 
            {
                // The index is applied only after a successful parse; when To returns null, the
                // index is discarded.
                routeLabel.Index = index;
            }
            return routeLabel;
        }

        /// <summary>
        /// Each getter parses the whole label again. A label without a colon yields empty text, and
        /// so does an endpoint that is missing from the label.
        /// </summary>
        public static string GetBusNumber(string label)
        {
            RouteLabel? routeLabel = RouteLabel.To(label);
            if (routeLabel == null)
                return string.Empty;
            return (routeLabel.BusNumber);
        }

        public static string GetLeft(string label)
        {
            RouteLabel? routeLabel = RouteLabel.To(label);
            if (routeLabel == null)
                return string.Empty;
            return (routeLabel.Left);
        }

        public static string GetRight(string label)
        {
            RouteLabel? routeLabel = RouteLabel.To(label);
            if (routeLabel == null)
                return string.Empty;
            return (routeLabel.Right);
        }
    }

}
