/*
 * Request body pairing an object id with an ObjectStatusType value, serialized under the keys
 * objectId and status.
 */
using Newtonsoft.Json;

namespace EVBEBEX.Integration.Solnonex.Models.Requests
{
    public class ObjectSetStatusRequest
    {
        public ObjectSetStatusRequest(int id, ObjectStatusType status)
        {
            Id = id;
            Status = status;
        }

        [JsonProperty("objectId")]
        public int Id { get; set; }

        [JsonProperty("status")]
        public ObjectStatusType Status { get; set; }
    }
}
