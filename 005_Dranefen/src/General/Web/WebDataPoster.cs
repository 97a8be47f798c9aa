using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Dranefen.General.Web
{
    /// <summary>
    /// Posts named text parameters to a web address as an HTML form (application/x-www-form-urlencoded)
    /// and reports the answer through GotResponse, or the failure through Error. Send waits for the
    /// answer; BeginSend posts on a worker thread.
    /// </summary>
    public class WebDataPoster
    {
        private readonly string url;
        private readonly int timeout;
        private readonly List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
        private HttpWebRequest request;

        /// <summary>
        /// A poster that waits 100 seconds for the answer (the HttpWebRequest default).
        /// </summary>
        public WebDataPoster(string url)
            : this(url, 100000)
        {
        }

        public WebDataPoster(string url, int timeout)
        {
            this.url = url;
            this.timeout = timeout;
        }

        public string Url
        {
            get { return url; }
        }

        /// <summary>Raised when a post starts, before the request is made.</summary>
        public event EventHandler StartSending;
        public event EventHandler<ResponseEventArgs> GotResponse;
        public event EventHandler<ExceptionEventArgs> Error;

        public void AddParameter(string name, string value)
        {
            lock (parameters)
            {
                parameters.Add(new KeyValuePair<string, string>(name, value));
            }
        }

        /// <summary>
        /// Forgets the parameters added so far.
        /// </summary>
        public void ClearParameters()
        {
            lock (parameters)
            {
                parameters.Clear();
            }
        }

        /// <summary>
        /// Posts the parameters and waits for the answer; the parameters are cleared afterwards.
        /// </summary>
        public void Send()
        {
            string response;
            EventHandler started = StartSending;
            if (started != null)
                started(this, EventArgs.Empty);
            try
            {
                response = Post();
            }
            catch (Exception ex)
            {
                OnError(new ExceptionEventArgs(ex));
                return;
            }
            OnGotResponse(new ResponseEventArgs(response));
        }

        public void BeginSend()
        {
            Thread thread = new Thread(Send);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Aborts a post in progress; its Error event reports the abort.
        /// </summary>
        public void Abort()
        {
            HttpWebRequest current = request;
            if (current != null)
                current.Abort();
        }

        private string Post()
        {
            StringBuilder body = new StringBuilder();
            lock (parameters)
            {
                foreach (KeyValuePair<string, string> parameter in parameters)
                {
                    if (body.Length > 0)
                        body.Append('&');
                    body.Append(Uri.EscapeDataString(parameter.Key));
                    body.Append('=');
                    body.Append(Uri.EscapeDataString(parameter.Value ?? string.Empty));
                }
                parameters.Clear();
            }
            byte[] data = Encoding.UTF8.GetBytes(body.ToString());

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Method = "POST";
            webRequest.ContentType = "application/x-www-form-urlencoded";
            webRequest.ContentLength = data.Length;
            webRequest.Timeout = timeout;
            request = webRequest;
            try
            {
                using (Stream stream = webRequest.GetRequestStream())
                    stream.Write(data, 0, data.Length);
                using (WebResponse webResponse = webRequest.GetResponse())
                using (StreamReader reader = new StreamReader(webResponse.GetResponseStream()))
                    return reader.ReadToEnd();
            }
            finally
            {
                request = null;
            }
        }

        protected virtual void OnGotResponse(ResponseEventArgs e)
        {
            EventHandler<ResponseEventArgs> handler = GotResponse;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnError(ExceptionEventArgs e)
        {
            EventHandler<ExceptionEventArgs> handler = Error;
            if (handler != null)
                handler(this, e);
        }

        public class ResponseEventArgs : EventArgs
        {
            private readonly string response;

            public ResponseEventArgs(string response)
            {
                this.response = response;
            }

            /// <summary>
            /// The body of the server's answer.
            /// </summary>
            public string Response
            {
                get { return response; }
            }
        }

        public class ExceptionEventArgs : EventArgs
        {
            private readonly Exception exception;

            public ExceptionEventArgs(Exception exception)
            {
                this.exception = exception;
            }

            public Exception Exception
            {
                get { return exception; }
            }
        }
    }
}
