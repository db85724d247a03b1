/*
 * Holds connection details for one server: a generated client id, login fields, and the server
 * address normalised into a URL. RespTime times a request to the /ping path on its first read and
 * caches the result. Until a measurement succeeds the value stays -1, so each read tries again.
 */
using System;
using System.Diagnostics;
using System.Net;

using Common.Util;

namespace MySchedular.Util{

    public class MyClientProxy
    {
        public string SyncGroupId{set;get;}

        private double _respTime = -1;
        private string _id;
        private string _serverIp;

        public string ProdVer;

        /// <summary>
        /// The largest file the server takes in an upload: 2 MB (Msg_File_Too_Large).
        /// </summary>
        public long MaxFileSize
        {
            get { return 2 * 1024 * 1024; }
        }

        public MyClientProxy(string serverIp){
            // Each instance starts with a new ShortGuid id, which the Id setter can replace.
            _id = ShortGuid.NewGuid().ToString();
            _serverIp = serverIp;
        }
        public string Id{
            get{ return _id; }
            set{ _id = value; }
        }
        public string Token{set;get;}
        public string UserName{set;get;}
        public string SignalRServer {set;get;}
        public string ServerUrl{
            get{
                if (_serverIp == null) {
                    return "";
                }
                string ip = _serverIp.ToLower ();
                if (ip.StartsWith ("http://") || ip.StartsWith ("https://")) {
                    return ip;
                }else {
                    return "http://" + ip.Trim();
                }
            }
        }
        public double RespTime{
            get{
                if (_respTime < 0) {
                    testResponse ();
                } 
                return _respTime;
            }
        }
        /// <summary>
        /// Any exception, including an error status from the server, is swallowed and leaves
        /// _respTime unchanged. A success stores the elapsed milliseconds, which include connection
        /// setup.
        /// </summary>
        private void testResponse(){
            try{
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create (this.ServerUrl + "/ping");
                var st = new Stopwatch ();
                st.Start ();
                var resp = (HttpWebResponse)req.GetResponse ();
                resp.Close ();
                st.Stop ();
                _respTime = st.Elapsed.TotalMilliseconds;
            }catch{
            }
        }
    }
}
