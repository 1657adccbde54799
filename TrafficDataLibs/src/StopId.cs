/*
 * Holds the stop id list for one bus number, company and direction, with copy helpers and validity
 * checks. Copying builds a new list and adds the other object's ids, so the copy's list can change
 * without touching the source's list. IsOK tells whether two instances are both complete and
 * describe the same bus, company and direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TrafficDataLibs.BusLibs
{
    public class StopId
    {
        public string BusNumber { get; set; }
        public company_id CompanyID { get; set; }
        public direction Direction { get; set; }
        public List<string> Ids { get; set; }

        public StopId()
        {
            this.Ids = new List<string>();
        }
        /// <summary>
        /// BusNumber stays null, so IsOK returns false until it is set.
        /// </summary>
        public StopId(company_id cid, direction dir)
        {
            this.CompanyID = cid;
            this.Direction = dir;
            this.Ids = new List<string>();
        }
        public StopId(StopId other)
        {
            this.BusNumber = other.BusNumber;
            this.CompanyID = other.CompanyID;
            this.Direction = other.Direction;

            this.Ids = new List<string>();
            if (other.Ids != null && other.Ids.Count > 0)
            {
                this.Ids.AddRange(other.Ids);
            }
        }
        /// <summary>
        /// Replaces Ids with a new list instead of clearing the old one, so a list reference taken
        /// from this object earlier keeps its contents. other must not be null.
        /// </summary>
        public void Copy(StopId other)
        {
            this.BusNumber = other.BusNumber;
            this.CompanyID = other.CompanyID;
            this.Direction = other.Direction;

            this.Ids = new List<string>();
            if (other.Ids != null && other.Ids.Count > 0)
            {
                this.Ids.AddRange(other.Ids);
            }
        }
        /// <summary>
        /// False for a null or empty list. The ids themselves are not checked.
        /// </summary>
        public bool IsIdsOK
        {
            get
            {
                if(this.Ids == null)
                {
                    return false;
                }
                if(this.Ids.Count <= 0)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// True only if both objects have a non-blank bus number and a company and direction other
        /// than None, both have at least one id, and the three keys match exactly. The id lists are
        /// not compared. For example, the same bus number and company with inbound on one side and
        /// outbound on the other gives false.
        /// </summary>
        public bool IsOK(StopId other) 
        {
            if(string.IsNullOrWhiteSpace(other.BusNumber))
            {
                return false;
            }
            if(other.CompanyID == company_id.None)
            {
                return false;
            }
            if(other.Direction == direction.None)
            {
                return false;
            }
            if(!other.IsIdsOK)
            {
                return false;
            }
            if(string.IsNullOrWhiteSpace(this.BusNumber))
            {
                return false;
            }
            if(this.CompanyID == company_id.None)
            {
                return false;
            }
            if(this.Direction == direction.None)
            {
                return false;
            }

            if(this.BusNumber == other.BusNumber && this.CompanyID == other.CompanyID && this.Direction == other.Direction && IsIdsOK)
            {
                return true;
            }

            return false;
        }
    }
}
