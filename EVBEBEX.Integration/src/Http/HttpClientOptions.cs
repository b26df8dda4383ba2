namespace EVBEBEX.Integration.Http
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Settings that HttpServiceCaller applies to its shared HttpClient; a header added again
    /// replaces its value.
    /// </summary>
    public class HttpClientOptions
    {
        public TimeSpan HttpClientTimeout { get; set; } = TimeSpan.FromSeconds(100);

        public Uri EndPoint { get; set; }

        public int DefaultConnectionLimit { get; set; } = 10;

        public int ConnectionLeaseTimeoutMs { get; set; } = 60 * 1000;

        public Dictionary<string, string> Headers { get; private set; } = new Dictionary<string, string>();

        public HttpClientOptions AddHeader(string name, string value)
        {
            this.Headers[name] = value;

            return this;
        }
    }
}
