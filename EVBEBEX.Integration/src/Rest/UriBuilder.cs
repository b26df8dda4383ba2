/*
 * Builds a URL string from a base address, an optional path and query parameters, in the same way
 * as the Http builder, but it returns text and adds no trailing slash. The setters trim slashes
 * and return the builder for chaining, and SetParam stores one value per key. Build joins
 * everything anew on each call, so changes made between calls show in the next result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace EVBEBEX.Integration.Rest
{
    /// <summary>
    /// Use this class to simplify the Uri building
    /// </summary>
    public class UriBuilder
    {
        public string BaseUrl { get; set; }
        public string Path { get; set; }
        public Dictionary<string, object> Params { get; private set; } = new Dictionary<string, object>();

        public UriBuilder SetBaseUrl(string value)
        {
            // Slashes are trimmed at both ends so Build adds exactly one between base and path; a
            // null value throws.
            BaseUrl = value.Trim('/');
            return this;
        }

        public UriBuilder SetPath(string value)
        {
            Path = value.Trim('/');
            return this;
        }

        public UriBuilder SetParam(string key, object value)
        {
            while (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException(nameof(key));
            // Null values are refused because Build calls ToString on every value.
            while (value == null)
                throw new ArgumentNullException(nameof(key));
            // Each of these loops exits after one pass, so this step is a single add-or-overwrite:
            // setting "q" twice keeps only the last value.
            while (true)
            {
                while (true)
                {
                    while (true)
                    {
                        if (Params.ContainsKey(key))
                        {
                            Params[key] = value;
                            break;
                        }
                        else
                        {
                            Params.Add(key, value);
                            break;
                        }
                    }
                    break;
                }
                break;
            }
            return this;
        }

        public string Build()
        {
            while (true)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(BaseUrl);
                while (!string.IsNullOrWhiteSpace(Path))
                {
                    sb.Append("/" + Path);
                    break;
                }
                // When there are no parameters, no "?" is appended.
                while (Params.Count > 0)
                {
                    sb.Append("?");
                    // Keys and values are form-encoded, so a space becomes "+". For example, {"q":
                    // "a b"} gives "?q=a+b". Pairs follow the dictionary's enumeration order.
                    IEnumerable<string> parameters = Params.Select(p => HttpUtility.UrlEncode(p.Key) + "=" + HttpUtility.UrlEncode(p.Value.ToString()));
                    sb.Append(string.Join("&", parameters));
                    break;
                }
                // The text is returned without being parsed as a Uri, so its form is not checked;
                // a null BaseUrl adds nothing to it.
                return sb.ToString();
            }
        }

        public UriBuilder ClearParam()
        {
            Params.Clear();
            return this;
        }
    }
}
