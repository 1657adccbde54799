/*
 * Holds one bus route as plain text: a route id, origin and destination in three language
 * variants, and a circular flag. Every setter goes through the base class's SetProperty with its
 * own backing field. CircularTo turns the circular text into an enum value. ToString flattens all
 * eight fields into one comma-separated line in declaration order.
 */
using ClassLibs.ClassLib;
using EvroLio.Utils;

namespace IxraTec.ForAllLibs.MtrForAllLibs.MTR.ViewModels
{
    public class RouteMtrBus : ViewModelBase
    {
        private string route;
        private string engOrig;
        private string engDest;
        private string chtOrig;
        private string chtDest;
        private string chsOrig;
        private string chsDest;
        private string circular;

        public string Route
        {
            get => route;
            set => SetProperty(ref route, value);
        }
        public string EngOrig
        {
            get => engOrig;
            set => SetProperty(ref engOrig, value);
        }
        public string EngDest
        {
            get => engDest;
            set => SetProperty(ref engDest, value);
        }
        public string ChtOrig
        {
            get => chtOrig;
            set => SetProperty(ref chtOrig, value);
        }
        public string ChtDest
        {
            get => chtDest;
            set => SetProperty(ref chtDest, value);
        }
        public string ChsOrig
        {
            get => chsOrig;
            set => SetProperty(ref chsOrig, value);
        }
        public string ChsDest
        {
            get => chsDest;
            set => SetProperty(ref chsDest, value);
        }
        public string Circular
        {
            get => circular;
            set => SetProperty(ref circular, value);
        }

        public CircularLineInOutBound CircularTo
        {
            get
            {
                // Trimming and lower-casing let " io " or "IO" match the same member.
                var t = StrUtils.Trim(Circular).ToLower();
                // Empty or all-whitespace text means the route has no circular marker.
                if (string.IsNullOrWhiteSpace(t))
                    return CircularLineInOutBound.None;
                // Matches against the enum member's own name, lower-cased, so "C" and "c" both
                // give C; renaming an enum member changes the text accepted here.
                if (t == CircularLineInOutBound.C.ToString().ToLower())
                    return CircularLineInOutBound.C;
                if (t == CircularLineInOutBound.IO.ToString().ToLower())
                    return CircularLineInOutBound.IO;
                if (t == CircularLineInOutBound.S.ToString().ToLower())
                    return CircularLineInOutBound.S;

                // Any other text, such as "x", also gives None, so callers cannot tell unknown
                // text from missing text.
                return CircularLineInOutBound.None;
            }
        }

        /// <summary>
        /// Joins the fields with commas in declaration order, Route first and Circular last. A null
        /// field adds nothing, so Route "A1" with the rest null gives "A1,,,,,,," with seven
        /// commas.
        /// </summary>
        public override string ToString()
        {
            var delimiter = ',';

            return ""
                + Route + delimiter
                + EngOrig + delimiter
                + EngDest + delimiter
                + ChtOrig + delimiter
                + ChtDest + delimiter
                + ChsOrig + delimiter
                + ChsDest + delimiter
                + Circular;
        }
    }
}
