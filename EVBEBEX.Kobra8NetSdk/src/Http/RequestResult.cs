/*
 * Outcome of one HTTP call: a success carries the response body in Data with Error empty, and a
 * failure carries only the message, leaving Success false and Data empty.
 */
namespace EVBEBEX.Kobra8NetSdk.Http
{
    public class RequestResult
    {
        public bool Success { get; internal set; }
        public string Data { get; internal set; } = string.Empty;
        public string Error { get; internal set; } = string.Empty;

        public static RequestResult BuildSuccess(string data)
        {
            return new RequestResult()
            {
                Success = true,
                Data = data
            };
        }

        public static RequestResult BuildError(string errorm_message)
        {
            return new RequestResult()
            {
                Error = errorm_message
            };
        }
    }
}
