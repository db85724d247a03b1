/*
 * Extends WebClient so that every request it creates gets a configurable timeout in milliseconds,
 * defaulting to 10000. It also keeps the URI of the most recent response in ResponseUri, which may
 * differ from the requested address after redirects.
 */
using System;
using System.Net;

namespace MySchedular.Util
{
    public class MyWebClient : WebClient
    {
        public Uri ResponseUri;

        private int timeout;
        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        //Default Timeout property value is 10 seconds
        public MyWebClient()
        {
            timeout = 10000;
        }

        //To set the value from outside
        public MyWebClient(int timeout)
        {
            this.timeout = timeout;
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            // Applied per request as each one is created, so changing Timeout affects only later
            // requests.
            request.Timeout = timeout;
            return request;
        }
        
        protected override WebResponse GetWebResponse(WebRequest request, IAsyncResult result)
        {
            var response = base.GetWebResponse(request, result);
            // Both the synchronous and asynchronous response paths record the URI, each call
            // overwriting the previous value.
            ResponseUri = response.ResponseUri;
            return response;
        }

        protected override WebResponse GetWebResponse(WebRequest request)
        {
            var response = base.GetWebResponse(request);
            ResponseUri = response.ResponseUri;
            return response;
        }
    }
}
