/*
 * Abstract base for the bus data models, adding separator strings and text helpers to the
 * UI-culture base. Subclasses must supply ToLabelString and ToTag.
 */
using ClassLibs.ClassLib;

using EvroLio.Utils;

using Newtonsoft.Json;

using System;

namespace TrafficDataLibs.BusLibs
{
    [JsonObject]
    public abstract class SubBusBase : ViewModelUICultureBase
    {
        protected static readonly string Comma = string.Empty + BusConstants.Comma;
        protected static readonly string Hiven = string.Empty + BusConstants.Hiven;
        protected static readonly string Colon = string.Empty + BusConstants.Colon;
        protected static readonly string Question = string.Empty + BusConstants.Question;

        public abstract string ToLabelString();
        public abstract string ToTag();
        public SubBusBase() : base() 
        {

        }

        /// <summary>
        /// Parses with the current culture and rewrites the value as short date, Hiven, short time.
        /// Text that does not parse comes back unchanged, and null becomes empty text.
        /// </summary>
        protected static string ToDateTimeString(string time) 
        {
            return DateTime.TryParse(time, out DateTime date) ? 
                string.Empty + date.ToShortDateString() + Hiven + date.ToShortTimeString() : string.Empty + time;
        }
        protected static string ReplaceEmpty(string src) 
        {
            if(string.IsNullOrWhiteSpace(src))
            {
                return Question;
            }
            return src;
        }
        /// <summary>
        /// Unlike the string overload, null gives empty text, not Question. Arguments typed as
        /// object, such as RouteStopData.seq, come to this overload.
        /// </summary>
        protected static string ReplaceEmpty(object src)
        {
            return string.Empty + src?.ToString();
        }
        protected static string ReplaceString(int src) 
        {
            return string.Empty + src.ToString();
        }
        public static string EtaToTimeString(string eta) 
        {
            return (string.Empty + eta).Trim();
        }
    }
}
