using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
namespace Common.Util
{
    public class HttpUtil
    {
        public static string HttpPost(string Url, Dictionary<string, string> parms)
        {            
            StringBuilder sb = new StringBuilder();
            foreach (var item in parms)
            {
                if (sb.Length != 0)
                {
                    sb.Append("&");
                }
                sb.Append(HttpUtility.UrlEncode(item.Key) + "=" + HttpUtility.UrlEncode(item.Value));
            }
            byte[] postBytes = Encoding.UTF8.GetBytes(sb.ToString());
            var webRequest = (HttpWebRequest)WebRequest.Create(Url);
            webRequest.Timeout = 5000;
            webRequest.ReadWriteTimeout = 5000;
            webRequest.Method = "POST";
            webRequest.ContentType = "application/x-www-form-urlencoded";
            webRequest.ContentLength = postBytes.Length;
            try
            {
                var postStreamResponse = webRequest.GetRequestStream();
                postStreamResponse.Write(postBytes, 0, postBytes.Length);
                postStreamResponse.Close();
                StreamReader reader = new StreamReader(((HttpWebResponse)webRequest.GetResponse()).GetResponseStream(), Encoding.UTF8);
                String text = reader.ReadToEnd();
                reader.Close();
                return text;
            }catch (System.Net.WebException e)
            {
                // An HTTP error status returns the server's error body as if it were a normal
                // result, so callers can't tell it from a success; with no response, such as on a
                // timeout, the exception text is returned, and exceptions of other types
                // propagate.
                using (var errResponse = e.Response)
                {
                    var httpResponse = (HttpWebResponse)errResponse;
                    Console.WriteLine(e);
                    if (errResponse == null) return e.ToString();
                    using (var data = errResponse.GetResponseStream())
                    using (var reader = new System.IO.StreamReader(data))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
            
        }
    }
}
