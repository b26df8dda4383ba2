/*
 * Request body that copies the given numbers into a list sent under the extId key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace EVBEBEX.Integration.Solnonex.Models.Requests
{
    public class ObjectByNumRequest
    {
        public ObjectByNumRequest(int[] numbers)
        {
            ObjectNumbers = new List<int>(numbers);
        }

        [JsonProperty("extId")]
        public List<int> ObjectNumbers { get; set; }
    }
}
