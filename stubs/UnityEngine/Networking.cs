// Stand-in for Unity's web requests (UnityEngine.Networking, WWWForm), not Unity itself: each request
// is a real HTTP request made off the main thread. The setting UNITY_URL_MAP (from=to pairs
// separated by ;) rewrites the start of an address, so the fixed addresses in the code reach a
// stand-in server on this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly StringBuilder body = new StringBuilder();

        /// <summary>A null value throws, as Unity's does when it encodes the value.</summary>
        public void AddField(string fieldName, string value)
        {
            if (value == null) throw new ArgumentNullException("s");
            if (body.Length > 0) body.Append('&');
            body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value));
        }

        internal byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        private readonly string url;
        private readonly string method;
        private readonly byte[] body;

        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        private long responseCode;
        public DownloadHandler downloadHandler { get; private set; }

        private UnityWebRequest(string url, string method, byte[] body)
        {
            this.url = url;
            this.method = method;
            this.body = body;
            downloadHandler = new DownloadHandler();
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET", null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, "POST", formData.data);
        }

        /// <summary>Starts the request on a thread of its own; the operation is done when it ends.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
            // A foreground thread: a program that quits still lets its last requests finish.
            new Thread(() => { Send(); operation.isDone = true; }).Start();
            return operation;
        }

        public void Dispose()
        {
        }

        /// <summary>The address after UNITY_URL_MAP's rewrites.</summary>
        public static string Map(string address)
        {
            string map = Environment.GetEnvironmentVariable("UNITY_URL_MAP") ?? "";
            foreach (string pair in map.Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && address.StartsWith(pair.Substring(0, eq), StringComparison.Ordinal))
                {
                    return pair.Substring(eq + 1) + address.Substring(eq);
                }
            }
            return address;
        }

        private void Send()
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Map(url));
                request.Method = method;
                request.Timeout = 10000;
                if (body != null)
                {
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = body.Length;
                    using (Stream stream = request.GetRequestStream()) stream.Write(body, 0, body.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    Read(response);
                }
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                if (response == null)
                {
                    isNetworkError = true;
                    error = e.Message;
                    return;
                }
                using (response) Read(response);
                isHttpError = true;
                error = "HTTP/1.1 " + responseCode + " " + response.StatusDescription;
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
        }

        private void Read(HttpWebResponse response)
        {
            responseCode = (long)response.StatusCode;
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                downloadHandler.text = reader.ReadToEnd();
            }
        }
    }
}
