/*
 * Keeps a SignalR hub connection, authenticated with a bearer API key, that subclasses use through
 * the protected connection field. The constructor builds the connection, reconnects from the
 * Closed event, and starts a background loop that waits one reconnect interval and then calls
 * Connect every 30 seconds. Connect hands any caller arriving while a start is pending the same
 * task. It waits one reconnect interval before every attempt except the first, and reports a
 * failed or canceled start as false.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DBExchange.Suggestions
{
    /// <summary>
    /// Reconnects automatically
    /// </summary>
    public abstract class SignalrServiceClient
    {
        private readonly SignalrClientOptions options;

        protected HubConnection connection;
        private Task<bool> CnxTsk;
        private volatile bool firstAttempt = true;
        private Task connectionTask;

        public SignalrServiceClient(SignalrClientOptions options)
        {
            if ((this.options = options) is null)
                throw new ArgumentNullException(nameof(options));

            connection = new HubConnectionBuilder()
                .WithUrl(options.SignalRHost, config =>
                {
                    config.Headers.Add("Authorization", "Bearer " + options.ApiKey);
                })
                .WithAutomaticReconnect(new[] { options.TimeReconnect })
                .Build();

            connection.Closed += _ => Connect();
            connectionTask = KeepConnected();
        }
        private async Task KeepConnected()
        {
            await Task.Delay(options.TimeReconnect);
            while (connection != null)
            {
                await Connect();
                // When the connection is already up, Connect returns true at once, so this poll
                // costs little.
                await Task.Delay(30000);
            }
        }
        protected async Task<bool> Connect(CancellationToken cancellationToken = default)
        {
            if (connection != null)
            {
                if (connection.State == HubConnectionState.Connected)
                    return true;
            }
            // While a start is pending, later callers await this same task instead of starting the
            // connection again.
            if (CnxTsk == null)
            {
                CnxTsk = Task.Run
                (
                    function: async () =>
                    {
                        if (!firstAttempt)
                            await Task.Delay(options.TimeReconnect, cancellationToken);
                        firstAttempt = false;
                        if (cancellationToken.IsCancellationRequested)
                            return false;
                        if (connection == null)
                            return false;
                        return await connection.StartAsync(cancellationToken).ContinueWith(tsk =>
                        {
                            // Clearing the shared task here lets the next Connect call make a
                            // fresh attempt.
                            CnxTsk = null;
                            return
                            !tsk.IsFaulted && !tsk.IsCanceled;
                        });
                    },
                    cancellationToken
                );
            }
            return await CnxTsk;
        }
    }
}
