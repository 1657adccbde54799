/*
 * Holds one search result row for the GUI, with bus route, stop and Light Rail fields, and each
 * setter raises a property-changed notification through NotifyPropertyChangedBase so bound views
 * refresh. ToBusCompanyId and ToDir turn the free text in Company and Direction into company_id
 * and direction values. They try the enum names first and then the text an RTRes returns for each
 * value. MakeFullRoute builds a display string from Route, Orig and Dest for the operator named by
 * SearchDataType. Equality, hashing and ordering all go through ToString, so two items match when
 * their comma-joined fields match.
 */
using HKTrafficFaceLibs.FaceLibs;
using EvroLio.Utils.Classes;
using SRuntime.Runtimes;
using System;
using TrafficDataLibs.BusLibs;

namespace GuiView.Libs.Models
{
    public class SearchAllDataItem : NotifyPropertyChangedBase, IEquatable<SearchAllDataItem>, IComparable<SearchAllDataItem>, HKTrafficFaceLibs.FaceLibs.Faces.ISearchAllDataItem
    {
        /// <summary>
        /// Starts at the enum's default value; SetSearchDataType sets it from a company_id, and
        /// MakeFullRoute switches on it to pick the separator.
        /// </summary>
        private SearchDataTypeFlags searchDataType = default(SearchDataTypeFlags);
        public SearchDataTypeFlags SearchDataType 
        {
            get
            {
                return searchDataType;
            }
            set 
            {
                searchDataType = value;
                OnPropertyChanged(nameof(SearchDataType));
            }
        }

        /// <summary>
        /// IsSelected is part of ToString, so toggling it changes what Equals, GetHashCode and
        /// CompareTo return for this item.
        /// </summary>
        private bool isSelected = false;
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set 
            {
                isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        private string typeResult;
        public string TypeResult
        {
            get
            {
                return typeResult;
            }
            set
            {
                typeResult = value;
                OnPropertyChanged(nameof(TypeResult));
            }
        }

        private string routeType;
        public string RouteType
        {
            get
            {
                return routeType;
            }
            set
            {
                routeType = value;
                OnPropertyChanged(nameof(RouteType));
            }
        }

        private string company;
        public string Company
        {
            get
            {
                return company;
            }
            set
            {
                company = value;
                OnPropertyChanged(nameof(Company));
            }
        }

        private string _direction;
        public string Direction
        {
            get
            {
                return _direction;
            }
            set
            {
                _direction = value;
                OnPropertyChanged(nameof(Direction));
            }
        }

        private string route;
        public string Route
        {
            get
            {
                return route;
            }
            set
            {
                route = value;
                OnPropertyChanged(nameof(Route));
            }
        }

        private string orig;
        public string Orig
        {
            get
            {
                return orig;
            }
            set
            {
                orig = value;
                OnPropertyChanged(nameof(Orig));
            }
        }

        private string dest;
        public string Dest
        {
            get
            {
                return dest;
            }
            set
            {
                dest = value;
                OnPropertyChanged(nameof(Dest));
            }
        }

        private string stopName;
        public string StopName
        {
            get
            {
                return stopName;
            }
            set
            {
                stopName = value;
                OnPropertyChanged(nameof(StopName));
            }
        }

        private string stopId;
        public string StopId
        {
            get
            {
                return stopId;
            }
            set
            {
                stopId = value;
                OnPropertyChanged(nameof(StopId));
            }
        }

        private string service_type;
        public string Service_type
        {
            get
            {
                return service_type;
            }
            set
            {
                service_type = value;
                OnPropertyChanged(nameof(Service_type));
            }
        }

        /// <summary>
        /// Tag is not part of ToString, so whatever it holds has no effect on equality, hashing or
        /// order.
        /// </summary>
        private object? tag = default(object?);
        public object? Tag 
        { 
            get
            {
                return tag;
            }
            set 
            {
                tag = value;
                OnPropertyChanged(nameof(Tag));
            }
        }

        // Light Rail results: the zone, the station and the stop text the Light Rail page opens
        // with. They are not part of ToString, so they leave equality, hashing and order alone.
        private string zone;
        public string Zone
        {
            get
            {
                return zone;
            }
            set
            {
                zone = value;
                OnPropertyChanged(nameof(Zone));
            }
        }

        private string station;
        public string Station
        {
            get
            {
                return station;
            }
            set
            {
                station = value;
                OnPropertyChanged(nameof(Station));
            }
        }

        private string location;
        public string Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
                OnPropertyChanged(nameof(Location));
            }
        }

        /// <summary>
        /// Trims and uppercases Company, then tries the six operator enum names and after them the
        /// uppercased text res.Get returns for each operator; the first match wins. Blank or
        /// unmatched text returns default(company_id). Example: Company " kmb " becomes "KMB" and
        /// returns company_id.KMB.
        /// </summary>
        public company_id ToBusCompanyId(RTRes res)
        {
            var comp = EvroLio.Utils.StrUtils.Trim(Company).ToUpper();
            // Blank input stops here, before any res.Get lookup is made.
            if (string.IsNullOrWhiteSpace(comp))
            {
                return default(company_id);
            }
            if (comp == company_id.CTB.ToString()) { return company_id.CTB; }
            if (comp == company_id.NWFB.ToString()) { return company_id.NWFB; }
            if (comp == company_id.LRTFeeder.ToString()) { return company_id.LRTFeeder; }
            if (comp == company_id.KMB.ToString()) { return company_id.KMB; }
            if (comp == company_id.LWB.ToString()) { return company_id.LWB; }
            if (comp == company_id.NLB.ToString()) { return company_id.NLB; }
            // Second pass with the localized operator names from res, reached only when no enum
            // name matched.
            if (comp == res.Get(company_id.CTB).ToUpper()) { return company_id.CTB; }
            if (comp == res.Get(company_id.NWFB).ToUpper()) { return company_id.NWFB; }
            if (comp == res.Get(company_id.LRTFeeder).ToUpper()) { return company_id.LRTFeeder; }
            if (comp == res.Get(company_id.KMB).ToUpper()) { return company_id.KMB; }
            if (comp == res.Get(company_id.LWB).ToUpper()) { return company_id.LWB; }
            if (comp == res.Get(company_id.NLB).ToUpper()) { return company_id.NLB; }
            return default(company_id);
        }

        /// <summary>
        /// Uses the same scheme as ToBusCompanyId on Direction. The trimmed, uppercased text is
        /// compared with the uppercased enum names, then with single-letter codes, then with res's
        /// text for each direction. Blank or unmatched text yields default(direction).
        /// </summary>
        public direction ToDir(RTRes res)
        {
            var cDir = EvroLio.Utils.StrUtils.Trim(Direction).ToUpper();
            if (string.IsNullOrWhiteSpace(cDir))
            {
                return default(direction);
            }
            if (cDir == direction.outbound.ToString().ToUpper()) { return direction.outbound; }
            if (cDir == direction.inbound.ToString().ToUpper()) { return direction.inbound; }
            if (cDir == "I") { return direction.outbound; }
            if (cDir == "O") { return direction.inbound; }
            if (cDir == res.Get(direction.outbound).ToUpper()) { return direction.outbound; }
            if (cDir == res.Get(direction.inbound).ToUpper()) { return direction.inbound; }
            return default(direction);
        }

        /// <summary>
        /// True when any of Route, Orig or Dest is null, empty or whitespace; MakeFullRoute then
        /// returns an empty string.
        /// </summary>
        private bool IsErrorFullRoute
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Route)) { return true; }
                if (string.IsNullOrWhiteSpace(Orig)) { return true; }
                if (string.IsNullOrWhiteSpace(Dest)) { return true; }
                return false;
            }
        }
        /// <summary>
        /// Checks stop results the way IsErrorFullRoute checks routes: true when StopName or StopId
        /// is null, empty or whitespace.
        /// </summary>
        public bool IsErrorStopNameAndId
        {
            get
            {
                if (string.IsNullOrWhiteSpace(StopName)) { return true; }
                if (string.IsNullOrWhiteSpace(StopId)) { return true; }
                return false;
            }
        }

        /// <summary>
        /// Joins trimmed Route, BusConstants.Colon, trimmed Orig, a separator and trimmed Dest. The
        /// result is an empty string when a route part is blank or SearchDataType is not one of the
        /// six single operator flags, so a combined or zero flag value also gives empty. Example:
        /// Route " 1A ", Orig "A", Dest "B" with KMB gives "1A", then Colon, then "A", then Hiven,
        /// then "B".
        /// </summary>
        public string MakeFullRoute()
        {
            if (IsErrorFullRoute) { return string.Empty; }

            switch (SearchDataType)
            {
                case SearchDataTypeFlags.CTB:
                case SearchDataTypeFlags.NWFB:
                case SearchDataTypeFlags.LRTFeeder:
                case SearchDataTypeFlags.KMB:
                case SearchDataTypeFlags.LWB:
                    {
                        var sname = $"{EvroLio.Utils.StrUtils.Trim(Route)}{BusConstants.Colon}{EvroLio.Utils.StrUtils.Trim(Orig)}{BusConstants.Hiven}{EvroLio.Utils.StrUtils.Trim(Dest)}";
                        return sname;
                    }
                case SearchDataTypeFlags.NLB:
                    {
                        // NLB uses a literal ">" between origin and destination, as its route
                        // picker does, where the other operators use BusConstants.Hiven.
                        var sname = $"{EvroLio.Utils.StrUtils.Trim(Route)}{BusConstants.Colon}{EvroLio.Utils.StrUtils.Trim(Orig)}>{EvroLio.Utils.StrUtils.Trim(Dest)}";
                        return sname;
                    }
                default:
                    {
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// Values outside the listed cases leave SearchDataType unchanged.
        /// </summary>
        public void SetSearchDataType(company_id cid)
        {
            // Each operator maps to the flag of the same name, and the assignment goes through the
            // property so the change notification fires.
            switch (cid)
            {
                case company_id.CTB: { this.SearchDataType = SRuntime.Runtimes.SearchDataTypeFlags.CTB; break; }
                case company_id.KMB: { this.SearchDataType = SRuntime.Runtimes.SearchDataTypeFlags.KMB; break; }
                case company_id.LWB: { this.SearchDataType = SRuntime.Runtimes.SearchDataTypeFlags.LWB; break; }
                case company_id.NLB: { this.SearchDataType = SRuntime.Runtimes.SearchDataTypeFlags.NLB; break; }
                case company_id.LRTFeeder: { this.SearchDataType = SRuntime.Runtimes.SearchDataTypeFlags.LRTFeeder; break; }
                case company_id.NWFB: { this.SearchDataType = SRuntime.Runtimes.SearchDataTypeFlags.NWFB; break; }
            }
        }

        /// <summary>
        /// Joins SearchDataType and the ten string fields with commas, then appends IsSelected;
        /// null fields become empty text. This string is the identity used by Equals, GetHashCode
        /// and CompareTo, so adding or removing a field here changes all three.
        /// </summary>
        public override string ToString()
        {
            var str = ','.ToString();
            return string.Empty +
            this.SearchDataType.ToString() + str +
            this.TypeResult + str +
            this.RouteType + str +
            this.Company + str +
            this.Direction + str +
            this.Route + str +
            this.Orig + str +
            this.Dest + str +
            this.StopName + str +
            this.StopId + str +
            this.Service_type + str +

            this.IsSelected.ToString();
        }

        /// <summary>
        /// A null other sorts before this item (returns 1). Otherwise the two ToString strings are
        /// compared with Runtimes.ForAllStatic.CompareText.
        /// </summary>
        public int CompareTo(SearchAllDataItem? other)
        {
            if (other == null) { return 1; }
            return Runtimes.ForAllStatic.CompareText(this.ToString(), other.ToString());
        }

        /// <summary>
        /// Compares the two ToString strings with string.Equals, which is ordinal and
        /// case-sensitive, so "kmb" and "KMB" in Company make the items unequal.
        /// </summary>
        public bool Equals(SearchAllDataItem? other)
        {
            if (other == null) { return false; }
            return this.ToString().Equals(other.ToString());
        }

        /// <summary>
        /// The hash is taken from the same ToString string that Equals compares, keeping hashing
        /// tied to equality.
        /// </summary>
        public override int GetHashCode()
        {
            return GetHash(this.ToString());
        }

        /// <summary>
        /// Reference-equal objects match at once. Null or any object that is not a
        /// SearchAllDataItem returns false, and everything else goes to the typed Equals.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (this == obj) { return true; }
            if (obj == null) { return false; }
            var f = obj as SearchAllDataItem;
            if (f == null) { return false; }
            return Equals(f);
        }
    }
}
