using Newtonsoft.Json;

namespace EVBEBEX.Integration.Solnonex.Models.Responses
{
    /// <summary>
    /// Flags arrive as integers, not booleans, so compare against 0 and 1.
    /// </summary>
    public class LoginResponse
    {
        /// <summary>
        /// 0 - пользователь не является администратором;
        /// 1 - пользователь является администратором;
        /// </summary>
        [JsonProperty("isAdmin")]
        public int UserIsAdmin { get; set; }

        /// <summary>
        /// 0 - пользователь активен;
        /// 1 - пользователь отключён;
        /// </summary>
        [JsonProperty("disabled")]
        public int Disabled { get; set; }

        /// <summary>
        /// Токен
        /// </summary>
        [JsonProperty("basic")]
        public string BasicToken { get; set; }
    }
}
