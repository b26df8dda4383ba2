using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using EVBEBEX.AndromedaNetSdk.Models;
using EVBEBEX.Integration.Rest;
using UriBuilder = EVBEBEX.Integration.Rest.UriBuilder;

namespace EVBEBEX.AndromedaNetSdk
{
    /// <summary>
    /// REST client of the Andromeda server: every request carries the API key in the apiKey
    /// header and answers an ApiResult instead of throwing.
    /// </summary>
    public class AndromedaClient : BaseRestClient
    {
        private readonly string baseUrl;
        private readonly string apiKey;

        public AndromedaClient(string baseUrl, string apiKey)
        {
            this.baseUrl = baseUrl;
            this.apiKey = apiKey;
        }

        public override HttpClientBuilder GetHttpClientBuilder()
        {
            return new HttpClientBuilder().AddTimeout(30).AddHeader("apiKey", apiKey);
        }

        /// <summary>
        /// One page of objects from the given position (the first is 1); an empty page ends the
        /// list.
        /// </summary>
        public Task<ApiResult> GetObjects(int start = 1)
        {
            return Get<List<SecurityObject>, IEnumerable<SecurityObject>>(Url("api/sites").SetParam("start", start));
        }

        public Task<ApiResult> GetObject(string number)
        {
            // Encoded so a number holding a slash or space stays one path segment; the site ids
            // below are encoded the same way.
            return Get<SecurityObject, SecurityObject>(Url("api/sites/number/" + WebUtility.UrlEncode(number)));
        }

        public Task<ApiResult> GetParts(string id)
        {
            return Get<List<PartObject>, IEnumerable<PartObject>>(Url("api/sites/" + WebUtility.UrlEncode(id) + "/parts"));
        }

        public Task<ApiResult> GetZones(string id)
        {
            return Get<List<ZoneObject>, IEnumerable<ZoneObject>>(Url("api/sites/" + WebUtility.UrlEncode(id) + "/zones"));
        }

        public Task<ApiResult> GetUsers(string id)
        {
            return Get<List<CustomerObject>, IEnumerable<CustomerObject>>(Url("api/sites/" + WebUtility.UrlEncode(id) + "/customers"));
        }

        private UriBuilder Url(string path)
        {
            return new UriBuilder().SetBaseUrl(baseUrl).SetPath(path);
        }

        /// <summary>
        /// TRead is the type the body is read as, TData the type the result exposes; the constraint
        /// keeps every TRead assignable to TData, e.g. List&lt;PartObject&gt; as
        /// IEnumerable&lt;PartObject&gt;.
        /// </summary>
        private async Task<ApiResult> Get<TRead, TData>(UriBuilder url)
            where TRead : class, TData
        {
            // The result is disposed only after the body has been read below.
            using (var result = await GetAsync(url))
            {
                // No response at all is a ConnectionError carrying the client's own message.
                if (result.Response == null)
                    return new ApiResult { Type = ApiResult.ResultType.ConnectionError, Message = result.Message };

                if (!result.Succes)
                {
                    // 401 and 403 both become Unauthorized, 404 NotFound, any other failing status
                    // Error.
                    var type = result.HttpStatus == HttpStatusCode.Unauthorized || result.HttpStatus == HttpStatusCode.Forbidden
                        ? ApiResult.ResultType.Unauthorized
                        : result.HttpStatus == HttpStatusCode.NotFound ? ApiResult.ResultType.NotFound : ApiResult.ResultType.Error;
                    return new ApiResult { Type = type, Message = result.Response.ReasonPhrase };
                }

                var data = await result.Read<TRead>();
                // A successful status whose body reads as null is still reported as Error.
                if (data == null)
                    return new ApiResult { Type = ApiResult.ResultType.Error, Message = result.Message };

                return new ApiResult<TData> { Type = ApiResult.ResultType.OK, Data = data };
            }
        }
    }
}
