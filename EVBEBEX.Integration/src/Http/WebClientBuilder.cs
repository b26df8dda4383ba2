/*
 * Collects request headers in a dictionary through chained calls, and each Build copies them into
 * a new WebClient that uses UTF-8 encoding. Setting a name again overwrites its value and a blank
 * value is ignored, so the builder holds at most one value per key. Keys use the dictionary's
 * default case-sensitive comparison.
 */
namespace EVBEBEX.Integration.Http
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;

    public class WebClientBuilder
    {
        /// <summary>
        /// Runs once, before the type is first used, making code-page encodings available to
        /// Encoding.GetEncoding.
        /// </summary>
        static WebClientBuilder()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
        public Dictionary<string, string> Headers { get; private set; } = new Dictionary<string, string>();

        public WebClientBuilder AddUserAgent(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException();

            this.AddHeader("user-agent", name);

            return this;
        }
        public WebClientBuilder AddBearerToken(string token, string prefix = "Bearer")
        {
            if (string.IsNullOrWhiteSpace(token))
                throw new ArgumentNullException();

            // With token "abc" and the default prefix the value is "Bearer abc"; an empty prefix
            // still leaves the joining space, giving " abc".
            this.AddHeader("Authorization", prefix + " " + token);

            return this;
        }
        public WebClientBuilder RemoveAuthorization()
        {
            this.RemoveHeader("Authorization");

            return this;
        }

        public WebClientBuilder AddHeader(string name, string value)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException("name");
            // A blank value leaves any existing value under the name unchanged rather than
            // removing it.
            if (string.IsNullOrWhiteSpace(value))
                return this;

            if (this.Headers.ContainsKey(name))
            {
                this.Headers[name] = value;
            }
            else
            {
                this.Headers.Add(name, value);
            }
            
            return this;
        }

        public WebClientBuilder RemoveHeader(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException("name");

            if (this.Headers.ContainsKey(name))
            {
                this.Headers.Remove(name);
            }

            return this;
        }

        public WebClient Build()
        {
            var client = new WebClient()
            {
                Encoding = Encoding.GetEncoding("utf-8")
            };

            // Headers are copied, so later changes to the builder do not affect clients already
            // built.
            foreach (var item in this.Headers)
            {
                client.Headers.Add(item.Key, item.Value);
            }

            return client;
        }
    }
}
