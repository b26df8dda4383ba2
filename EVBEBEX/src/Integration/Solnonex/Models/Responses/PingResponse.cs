using Newtonsoft.Json;

namespace EVBEBEX.Integration.Solnonex.Models.Responses
{
    /// <summary>
    /// Result of a ping for a requested object; only 1 means the object exists.
    /// </summary>
    public class PingResponse
    {
        /// <summary>
        /// 0 – запрашиваемого объекта на сервере не существует;
        /// 1 - запрашиваемый объект существует на сервере;
        /// </summary>
        [JsonProperty("success")]
        public int PingSuccess { get; set; }
    }
}
