/*
 * Converts integration model records into the exchange types ExObject, ExSection, ExZone and
 * ExUser. Each method validates a record's key fields and name and copies the caller's
 * objectNumber string unchanged into child records. It returns null both for rejected records and
 * for any exception raised while building the result, including a failed Convert.ToInt32 on an
 * identifier.
 */
using EVBEBEX.DBExchange.Data;
using EVBEBEX.Integration.Models;
using System;

namespace EVBEBEX.DBExchange.Utils
{
    class Solnonex
    {
        public static ExObject ParseObject(IntegrationObject obj)
        {
            try
            {
                if (obj != null && obj.Id != null && !string.IsNullOrWhiteSpace(obj.Name))
                {
                    // Convert.ToInt32 turns the integration Id into the int Id, and if it throws,
                    // the catch returns null. Type is always left empty, and a blank address, city
                    // or region becomes an empty string.
                    var converted = new ExObject()
                    {
                        Id = Convert.ToInt32(obj.Id),
                        Number = obj.Number.ToString(),
                        Adds = !string.IsNullOrWhiteSpace(obj.Adds) ? obj.Adds : string.Empty,
                        Name = obj.Name,
                        Type = string.Empty,
                        City = !string.IsNullOrWhiteSpace(obj.City) ? obj.City : string.Empty,
                        Region = !string.IsNullOrWhiteSpace(obj.Region) ? obj.Region : string.Empty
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

        public static ExSection ParseSection(IntegrationPart part, string objectNumber)
        {
            try
            {
                // Section numbers must be positive, so number 0 is rejected. ObjectID is converted
                // from the part's own ObjectId, while ObjectNumber is the caller's string, so the
                // two are not checked against each other.
                if (part != null && part.Number > 0 && !string.IsNullOrWhiteSpace(part.Name))
                {
                    var converted = new ExSection()
                    {
                        Id = Convert.ToInt32(part.Id),
                        ObjectID = Convert.ToInt32(part.ObjectId),
                        ObjectNumber = objectNumber,
                        Number = part.Number,
                        Name = part.Name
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

        public static ExZone ParseZone(IntegrationZone zone, string objectNumber)
        {
            try
            {
                // Zones follow the section rule of a positive number, but Number is stored as
                // text, e.g. 7 becomes "7".
                if(zone != null && zone.Number > 0 && !string.IsNullOrWhiteSpace(zone.Name))
                {
                    var converted = new ExZone()
                    {
                        Id = Convert.ToInt32(zone.Id),
                        ObjectID = Convert.ToInt32(zone.ObjectId),
                        ObjectNumber = objectNumber,
                        Number = zone.Number.ToString(),
                        Name = zone.Name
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

        public static ExUser ParseUser(IntegrationUser user, string objectNumber)
        {
            try
            {
                // Unlike sections and zones, key number 0 is accepted here; only negative keys and
                // blank names are rejected. Id is fixed at 0, and the key number is stored as
                // text.
                if (user != null && user.KeyNumber >= 0 && !string.IsNullOrWhiteSpace(user.Name))
                {
                    var converted = new ExUser()
                    {
                        Id = 0,
                        ObjectID = Convert.ToInt32(user.ObjectId),
                        ObjectNumber = objectNumber,
                        KeyNumber = user.KeyNumber.ToString(),
                        Name = user.Name,
                        PhoneMobile = !string.IsNullOrWhiteSpace(user.PhoneMobile) ? user.PhoneMobile : string.Empty,
                        PhoneHome = !string.IsNullOrWhiteSpace(user.PhoneHome) ? user.PhoneHome : string.Empty,
                        PhoneWork = !string.IsNullOrWhiteSpace(user.PhoneWork) ? user.PhoneWork : string.Empty
                    };
                    return converted;
                }
                return null;
            }
            catch(Exception ex)
            {
                return null;
            }
        }
    }
}
