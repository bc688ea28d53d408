// Stand-in for the CCI SIMPL# library, which no registry serves: event arguments, the byte buffer
// and helpers that the library calls, and an HTTP client working over System.Net.Http.
using System;
using System.Collections.Generic;
using System.Text;
using Crestron.SimplSharp.Net.Http;

namespace CCI.SimplSharp.Library.Components.EventArguments
{
    /// <summary>
    /// Event arguments carrying one value.
    /// </summary>
    public class GenericEventArgs<T> : EventArgs
    {
        public GenericEventArgs(T payload)
        {
            Payload = payload;
        }

        public T Payload { get; private set; }
    }

    public class StringEventArgs : GenericEventArgs<string>
    {
        public StringEventArgs(string payload)
            : base(payload)
        {
        }
    }

    public delegate void StringEventHandler(object sender, StringEventArgs args);
}

namespace CCI.SimplSharp.Library.IO.Common
{
    /// <summary>
    /// A growing buffer of received bytes; positions count bytes, text is UTF-8.
    /// </summary>
    public class ByteBuffer
    {
        private readonly List<byte> myBytes = new List<byte>();

        public void Append(byte[] data, int count)
        {
            for (int i = 0; i < count; i++)
                myBytes.Add(data[i]);
        }

        /// <summary>
        /// Returns the position of the first occurrence of value, or -1.
        /// </summary>
        public int IndexOf(string value)
        {
            byte[] needle = Encoding.UTF8.GetBytes(value);
            for (int i = 0; i + needle.Length <= myBytes.Count; i++)
            {
                int j = 0;
                while (j < needle.Length && myBytes[i + j] == needle[j])
                    j++;
                if (j == needle.Length)
                    return i;
            }
            return -1;
        }

        public string Substring(int start, int length)
        {
            return Encoding.UTF8.GetString(myBytes.GetRange(start, length).ToArray());
        }

        public void Delete(int start, int count)
        {
            myBytes.RemoveRange(start, count);
        }

        public void Clear()
        {
            myBytes.Clear();
        }
    }
}

namespace CCI.SimplSharp.Library.IO.Utilities
{
    public static class StringUtil
    {
        public static byte[] toByteArray(string value)
        {
            return Encoding.UTF8.GetBytes(value);
        }
    }

    public static class CrestronSimplPlusHelper
    {
        /// <summary>
        /// SIMPL+ reads 1 as true and 0 as false.
        /// </summary>
        public static ushort ToCrestronBool(bool value)
        {
            return (ushort)(value ? 1 : 0);
        }
    }
}

namespace CCI.SimplSharp.Library.Web.Http
{
    /// <summary>
    /// A request to send with HttpClient; UserState comes back with its response.
    /// </summary>
    public class HttpRequest
    {
        public HttpRequest()
        {
            Header = new HttpHeaders();
        }

        public UrlParser Url { get; set; }

        public RequestType RequestType { get; set; }

        public HttpHeaders Header { get; private set; }

        public object UserState { get; set; }

        public string Content { get; set; }
    }

    /// <summary>
    /// The reply to a request: Code is the HTTP status, or 0 when no reply came, and then
    /// ContentString tells why.
    /// </summary>
    public class HttpResponse
    {
        public int Code { get; set; }

        public string ContentString { get; set; }

        public object UserState { get; set; }
    }

    public delegate void HttpResponseCallback(HttpResponse response);

    /// <summary>
    /// Sends requests over System.Net.Http and hands each reply to its callback on a pool thread.
    /// </summary>
    public class HttpClient
    {
        private static readonly System.Net.Http.HttpClient myClient = new System.Net.Http.HttpClient();

        public void DispatchAsync(HttpRequest request, HttpResponseCallback callback)
        {
            HttpResponse response = new HttpResponse();
            response.UserState = request.UserState;
            System.Net.Http.HttpRequestMessage message;
            try
            {
                message = new System.Net.Http.HttpRequestMessage(request.RequestType == RequestType.Post ? System.Net.Http.HttpMethod.Post : System.Net.Http.HttpMethod.Get, request.Url.ToString());
                if (request.Content != null)
                    message.Content = new System.Net.Http.StringContent(request.Content, Encoding.UTF8);
                foreach (HttpHeader header in request.Header)
                {
                    if (!message.Headers.TryAddWithoutValidation(header.Name, header.Value) && message.Content != null)
                    {
                        message.Content.Headers.Remove(header.Name);
                        message.Content.Headers.TryAddWithoutValidation(header.Name, header.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                response.ContentString = ex.Message;
                System.Threading.ThreadPool.QueueUserWorkItem(delegate { callback(response); });
                return;
            }
            myClient.SendAsync(message).ContinueWith(delegate(System.Threading.Tasks.Task<System.Net.Http.HttpResponseMessage> sent)
            {
                try
                {
                    response.Code = (int)sent.Result.StatusCode;
                    response.ContentString = sent.Result.Content.ReadAsStringAsync().Result;
                }
                catch (Exception ex)
                {
                    response.ContentString = ex.GetBaseException().Message;
                }
                callback(response);
            });
        }
    }
}
