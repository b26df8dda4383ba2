/*
 * Converts the SDK records SecurityObject, PartObject, ZoneObject and CustomerObject into the
 * exchange types ExObject, ExSection, ExZone and ExUser. Each converter checks that the record's
 * key number and name are present and turns blank optional text into empty strings. It returns
 * null instead of throwing when a record is rejected or conversion fails. ParseObjects applies
 * ParseObject to a whole list. Sections, zones and users take their object link from a number the
 * caller supplies.
 */
using EVBEBEX.AndromedaNetSdk.Models;
using EVBEBEX.DBExchange.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVBEBEX.DBExchange.Utils
{
    class Andromeda
    {
        /// <summary>
        /// Returns null, not an empty list, for a null or empty input. ParseObject catches its own
        /// exceptions and signals rejection with null, so rejected records are added as null
        /// elements. The result therefore always has as many elements as the input, and callers
        /// must skip the nulls.
        /// </summary>
        public static List<ExObject> ParseObjects(List<SecurityObject> list)
        {
            if (list == null || list.Count == 0)
                return null;
            var objects = new List<ExObject>(capacity: list.Count);
            foreach(var obj in list)
            {
                try
                {
                    var parsed = ParseObject(obj);
                    objects.Add(parsed);
                }
                catch { }
            }
            return objects;
        }

        public static ExObject ParseObject(SecurityObject obj)
        {
            try
            {
                if (obj != null && obj.AccountNumber != null && !string.IsNullOrWhiteSpace(obj.Name))
                {
                    // The account number supplies both the numeric Id and its string Number, e.g.
                    // AccountNumber 1024 gives Id 1024 and Number "1024". A blank address or type
                    // name becomes an empty string.
                    var converted = new ExObject()
                    {
                        Id = obj.AccountNumber.Value,
                        Number = obj.AccountNumber.Value.ToString(),
                        Adds = !string.IsNullOrWhiteSpace(obj.Address) ? obj.Address : string.Empty,
                        Name = obj.Name,
                        Type = !string.IsNullOrWhiteSpace(obj.TypeName) ? obj.TypeName : string.Empty
                    };
                    return converted;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        public static ExSection ParseSection(int object_number, PartObject part)
        {
            try
            {
                // A section is kept only if it has a part number and a non-blank description. The
                // object ID and its string form both come from object_number, so 15 yields
                // ObjectID 15 and ObjectNumber "15".
                if (part != null && part.PartNumber != null && !string.IsNullOrWhiteSpace(part.PartDesc))
                {
                    var converted = new ExSection()
                    {
                        Name =  !string.IsNullOrWhiteSpace(part.PartDesc) ? part.PartDesc : string.Empty,
                        ObjectID = object_number,
                        ObjectNumber = object_number.ToString(),
                        Number = part.PartNumber.Value
                    };
                    return converted;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        public static ExZone ParseZone(int object_number, ZoneObject zone)
        {
            try
            {
                if(zone != null && zone.ZoneNumber != null && !string.IsNullOrWhiteSpace(zone.ZoneDesc))
                {
                    // Unlike the section, the zone Number is stored as a string, e.g. ZoneNumber 3
                    // becomes "3".
                    var converted = new ExZone()
                    {
                        Name = zone.ZoneDesc,
                        ObjectID = object_number,
                        ObjectNumber = object_number.ToString(),
                        Number = zone.ZoneNumber.Value.ToString()
                    };
                    return converted;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        public static ExUser ParseUser(int object_number, CustomerObject customer)
        {
            try
            {
                // Only a non-blank customer name is required. A missing user number is stored as
                // key "0", and phone 1 and phone 2 map to the mobile and work phones.
                if(customer != null && !string.IsNullOrWhiteSpace(customer.ObjCustName))
                {
                    var converted = new ExUser()
                    {
                        Name = customer.ObjCustName,
                        Adds = !string.IsNullOrWhiteSpace(customer.ObjCustAddress) ? customer.ObjCustAddress : string.Empty,
                        KeyNumber = customer.UserNumber != null ? customer.UserNumber.Value.ToString() : "0",
                        ObjectID = object_number,
                        ObjectNumber = object_number.ToString(),
                        Role = !string.IsNullOrWhiteSpace(customer.ObjCustTitle) ? customer.ObjCustTitle : string.Empty,
                        PhoneMobile = !string.IsNullOrWhiteSpace(customer.ObjCustPhone1) ? customer.ObjCustPhone1 : string.Empty,
                        PhoneWork = !string.IsNullOrWhiteSpace(customer.ObjCustPhone2) ? customer.ObjCustPhone2 : string.Empty
                    };
                    return converted;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
    }
}
