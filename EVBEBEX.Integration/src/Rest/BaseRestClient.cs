/*
 * Sends GET, POST, PUT and DELETE requests and turns each outcome into an ApiResult. Overloads
 * taking a UriBuilder call its Build and pass the string to the string overloads, which do the
 * actual work. Each string overload gets a new client from the subclass's GetHttpClientBuilder,
 * sends one request and disposes the client afterwards. Exceptions raised while sending are caught
 * and returned as an ApiResult carrying the message, so callers inspect the result instead of
 * catching.
 */
using EVBEBEX.Integration.Http;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;

namespace EVBEBEX.Integration.Rest
{
    public abstract class BaseRestClient
    {
        /// <summary>
        /// Called again for every request, so whatever it returns must be able to build a new
        /// client each time; the built client is disposed after a single call.
        /// </summary>
        public abstract HttpClientBuilder GetHttpClientBuilder();

        public async Task<ApiResult> GetAsync(UriBuilder url)
        {
            return await GetAsync(url.Build());
        }

        public async Task<ApiResult> PostAsync<T>(UriBuilder url, T data)
        {
            return await PostAsync<T>(url.Build(), data);
        }

        public async Task<ApiResult> PostAsync(UriBuilder url)
        {
            // A body-less POST still goes through the JSON path, with object as the type and null
            // as the data.
            return await PostAsync<object>(url.Build(), null);
        }

        public async Task<ApiResult> PostAsync(string url)
        {
            return await PostAsync<object>(url, null);
        }

        public async Task<ApiResult> PutAsync<T>(UriBuilder url, T data)
        {
            return await PutAsync<T>(url.Build(), data);
        }

        public async Task<ApiResult> PutAsync(UriBuilder url)
        {
            return await PutAsync<object>(url.Build(), null);
        }

        public async Task<ApiResult> PutAsync(string url)
        {
            return await PutAsync<object>(url, null);
        }

        public async Task<ApiResult> DeletesAsync(UriBuilder url)
        {
            return await DeletesAsync(url.Build());
        }

        public async Task<ApiResult> GetAsync(string url)
        {
            // The using block disposes the client once the awaited call finishes, whether the
            // result comes from the try or the catch.
            using (var client = GetHttpClientBuilder().Build())
            {
                try
                {
                    var result = await client.GetAsync(url);

                    return ApiResult.Build(result);
                }
                catch (Exception ex)
                {
                    // No response exists on this path, so null is passed together with the
                    // exception message.
                    return ApiResult.Build(null, ex.Message);
                }
            }
        }

        public async Task<ApiResult> PostAsync<T>(string url, T data)
        {
            using (var client = GetHttpClientBuilder().Build())
            {
                try
                {
                    // PostAsJsonAsync serializes data as JSON into the request body.
                    var result = await client.PostAsJsonAsync<T>(url, data);

                    return ApiResult.Build(result);
                }
                catch (Exception ex)
                {
                    return ApiResult.Build(null, ex.Message);
                }
            }
        }

        public async Task<ApiResult> PutAsync<T>(string url, T data)
        {
            using (var client = GetHttpClientBuilder().Build())
            {
                try
                {
                    var result = await client.PutAsJsonAsync<T>(url, data);

                    return ApiResult.Build(result);
                }
                catch (Exception ex)
                {
                    return ApiResult.Build(null, ex.Message);
                }
            }
        }

        public async Task<ApiResult> DeletesAsync(string url)
        {
            using (var client = GetHttpClientBuilder().Build())
            {
                try
                {
                    // A non-success status code does not throw here, so it reaches ApiResult.Build
                    // rather than the catch block.
                    var result = await client.DeleteAsync(url);

                    return ApiResult.Build(result);
                }
                catch (Exception ex)
                {
                    return ApiResult.Build(null, ex.Message);
                }
            }
        }
    }
}
