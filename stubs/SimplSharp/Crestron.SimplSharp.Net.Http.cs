// Stand-in for the processor's SDK (Crestron.SimplSharp.Net.Http), which no registry serves: the
// URL, request type and header types that ProtocolRequestUtil builds a request from.
using System.Collections.Generic;

namespace Crestron.SimplSharp.Net.Http
{
    public enum RequestType { Get, Post }

    /// <summary>
    /// An absolute URL.
    /// </summary>
    public class UrlParser
    {
        private readonly string myUrl;

        public UrlParser(string url)
        {
            myUrl = url;
        }

        public override string ToString()
        {
            return myUrl;
        }
    }

    /// <summary>
    /// One request header.
    /// </summary>
    public class HttpHeader
    {
        public HttpHeader(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public string Value { get; private set; }
    }

    /// <summary>
    /// The headers of a request, in the order they were added.
    /// </summary>
    public class HttpHeaders : List<HttpHeader>
    {
        public void AddHeader(HttpHeader header)
        {
            Add(header);
        }
    }
}
