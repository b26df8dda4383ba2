/*
 * Holds one person as read from JSON and maps it to an IntegrationUser bound to a given object id.
 */
using Newtonsoft.Json;

namespace EVBEBEX.Integration.Solnonex.Models
{
    public class UserModel
    {
        /// <summary>
        /// Kept as text: MapModel uses it as Id unchanged and parses it for KeyNumber, so "17"
        /// gives 17 and "A7" gives 0.
        /// </summary>
        [JsonProperty("key")]
        public string Number { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("phone1")]
        public string PhoneFirst { get; set; }

        [JsonProperty("phone2")]
        public string PhoneSecond { get; set; }

        public EVBEBEX.Integration.Models.IntegrationUser MapModel(object objectId)
        {
            try
            {
                // Only a non-blank name is required; otherwise, or if mapping throws, null is
                // returned.
                if (!string.IsNullOrWhiteSpace(Name))
                    return new EVBEBEX.Integration.Models.IntegrationUser()
                    {
                        Id = Number,
                        KeyNumber = int.TryParse(Number, out int keyNumber) ? keyNumber : 0,
                        ObjectId = objectId,
                        PhoneMobile = PhoneFirst,
                        PhoneWork = PhoneSecond,
                        Name = Name
                    };

                return null;
            }
            catch { return null; }
        }
    }
}
