/*
 * Adapts a remote monitoring service to the IClientIntegration contract, relying on the
 * SolnonexService base for authorization, a cache, the HTTP caller and a session of timed
 * callbacks. Each network call builds a URI from config.Host and a path read from the encrypted
 * string table, runs through serviceCaller with GetHttpOptions, and maps service models to
 * integration models. Service operations first resolve an object by number, because their requests
 * need its numeric Id. ServiceObject can also register a delayed restore with tokenSession under
 * the object number, which runs after the method has returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using EVBEBEX.Integration;
using EVBEBEX.Integration.Http;
using EVBEBEX.Integration.Models;
using EVBEBEX.Integration.Solnonex.Models;
using EVBEBEX.Integration.Solnonex.Models.Requests;
using EVBEBEX.Integration.Solnonex.Models.Responses;
using Newtonsoft.Json;
using UriBuilder = EVBEBEX.Integration.Http.UriBuilder;

namespace EVBEBEX.Integration.Solnonex
{
    public class SolnonexClient : SolnonexService, IClientIntegration
    {
        public SolnonexClient(SolnonexConfig config) : base(config)
        {
        }

        #region Authorization

        ///<inheritdoc />
        public async Task<ConnectionTestResult> TestConnection(
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Exceptions become result codes instead of propagating: HttpRequestException gives
            // ConfigurationError and any other exception gives ServerNotResponse, and the specific
            // catch must stay before the general one for the code to compile.
            try
            {
                // A failed authorization returns Auth without sending the ping request.
                if (!await Authorization(cancellationToken))
                    return ConnectionTestResult.Auth;

                var uri = new UriBuilder(config.Host)
                    .SetPath(ResourceCrypto.StringTable.ResourceDecryptor.ReadEncryptedString(296))
                    .Build();

                return await serviceCaller.CallService(GetHttpOptions(), async httpClient =>
                {
                    var response = await httpClient.PostAsJsonAsync<object>(uri, null, cancellationToken);

                    // A response that fails the auth check also yields Auth, and its body is not
                    // read as a PingResponse.
                    if (!await CheckResponseAuth(response))
                        return ConnectionTestResult.Auth;

                    var result = await response.Content.ReadAsAsync<PingResponse>(cancellationToken);

                    // Only a PingSuccess of exactly 1 counts as success; 0 or any other value
                    // reports ServerNotResponse.
                    return result.PingSuccess == 1 ?
                        ConnectionTestResult.Success :
                        ConnectionTestResult.ServerNotResponse;
                });
            }
            catch (HttpRequestException)
            {
                return ConnectionTestResult.ConfigurationError;
            }
            catch (Exception)
            {
                return ConnectionTestResult.ServerNotResponse;
            }
        }

        #endregion

        #region SolnonexObject

        /// <inheritdoc />
        public async Task<IntegrationObject> LoadObject(
            object id,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var obj = await LoadSingleObjectById(id, cancellationToken);

            // When no object is found, null is returned and MapModel is not called.
            return obj?.MapModel();
        }

        /// <inheritdoc />
        public async Task<IntegrationObject> LoadObject(
            string number,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var obj = await LoadSingleObjectByNumber(number, cancellationToken);

            return obj?.MapModel();
        }

        /// <inheritdoc />
        public async Task<IEnumerable<IntegrationObject>> LoadObjects(
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The whole tree is loaded first, and its entries supply the indexes that are then
            // fetched in batches of config.ObjectsLoadSize.
            var objectsWithHierarchy = await LoadObjectsTree(cancellationToken);
            var result = new List<IntegrationObject>(objectsWithHierarchy.Count());
            // resultIds spans all batches, so an index that appears several times in the tree is
            // requested only once.
            var resultIds = new HashSet<int>();

            // With 250 tree entries and a batch size of 100, the offsets are 0, 100 and 200, and
            // the last batch covers positions 200 to 249.
            for (var offset = 0; offset < objectsWithHierarchy.Count(); offset += config.ObjectsLoadSize)
            {
                var ids = new List<int>(config.ObjectsLoadSize);

                for (var index = offset; index < offset + config.ObjectsLoadSize && index < objectsWithHierarchy.Count(); index++)
                {
                    var objectId = objectsWithHierarchy[index].Index;

                    // HashSet.Add returns false for a repeat, so a batch can hold fewer ids than
                    // the batch size, or none at all.
                    if (resultIds.Add(objectId))
                        ids.Add(objectId);
                }

                // One request is made per batch, even when the batch's id array is empty.
                var objects = await LoadObjectsById(ids.ToArray(), cancellationToken);

                foreach (var obj in objects)
                {
                    var model = obj.MapModel();

                    // Objects whose mapping returns null are dropped, so the result can be shorter
                    // than the tree.
                    if (model != null)
                        result.Add(model);
                }
            }

            return result;
        }

        /// <inheritdoc />
        public async Task<IEnumerable<IntegrationPart>> LoadParts(
            object id,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            object item;

            // A cache hit avoids the network; either way the value is cast to ObjectModel below,
            // so a cached entry must be of that type.
            if (!cache.TryGetValue(id, out item))
                item = await LoadSingleObjectById(id, cancellationToken);

            // A missing object gives an empty array, never null.
            return item == null ? new IntegrationPart[0] : ((EVBEBEX.Integration.Solnonex.Models.ObjectModel)item).MapModelParts();
        }

        /// <inheritdoc />
        public async Task<IEnumerable<IntegrationZone>> LoadZones(
            object id,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            object item;

            if (!cache.TryGetValue(id, out item))
                item = await LoadSingleObjectById(id, cancellationToken);

            return item == null ? new IntegrationZone[0] : ((EVBEBEX.Integration.Solnonex.Models.ObjectModel)item).MapModelZone();
        }

        /// <inheritdoc />
        public async Task<IEnumerable<IntegrationUser>> LoadUsers(
            object id,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            object item;

            if (!cache.TryGetValue(id, out item))
                item = await LoadSingleObjectById(id, cancellationToken);

            return item == null ? new IntegrationUser[0] : ((EVBEBEX.Integration.Solnonex.Models.ObjectModel)item).MapModelUsers();
        }

        #endregion

        #region Service

        /// <inheritdoc />
        public async Task ServiceMessage(
            string number,
            string message,
            string user = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The object is resolved by number first because the log request needs its Id; an
            // unknown number ends the call with nothing sent.
            var obj = await LoadObject(number, cancellationToken);

            if (obj != null)
            {
                // Any exception from authorization or the post ends the call without signalling
                // the caller.
                try
                {
                    if (!await Authorization(cancellationToken)) return;

                    var uri = new UriBuilder(config.Host)
                        .SetPath(ResourceCrypto.StringTable.ResourceDecryptor.ReadEncryptedString(334))
                        .Build();

                    // LogSaveRequest carries only the object's Id, cast to int, and the message
                    // text.
                    var model = new LogSaveRequest((int) obj.Id, message);

                    await serviceCaller.CallService(GetHttpOptions(), async httpClient =>
                    {
                        var response = await httpClient.PostAsJsonAsync<object>(uri, model, cancellationToken);

                        // This success flag is not used by the awaiting code.
                        return response.IsSuccessStatusCode;
                    });
                }
                catch (Exception)
                {
                }
            }
        }

        /// <inheritdoc />
        public async Task<bool> ServiceObject(
            string number,
            string user = null,
            string message = null,
            TimeSpan? timeService = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // An unknown number returns false before any status is changed.
            var obj = await LoadObject(number, cancellationToken);

            if (obj == null)
                return false;

            // The returned value reflects only this immediate switch to Service, not the later
            // restore.
            var result = await SetStatus((int)obj.Id, ObjectStatusType.Service, cancellationToken);

            // The restore runs later under its own token, after this method has returned; a call
            // without a duration schedules no restore.
            if (timeService.HasValue)
                tokenSession.Register(number, timeService.Value, async serviceCancellationToken =>
                {
                    // The restore first closes alarms with a fixed text from the string table,
                    // then sets the status to Serviced, both under the restore's own token.
                    await AlarmClose((int)obj.Id, ResourceCrypto.StringTable.ResourceDecryptor.ReadEncryptedString(740), serviceCancellationToken);
                    // This half-second pause separates the alarm close from the status change and
                    // is not cancelled by the restore's token.
                    await Task.Delay(500);
                    await SetStatus((int)obj.Id, ObjectStatusType.Serviced, serviceCancellationToken);
                });

            return result;
        }

        /// <inheritdoc />
        public Task<bool> PanicTest(
            string number,
            string user = null,
            string message = null,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // PanicTest always passes a duration, so a restore is always scheduled; a
            // config.IntervalPanicTest of 30 restores the object after 30 seconds.
            return ServiceObject(
                number,
                user,
                message,
                TimeSpan.FromSeconds(config.IntervalPanicTest),
                cancellationToken);
        }

        #endregion
    }
}
