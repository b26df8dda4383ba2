/*
 * Declares the asynchronous operations a client integration offers: testing the connection,
 * loading objects with their parts, zones and users, and sending messages, service requests and
 * panic tests. Every method accepts an optional cancellation token. Objects are found by an
 * untyped id or a string number, and the messaging operations address objects by number only.
 */
using EVBEBEX.Integration.Models;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EVBEBEX.Integration
{
    public interface IClientIntegration
    {
        Task<ConnectionTestResult> TestConnection(CancellationToken cancellationToken = default);
        /// <summary>
        /// The id is typed as object, so its accepted form is left to each implementation.
        /// </summary>
        Task<IntegrationObject> LoadObject(object id, CancellationToken cancellationToken = default);
        Task<IntegrationObject> LoadObject(string number, CancellationToken cancellationToken = default);
        Task<IEnumerable<IntegrationObject>> LoadObjects(CancellationToken cancellationToken = default);
        Task<IEnumerable<IntegrationPart>> LoadParts(object id, CancellationToken cancellationToken = default);
        Task<IEnumerable<IntegrationZone>> LoadZones(object id, CancellationToken cancellationToken = default);
        Task<IEnumerable<IntegrationUser>> LoadUsers(object id, CancellationToken cancellationToken = default);
        Task ServiceMessage(string number, string message, string user = null, CancellationToken cancellationToken = default);
        /// <summary>
        /// Service and panic-test requests report their outcome as a bool.
        /// </summary>
        Task<bool> ServiceObject(string number, string user = null, string message = null, TimeSpan? timeService = default, CancellationToken cancellationToken = default);
        Task<bool> PanicTest(string number, string user = null, string message = null, CancellationToken cancellationToken = default);
    }
}
