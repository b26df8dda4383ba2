/*
 * Request body listing object ids under objectId, plus a callDevice flag that the constructor
 * leaves false.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace EVBEBEX.Integration.Solnonex.Models.Requests
{
    public class ObjectByIdRequest
    {
        public ObjectByIdRequest(int[] ids)
        {
            ObjectIndexes = new List<int>(ids);
        }

        [JsonProperty("objectId")]
        public List<int> ObjectIndexes { get; set; }

        [JsonProperty("callDevice")]
        public bool CallDevice { get; set; }
    }
}
