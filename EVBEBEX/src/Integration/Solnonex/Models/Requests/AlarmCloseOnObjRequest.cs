/*
 * Request body pairing an object id with a closing comment, serialized under the keys objectId and
 * closeComment.
 */
using Newtonsoft.Json;

namespace EVBEBEX.Integration.Solnonex.Models.Requests
{
    public class AlarmCloseOnObjRequest
    {
        public AlarmCloseOnObjRequest(int id, string message)
        {
            Id = id;
            Message = message;
        }

        [JsonProperty("objectId")]
        public int Id { get; set; }

        [JsonProperty("closeComment")]
        public string Message { get; set; }
    }
}
