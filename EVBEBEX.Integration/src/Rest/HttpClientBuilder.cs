/*
 * Collects a timeout and default request headers through chained calls, then turns them into a
 * configured HttpClient. Each setter returns the same builder, and headers sit in one dictionary
 * keyed by name, so a later value for a name replaces the earlier one. Build reads the timeout and
 * the headers at the moment it is called and returns a new client each time. Set a timeout of at
 * least one second before calling Build, because the timeout starts at zero and HttpClient does
 * not accept a zero timeout.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace EVBEBEX.Integration.Rest
{
    /// <summary>
    /// Use this class to simplify the http client building
    /// </summary>
    public class HttpClientBuilder
    {
        /// <summary>
        /// Starts at zero, and assigning it directly skips the one-second minimum that AddTimeout
        /// enforces.
        /// </summary>
        public TimeSpan Timeout { get; set; }
        /// <summary>
        /// Uses the default case-sensitive comparer, so names that differ only in case become
        /// separate entries.
        /// </summary>
        public Dictionary<string, string> Headers { get; private set; } = new Dictionary<string, string>();

        /// <summary>
        /// Specify the user agent value
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public HttpClientBuilder AddUserAgent(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException();
            AddHeader("User-Agent", name);
            return this;
        }

        /// <summary>
        /// Add authentication header
        /// </summary>
        /// <param name="token"></param>
        /// <param name="prefix"></param>
        public HttpClientBuilder AddBearerToken(string token, string prefix = "Bearer")
        {
            if (string.IsNullOrWhiteSpace(token))
                throw new ArgumentNullException();

            // With the default prefix, the token abc becomes the value Bearer abc.
            AddHeader("Authorization", prefix + " " + token);
            return this;
        }

        /// <summary>
        /// Remove the authorization header
        /// </summary>
        public HttpClientBuilder RemoveAuthorization()
        {
            RemoveHeader("Authorization");
            return this;
        }


        /// <summary>
        /// Add header
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public HttpClientBuilder AddHeader(string name, string value)
        {
            while (string.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException(nameof(name));
            // A null, empty or whitespace value leaves the dictionary untouched, so it neither
            // adds the header nor clears an existing one, and the loop always exits after one
            // pass.
            while (!string.IsNullOrWhiteSpace(value))
            {
                if (Headers.ContainsKey(name))
                {
                    Headers[name] = value;
                    break;
                }
                else
                {
                    Headers.Add(name, value);
                    break;
                }
            }

            return this;
        }

        /// <summary>
        /// Remove header
        /// </summary>
        /// <param name="name"></param>
        public HttpClientBuilder RemoveHeader(string name)
        {
            while (string.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException(nameof(name));
            // Removing a name that is not present does nothing and does not throw.
            while (Headers.ContainsKey(name))
            {
                Headers.Remove(name);
                break;
            }
            return this;
        }

        public HttpClientBuilder AddTimeout(TimeSpan value)
        {
            // The check works on fractional seconds: 500 milliseconds gives TotalSeconds 0.5 and
            // is rejected, while 1.5 seconds is accepted.
            if (value.TotalSeconds < 1)
                throw new ArgumentException("Minimum value is 1 second");
            Timeout = value;
            return this;
        }

        public HttpClientBuilder AddTimeout(int seconds)
        {
            if (seconds < 1)
                throw new ArgumentException("Minimum value is 1 second");
            Timeout = TimeSpan.FromSeconds(seconds);
            return this;
        }

        /// <summary>
        /// Build a new HttpClient
        /// </summary>
        /// <returns></returns>
        public HttpClient Build()
        {
            while (true)
            {
                // Each of the nested loops runs exactly once, so every call yields one new client.
                HttpClient client = new HttpClient();

                while (true)
                {
                    client.Timeout = Timeout;
                    while (true)
                    {
                        foreach (KeyValuePair<string, string> header in Headers)
                        {
                            do
                            {
                                // HttpClient validates header names and values here, so an invalid
                                // entry throws only when Build runs.
                                client.DefaultRequestHeaders.Add(header.Key, header.Value);
                            } while (false);
                        }
                        break;
                    }
                    return client;
                }
            }
        }
    }
}
