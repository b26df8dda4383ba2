/*
 * Holds one part as read from JSON, with its zones, and maps it to an IntegrationPart tied to a
 * given object id.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using EVBEBEX.Integration.Models;

namespace EVBEBEX.Integration.Solnonex.Models
{
    public class PartModel
    {
        [JsonProperty("id")]
        public int Index { get; set; }

        [JsonProperty("num")]
        public int Number { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("zones")]
        public List<ZoneModel> Zones { get; set; }

        public IntegrationPart MapModel(object objectId)
        {
            try
            {
                // A part needs a non-blank name and a number of 0 or more; otherwise, or if
                // mapping throws, null is returned.
                if (!string.IsNullOrWhiteSpace(Name) && Number >= 0)
                    return new IntegrationPart()
                    {
                        Id = Index,
                        Number = Number,
                        Name = Name,
                        ObjectId = objectId
                    };

                return null;

            }
            catch { return null; }
        }
    }
}
