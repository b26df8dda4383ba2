/*
 * Declares a disposable client that answers strings with suggestion arrays from registered
 * handlers.
 */
using System;
using Microsoft.AspNetCore.SignalR.Client;

namespace DBExchange.Suggestions
{
    public interface ISuggestionsClient : IDisposable
    {
        /// <summary>
        /// Returns the client so setter calls chain.
        /// </summary>
        ISuggestionsClient SetAddsHandler(Func<string, SuggestionsItem[]> handler);

        ISuggestionsClient SetNameHandler(Func<string, SuggestionsItem[]> handler);

        bool Connected { get; }
    }
}
