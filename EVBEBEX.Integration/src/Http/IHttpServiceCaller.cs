/*
 * Declares a disposable caller that hands an options-configured HttpClient to supplied functions.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace EVBEBEX.Integration.Http
{
    public interface IHttpServiceCaller : IDisposable
    {
        Task<T> CallService<T>(HttpClientOptions options, Func<HttpClient, Task<T>> func);
    }
}
