/*
 * Holds the connection settings for a SignalR client: a host, an API key and a reconnect interval
 * that defaults to five seconds. The constructor rejects a blank host or key. The properties are
 * plain get/set wrappers over private fields, so they do no checks of their own.
 */
using System;
using System.Runtime.CompilerServices;
// ReSharper disable ConvertToLocalFunction

namespace DBExchange.Suggestions
{
    public class SignalrClientOptions
    {
        private string _signalRHost;
        private string _apiKey;
        private TimeSpan _timeReconnect;

        public string SignalRHost
        {
            get => _signalRHost;
            set => _signalRHost = value;
        }
        public string ApiKey
        {
            get => _apiKey;
            set => _apiKey = value;
        }

        public TimeSpan TimeReconnect
        {
            get => _timeReconnect;
            set => _timeReconnect = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SignalrClientOptions(string host, string apiKey)
        {
            // The default is set before the checks, so every instance that survives construction
            // starts with a 5-second reconnect interval.
            _timeReconnect = TimeSpan.FromSeconds(5d);
            // IsNullOrWhiteSpace also rejects empty and whitespace-only strings such as "  ", and
            // these are still reported as ArgumentNullException.
            if (string.IsNullOrWhiteSpace(host))
            {
                throw new ArgumentNullException(GetResourceString(18724));
            }
            if (string.IsNullOrWhiteSpace(apiKey))
            {
                throw new ArgumentNullException(GetResourceString(18736));
            }
            SignalRHost = host;
            ApiKey = apiKey;
        }

        private static string GetResourceString(int index)
        {
            return (string)Resources2.StringTable.GetString(index);
        }
    }
}
