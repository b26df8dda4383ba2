/*
 * Request body with a login and a password, set by the constructor and serialized under the keys
 * login and password.
 */
using Newtonsoft.Json;

namespace EVBEBEX.Integration.Solnonex.Models.Requests
{
    public class LoginRequest
    {
        public LoginRequest(string login, string password)
        {
            Login = login;
            Password = password;
        }

        [JsonProperty("login")]
        public string Login { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    }
}
