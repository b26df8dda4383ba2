/*
 * Request body pairing an object id with a log comment, serialized under the keys objectId and
 * logComment.
 */
using Newtonsoft.Json;

namespace EVBEBEX.Integration.Solnonex.Models.Requests
{
    public class LogSaveRequest
    {
        public LogSaveRequest(int id, string message)
        {
            Id = id;
            Message = message;
        }

        [JsonProperty("objectId")]
        public int Id { get; set; }

        [JsonProperty("logComment")]
        public string Message { get; set; }
    }
}
