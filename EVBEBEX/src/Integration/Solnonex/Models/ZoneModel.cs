/*
 * Holds one zone as read from JSON and maps it to an IntegrationZone tagged with its object and
 * part.
 */
using Newtonsoft.Json;
using EVBEBEX.Integration.Models;

namespace EVBEBEX.Integration.Solnonex.Models
{
    public class ZoneModel
    {
        [JsonProperty("id")]
        public int Index { get; set; }

        [JsonProperty("num")]
        public int Number { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }


        public IntegrationZone MapModel(object objectId, object partId, int partNumber)
        {
            try
            {
                // A zone needs a non-blank name and a number above 0, so zone 0 maps to null,
                // while PartModel keeps part 0.
                if (!string.IsNullOrWhiteSpace(Name) && Number > 0)
                    return new IntegrationZone()
                    {
                        Id = Index,
                        ObjectId = objectId,
                        PartId = partId,
                        PartNumber = partNumber,
                        Number = Number,
                        Name = Name
                    };

                return null;
            }
            catch { return null; }
        }
    }
}
