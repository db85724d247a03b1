/*
 * Fetches the release list from the server's /release endpoint and puts it in version order in the
 * available list. check must run first, because hasUpdates, hasForcedUpdates and Avail only read
 * the list it fills. The sort works by pulling the lowest version out of a dictionary keyed by
 * version string, one at a time, so Avail ends up oldest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LocalService;
using Common;
using RestSharp;
using MySchedular.Util;

namespace StartClient.Util
{
    public class ReleaseUpdater
    {
        public bool hasUpdates { get { return _avail == null ? false : _avail.Count > 0; } }
        public List<ReleaseInfo> Avail { get { return _avail; } }
        public bool hasForcedUpdates
        {
            get
            {
                if (_avail == null)
                    return false;

                foreach (ReleaseInfo info in _avail)
                {
                    // This is an ordinal, case-sensitive match, so "Forced" does not count.
                    if ("forced".Equals(info.Mode))
                        return true;
                }
                return false;
            }
        }

        private MyClientProxy _proxy = null;
        private List<ReleaseInfo> _releases = new List<ReleaseInfo>();
        private string _localDbFile;
        private List<ReleaseInfo> _avail = new List<ReleaseInfo>();

        public ReleaseUpdater(MyClientProxy proxy, string localDbFile)
        {
            this._proxy = proxy;
            this._localDbFile = localDbFile;
        }
        /// <summary>
        /// 检测升级项目, 有以下情况
        /// 1. 没有升级版本
        /// 2. 有升级版本, 可以让用户选择是刷新
        /// 3. 有升级版本, 不可以跳过
        /// </summary>
        public void check()
        {
            Dictionary<string, ReleaseInfo> release = new Dictionary<string, ReleaseInfo>();

            #region Query server for release
            try
            {
                RestClient client = new RestClient(_proxy.ServerUrl);
                // RestSharp takes this timeout in milliseconds.
                client.Timeout = 12000; // 12 seconds for timeout
                var request = new RestRequest("/release", Method.GET);
                request.RequestFormat = DataFormat.Json;
                // Data is null when the response can't be deserialized, and the check below covers
                // that; a thrown exception leaves _releases unchanged.
                _releases = client.Execute<List<ReleaseInfo>>(request).Data;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }
            #endregion
            
            if(_releases != null && _releases.Count > 0)
            {
                LocalService.LocalAppMainService app = new LocalAppMainService();

                foreach(ReleaseInfo info in _releases)
                {
                    // Add throws on a repeated version string, and nothing here catches that
                    // exception.
                    release.Add(info.Ver, info);
                }
                if (release.Count > 0)
                {
                    // i holds the starting count because each GetSmallest call shrinks the
                    // dictionary.
                    for (int i = release.Count, j = 0; j < i; j++)
                    {
                        _avail.Add(GetSmallest(release));
                    }
                }
            }
        }

        private ReleaseInfo GetSmallest(Dictionary<string, ReleaseInfo> data)
        {
            ReleaseInfo ret = null;
            foreach (string k in data.Keys) 
            {
                if(ret == null) 
                {
                    ret = data[k];
                } 
                else 
                {
                    // Versions compare as System.Version, so "1.9" sorts before "1.10", which is
                    // the reverse of string order; Ver must parse as a version or this throws.
                    if(new Version(data[k].Ver).CompareTo(new Version(ret.Ver)) < 0 ) 
                    {
                        ret = data[k];
                    }
                }
            }
            // Removing the pick lets the next call find the next lowest. An empty dictionary would
            // fail here, which the caller's count check prevents.
            data.Remove(ret.Ver);
            return ret;
        }

        public void Download(string tempDir)
        {
            using (MyWebClient wc = new MyWebClient())
            {
                // NoCacheNoStore makes requests skip the HTTP cache and store nothing in it.
                wc.CachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
            }
        }
    }
}
