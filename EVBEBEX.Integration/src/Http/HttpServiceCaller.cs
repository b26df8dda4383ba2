/*
 * Runs a caller-supplied delegate against one HttpClient that is created on the first call and
 * reused until disposal. Only that first call sets the process-wide ServicePointManager connection
 * limit, the endpoint's lease timeout and the client timeout from its options, so later calls'
 * values for these are ignored. Every call then rewrites default headers, which stay on the shared
 * client across calls, each call overwriting only the names it supplies.
 */
namespace EVBEBEX.Integration.Http
{
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Threading.Tasks;

    public class HttpServiceCaller : IHttpServiceCaller, IDisposable
    {
        public async Task<T> CallService<T>(
            HttpClientOptions options,
            Func<HttpClient, Task<T>> func)
        {
            // Rejects use after Dispose, which nulls the client; without this check a fresh client
            // would quietly be created.
            if (this._disposed) throw new ObjectDisposedException(this.GetType().Name);
            if (this._client == null)
            {
                ServicePointManager.DefaultConnectionLimit = options.DefaultConnectionLimit;
                var service = ServicePointManager.FindServicePoint(options.EndPoint);
                if (service != null)
                {
                    service.ConnectionLeaseTimeout = options.ConnectionLeaseTimeoutMs;
                }

                this._client = new HttpClient();
                this._client.Timeout = options.HttpClientTimeout;
            }

            foreach (var header in options.Headers)
            {
                // Clears every value under this name before adding, so a header from an earlier
                // call is replaced rather than given a second value.
                while (this._client.DefaultRequestHeaders.Contains(header.Key))
                {
                    this._client.DefaultRequestHeaders.Remove(header.Key);
                }
                
                this._client.DefaultRequestHeaders.TryAddWithoutValidation(header.Key, header.Value);
            }

            var result = await func(this._client);

            return result;
        }

        #region Disposable

        private bool _disposed = false;
        private HttpClient _client = null;

        ~HttpServiceCaller()
        {
            this.Dispose(disposing: false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    // The finalizer path skips this and leaves the client to its own finalization.
                    if (this._client != null)
                    {
                        this._client.Dispose();
                    }
                }

                this._client = null;
                this._disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
