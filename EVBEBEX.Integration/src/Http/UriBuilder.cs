/*
 * Assembles an absolute Uri from a base address, an optional path and query parameters. The
 * setters trim slashes and return the builder so calls can be chained. SetParam keeps one value
 * per key, and Build joins the parts with single slashes and encodes the query. ToString goes
 * through Build, so it follows the same rules.
 */
namespace EVBEBEX.Integration.Http
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Web;
    using Newtonsoft.Json;

    public class UriBuilder
    {
        public string BaseUrl { get; set; }

        public string Path { get; set; }

        public Dictionary<string, object> Params { get; private set; } = new Dictionary<string, object>();

        public UriBuilder()
        {
        }

        public UriBuilder(string baseUrl)
        {
            this.SetBaseUrl(baseUrl);
        }

        public UriBuilder SetBaseUrl(string value)
        {
            this.BaseUrl = value.Trim('/');

            return this;
        }

        public UriBuilder SetPath(string value)
        {
            this.Path = value.Trim('/');

            return this;
        }

        public UriBuilder SetParam(string key, object value)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException("key");
            // Null values are refused because Build calls ToString on every value.
            if (value == null)
                throw new ArgumentNullException("key");

            // Setting an existing key overwrites it, so each key appears once in the query.
            if (this.Params.ContainsKey(key))
            {
                this.Params[key] = value;
            }
            else
            {
                this.Params.Add(key, value);
            }

            return this;
        }

        public Uri Build()
        {
            var builder = new StringBuilder();
            builder.Append(this.BaseUrl);

            if (!string.IsNullOrWhiteSpace(this.Path))
            {
                builder.Append("/" + this.Path);
            }

            if (this.Params.Count > 0)
            {
                builder.Append("?");
                // Keys and values are form-encoded, so a space becomes "+", e.g. "a b" gives
                // "a+b".
                builder.Append(string.Join("&", this.Params.Select(x => HttpUtility.UrlEncode(x.Key) + "=" + HttpUtility.UrlEncode(x.Value.ToString()))));
            }
            else
            {
                builder.Append("/");
            }


            // The joined text must form an absolute URI, or the Uri constructor throws.
            return new Uri(builder.ToString());
        }

        public override string ToString()
        {
            return this.Build().ToString();
        }

        public UriBuilder ClearParam()
        {
            // Only the parameters are dropped; BaseUrl and Path stay, so the builder can be reused
            // for another query.
            this.Params.Clear();
            return this;
        }
    }
}
