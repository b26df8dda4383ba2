/*
 * Answers lookup requests that the hub pushes over the SignalR connection inherited from the base
 * client. The constructor subscribes two hub methods, and each carries a request guid and a query
 * string. Each method runs the handler registered through its fluent setter and sends the
 * resulting items back with the same guid and query. A request that arrives while its handler is
 * null gets no reply.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace DBExchange.Suggestions
{
    public class SuggestionsClient : SignalrServiceClient, ISuggestionsClient, IDisposable
    {
        public SuggestionsClient(SignalrClientOptions options) : base(options)
        {
            // The hub method names come from nameof, so renaming DepsWork or NumbersWork changes
            // the names the server must call.
            connection.On<Guid, string>(nameof(DepsWork), DepsWork);
            connection.On<Guid, string>(nameof(NumbersWork), NumbersWork);
        }

        #region Address Deps

        /// <summary>
        /// Null until SetNameHandler is called; while it is null, DepsWork returns without
        /// replying.
        /// </summary>
        private Func<string, SuggestionsItem[]> _namesHandler = null;
        
        /// <summary>
        /// Runs the handler synchronously, then sends the items under "DepsLoadResult" so the
        /// server can match them by guid.
        /// </summary>
        async private Task DepsWork(Guid guid, string query)
        {
            if (_namesHandler == null)
            {
                return;
            }
            var x = _namesHandler?.Invoke(query); // здесь получится задержка, лучше не делать асинхронным
            await connection.SendAsync("DepsLoadResult", guid, query, x);
        }
        
        #endregion
        
        private Func<string, SuggestionsItem[]> _addsHandler = null;
        
        /// <summary>
        /// Works like DepsWork but uses the adds handler, and replies through the same
        /// "DepsLoadResult" hub method.
        /// </summary>
        async private Task NumbersWork(Guid guid, string query)
        {
            if (_addsHandler == null)
            {
                return;
            }
            var x = _addsHandler?.Invoke(query); // здесь получится задержка, лучше не делать асинхронным
            await connection.SendAsync("DepsLoadResult", guid, query, x);
        }
        
        #region Properties
        public bool Connected
        {
            get
            {
                // Reports false once Dispose has nulled the connection, and also in any state
                // other than Connected.
                return this.connection != null && this.connection.State == HubConnectionState.Connected;
            }
        }
        
        #endregion
        
        #region Methods
        /// <summary>
        /// Nulling the connection makes later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.connection != null)
            {
                this.connection.DisposeAsync();
                this.connection = null;
            }
        }

        #endregion
        
        #region Methods (fluent)
        // Устанавливает обработчик на запрос адресов
        public ISuggestionsClient SetNameHandler(Func<string, SuggestionsItem[]> handler)
        {
            // Returns this so the setters can be chained; setting null stops replies to that
            // request type.
            this._namesHandler = handler;
            return this;
        }
        // Устанавливает обработчик на запрос госномеров
        public ISuggestionsClient SetAddsHandler(Func<string, SuggestionsItem[]> handler)
        {
            this._addsHandler = handler;
            return this;
        }
        #endregion
    }
}
