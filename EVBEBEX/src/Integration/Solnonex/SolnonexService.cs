/*
 * Wraps a JSON-over-HTTP API. It logs in with configured credentials to get a Basic token, reuses
 * that token for up to 30 minutes, and posts requests for object lists, object status changes and
 * alarm closing. Each request method first runs Authorization, which reuses or refreshes the
 * token. GetHttpOptions then builds fresh per-call options that carry the current token, and
 * serviceCaller runs the request. Lookups by id or number all go through LoadObjectsRequest, which
 * also puts each returned object into an in-memory cache. Errors inside the request lambdas become
 * empty lists, null or false instead of exceptions.
 */
namespace EVBEBEX.Integration.Solnonex;
using EVBEBEX.Integration.Solnonex.Helpers;
using EVBEBEX.Integration.Solnonex.Models.Requests;
using EVBEBEX.Integration.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using TinyCache;
using TinyCache.Extensions;
using KeyedTaskHost;
using UriBuilder = EVBEBEX.Integration.Http.UriBuilder;

public class SolnonexService : IDisposable
{
    /// <summary>
    /// Supplies Host, Login, Password, HttpClientTimeout and ObjectCacheSeconds to every request
    /// built here.
    /// </summary>
    protected readonly SolnonexConfig config;

    protected IHttpServiceCaller serviceCaller { get; private set; }

    /// <summary>
    /// A null or blank value means no token is held, so GetHttpOptions sends no Authorization
    /// header and Authorization performs a fresh login.
    /// </summary>
    protected string AuthToken { get; private set; }

    /// <summary>
    /// Set by SetToken and compared with DateTime.Now in Authorization to decide whether the token
    /// is still within its 30-minute window.
    /// </summary>
    private DateTime lastTokenIssuTime { get; set; }
    /// <summary>
    /// Created with one permit, so only one SetToken call at a time writes the token and its issue
    /// time.
    /// </summary>
    private SemaphoreSlim semaphore;
    /// <summary>
    /// Filled by LoadObjectsRequest with entries keyed by object Index that expire after
    /// ObjectCacheSeconds.
    /// </summary>
    protected IMemoryCache cache;
    internal TokenSession tokenSession;

    public SolnonexService(SolnonexConfig config)
    {
        this.config = config;
        serviceCaller = new HttpServiceCaller();
        semaphore = new SemaphoreSlim(1, 1);
        cache = new MemoryCache(new MemoryCacheOptions());
        tokenSession = new TokenSession();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected HttpClientOptions GetHttpOptions()
    {
        // The options are rebuilt on every call so the header always reflects the token current at
        // that moment. new Uri throws if config.Host is not an absolute URI.
        var httpOptions = new HttpClientOptions()
        {
            HttpClientTimeout = config.HttpClientTimeout,
            EndPoint = new Uri(config.Host),
        };

		// During login AuthToken has just been cleared, so the login request goes out without this
		// header.
		if (!string.IsNullOrWhiteSpace(AuthToken))
		{
			// The token is sent exactly as the login response returned it, prefixed with the Basic
			// scheme.
			httpOptions.AddHeader("Authorization", "Basic " + AuthToken);
		}

		// JSON is requested on every call, including the login call.
		httpOptions.AddHeader("Accept", "application/json");

        return httpOptions;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected async Task SetToken(string? token = null)
    {
        await semaphore.WaitAsync();

        try
        {
            // Calling with no argument stores null, which forces the next Authorization call to
            // log in again.
            AuthToken = token;
            // The time is also stamped when the token is cleared; this is harmless because reuse
            // also requires a non-blank token.
            lastTokenIssuTime = DateTime.Now;
        }
        finally
        {
            semaphore.Release();
        }
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    protected async Task<bool> Authorization(CancellationToken cancellationToken = default)
    {
        try
        {
			// Example: a token stored at 10:00 and checked at 10:29 gives 29 minutes and is
			// reused; checked at 10:30 it gives 30, which is not below 30, so a new login happens.
			var tokenLifetime = DateTime.Now - lastTokenIssuTime;
			if (!string.IsNullOrWhiteSpace(AuthToken) && tokenLifetime.TotalMinutes < 30)
			{
                return true;
			}

            // Cleared before GetHttpOptions runs so the login call does not carry the stale token.
            AuthToken = null;
            var auth_uri = new UriBuilder(config.Host)
                .SetPath("/api/auth/login")
                .Build();

            // The lambda turns HTTP failures and exceptions into null, so a failed login makes
            // this method return false rather than throw.
            var login = await serviceCaller.CallService(
                GetHttpOptions(), async httpClient =>
                {
                    try
                    {
                        var body = new LoginRequest(config.Login, config.Password);
                        var response = await httpClient.PostAsJsonAsync(auth_uri, body, cancellationToken);

                        if (response.IsSuccessStatusCode)
                            return await response.Content.ReadAsAsync<Models.Responses.LoginResponse>(cancellationToken);

                        return null;
                    }
                    catch
                    {
                        return null;
                    }
                });

            // A login counts as successful only for an admin account (UserIsAdmin == 1) that is
            // not disabled and has a non-blank BasicToken. Otherwise false is returned and
            // AuthToken stays null.
            if (login is not null && login.UserIsAdmin == 1)
            {
                if (login.Disabled != 0)
                    return false;

                if (string.IsNullOrWhiteSpace(login.BasicToken))
                    return false;

                await SetToken(login.BasicToken);

                return true;
            }

            return false;
        }
        catch (Exception)
        {
            throw;
        }
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    protected async Task<bool> CheckResponseAuth(HttpResponseMessage httpResponse)
    {
        try
        {
            if(!httpResponse.IsSuccessStatusCode)
            {
                if(httpResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await SetToken();
                    return false;
                }
                else if (httpResponse.StatusCode == HttpStatusCode.Forbidden)
                {
                    await SetToken();
                    return false;
                }
            }
        }
        catch (Exception)
        {
            throw;
        }

        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public async Task<List<Models.ObjectModel>> LoadObjectsTree(
        CancellationToken cancellationToken = default)
    {
        try
        {
            // A failed login yields an empty list rather than an exception.
            if (await Authorization(cancellationToken) == false)
                return new List<Models.ObjectModel>(0);

            var result = await serviceCaller.CallService(
                GetHttpOptions(), async (httpClient) =>
                {
                    try
                    {
                        var requestUri = new UriBuilder(config.Host)
                            .SetPath("/api/GetObjectList")
                            .Build();

                        var request = new ObjectsTreeRequest();

                        var response = await httpClient.PostAsJsonAsync(requestUri, request, cancellationToken);
                        if (response.IsSuccessStatusCode)
                        {
                            // If the body deserializes to null, the foreach below throws, and the
                            // catch turns that into an empty list.
                            var objectsTree = await response.Content.ReadAsAsync<IEnumerable<Models.Responses.ObjectsTreeResponse>?>(cancellationToken);
                            var records = new List<Models.ObjectModel>(100);

                            foreach (var item in objectsTree)
                            {
                                // Flattens the result by appending what GetAllObjects returns for
                                // each top-level response item.
                                records.AddRange(item.GetAllObjects());
                            }

                            return records;
                        }

                        return new List<Models.ObjectModel>(0);
                    }
                    catch
                    {
                        return new List<Models.ObjectModel>(0);
                    }
                });

            // Guards against the caller returning null; an empty list is returned in that case.
            if (result is not null)
                return result;
        }
        catch (Exception)
        {
            throw;
        }

        return new List<Models.ObjectModel>(0);
    }

    /// <summary>
    /// Posts any request body T as JSON to the given URI and expects a JSON array of ObjectModel
    /// back. The list is returned as received, so it may still contain null items, which are only
    /// skipped for caching.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public async Task<List<Models.ObjectModel>> LoadObjectsRequest<T>(
        Uri requestUri,
        T request,
        CancellationToken cancellationToken = default)
    {
        if (await Authorization(cancellationToken) == false)
            return new List<Models.ObjectModel>(0);

        var result = await serviceCaller.CallService(
            GetHttpOptions(), async (httpClient) =>
            {
                try
                {
                    var response = await httpClient.PostAsJsonAsync(requestUri, request, cancellationToken);
                    if (response.IsSuccessStatusCode)
                    {
                        var objects = await response.Content.ReadAsAsync<List<Models.ObjectModel>>(cancellationToken);
                        // A null or empty array falls through to the empty-list return below.
                        if (objects != null && objects.Any())
                        {
                            foreach (var item in objects)
                            {
                                if (item is not null)
                                {
                                    // Each non-null object is cached under its Index with an
                                    // absolute expiry of ObjectCacheSeconds from now.
                                    cache.CreateEntry(item.Index)
                                    .SetAbsoluteExpiration(TimeSpan.FromSeconds(config.ObjectCacheSeconds))
                                    .SetValue(item);
                                }
                            }

                            return objects;
                        }
                    }

                    return new List<Models.ObjectModel>(0);
                }
                catch
                {
                    return new List<Models.ObjectModel>(0);
                }
            });

        if (result is not null)
            return result;

        return new List<Models.ObjectModel>(0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public async Task<Models.ObjectModel?> LoadSingleObjectById(
        object id,
        CancellationToken cancellationToken = default)
    {
        var requestUri = new UriBuilder(config.Host)
            .SetPath("/api/GetObjects")
            .Build();

        // The unboxing cast throws InvalidCastException unless id is a boxed int (a long or a
        // string fails). This happens before any request is made, and the exception reaches the
        // caller.
        var request = new ObjectByIdRequest(new int[] { (int)id });

        var objects = await LoadObjectsRequest(requestUri, request, cancellationToken);

        // Returns null when no object came back, including after a failed login or request.
        return objects.FirstOrDefault();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public async Task<IEnumerable<Models.ObjectModel>> LoadObjectsById(
        int[] id,
        CancellationToken cancellationToken = default)
    {
        var requestUri = new UriBuilder(config.Host)
            .SetPath("/api/GetObjects")
            .Build();

        // All ids go out in a single request; the result order is whatever the server returns.
        var request = new ObjectByIdRequest(id);
        return await LoadObjectsRequest(requestUri, request, cancellationToken);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public async Task<Models.ObjectModel?> LoadSingleObjectByNumber(
        string number,
        CancellationToken cancellationToken = default)
    {
        // Text that is not an integer, such as "12a", returns null with no network call. Text such
        // as "0042" parses to 42.
        if (!int.TryParse(number, out int numberOut))
            return null;

        // Lookup by number uses a different endpoint from lookup by id, but the same response
        // handling.
        var requestUri = new UriBuilder(config.Host)
            .SetPath("/api/GetVaultsByG4Vid")
            .Build();

        var request = new ObjectByNumRequest(new int[] { numberOut });

        var objects = await LoadObjectsRequest(requestUri, request, cancellationToken);

        return objects.FirstOrDefault();
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public async Task<bool> SetStatus(
        int objectId,
        Models.ObjectStatusType status,
        CancellationToken cancellationToken = default)
    {
        try
        {
            if (await Authorization(cancellationToken) == false)
                return false;

            var requestUri = new UriBuilder(config.Host)
                .SetPath("/api/ObjectSetStatus")
                .Build();

            // Only a 2xx response counts as success. Any exception inside the lambda, cancellation
            // included, becomes false.
            var success = await serviceCaller.CallService(GetHttpOptions(), async (httpClient) =>
            {
                try
                {
                    var body = new ObjectSetStatusRequest(objectId, status);

                    var response = await httpClient.PostAsJsonAsync(requestUri, body, cancellationToken);
                    return response.IsSuccessStatusCode;
                }
                catch
                {
                    return false;
                }
            });

            if (!success)
                return false;

            return true;
        }
        catch (Exception)
        {
            throw;
        }
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public async Task<bool> AlarmClose(
        int objectId,
        string message,
        CancellationToken cancellationToken = default)
    {
        try
        {
            if (await Authorization(cancellationToken) == false)
                return false;

            var requestUri = new UriBuilder(config.Host)
                .SetPath("/api/AlarmCloseOnObj")
                .Build();

            // Same pattern as SetStatus: log in if needed, post once, and report only whether the
            // status code was successful.
            var success = await serviceCaller.CallService(GetHttpOptions(), async (httpClient) =>
            {
                try
                {
                    var body = new AlarmCloseOnObjRequest(objectId, message);

                    var response = await httpClient.PostAsJsonAsync(requestUri, body, cancellationToken);
                    return response.IsSuccessStatusCode;
                }
                catch
                {
                    return false;
                }
            });

            if (!success)
                return false;

            return true;
        }
        catch (Exception)
        {
            throw;
        }
    }



    /// <summary>
    /// Set once by Dispose(bool) and checked by ThrowIfDisposed.
    /// </summary>
    bool disposed = false;

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected void ThrowIfDisposed()
    {
        if (disposed)
            throw new ObjectDisposedException(GetType().Name);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected virtual void Dispose(bool disposing)
    {
        // Makes disposal run once; later calls do nothing.
        if (!disposed)
        {
            // When disposing is false, the owned objects are not disposed, but the references
            // below are still dropped.
            if (disposing)
            {
                tokenSession?.Dispose();
                serviceCaller?.Dispose();
                semaphore?.Dispose();
            }

            serviceCaller = null;
            semaphore = null;
            tokenSession = null;
            // The cache reference is dropped without disposing the cache itself.
            cache = null;
            disposed = true;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Dispose()
    {
        Dispose(true);
        // Tells the runtime not to run a finalizer for this instance, since cleanup has already
        // been done here.
        GC.SuppressFinalize(this);
    }
}
