/*
 * Wraps GET and POST requests so that callers get a WebResult instead of an exception. Each call
 * asks the subclass's builder for a new client and disposes it once the request ends. Any thrown
 * exception becomes a failed result that carries only the exception's message.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace EVBEBEX.Integration.Http
{
    public abstract class BaseWebClient
    {
        /// <summary>
        /// Called once per request, so no client is shared between calls; the subclass decides how
        /// each client is configured.
        /// </summary>
        public abstract WebClientBuilder GetWebClientBuilder();

        public async Task<WebResult> GetAsync(string url)
        {
            try
            {
                using (var client = GetWebClientBuilder().Build())
                {
                    var result = await client.DownloadStringTaskAsync(url);

                    return WebResult.Build(true, result);
                }
            }
            catch (Exception ex)
            {
                // A failed result has null content, and only the exception message is kept, so the
                // exception type and stack trace are lost.
                return WebResult.Build(false, null, ex.Message);
            }
        }

        public async Task<WebResult> PostAsync(string url, string data)
        {
            try
            {
                using (var client = GetWebClientBuilder().Build())
                {
                    var result = await client.UploadStringTaskAsync(url, data);

                    return WebResult.Build(true, result);
                }
            }
            catch (Exception ex)
            {
                return WebResult.Build(false, null, ex.Message);
            }
        }

        public async Task<WebResult> PostAsync<T>(string url, T data)
        {
            try
            {
                using (var client = GetWebClientBuilder().Build())
                {
                    // Json.NET serializes the data without indentation; a null argument is sent as
                    // the text "null".
                    var result = await client.UploadStringTaskAsync(url, JsonConvert.SerializeObject(data, Formatting.None));

                    return WebResult.Build(true, result);
                }
            }
            catch (Exception ex)
            {
                return WebResult.Build(false, null, ex.Message);
            }
        }
    }
}
