// Stand-in for UnityEngine.WWW: a real HTTP GET (or file read for file:// URLs), done when the WWW is made so that
// runs are repeatable (the frame loop does not wait on real time).
// The setting UNITY_HOSTS ("host=ip:port[,host2=ip:port]") redirects requests for a host, like a hosts file.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        volatile bool done;
        byte[] data = new byte[0];
        string failure;

        public override bool keepWaiting { get { return !done; } }

        public WWW(string url)
        {
            Fetch(url);
        }

        void Fetch(string address)
        {
            try
            {
                if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    data = File.ReadAllBytes(FilePath(address));
                }
                else
                {
                    using (HttpResponseMessage response = client.GetAsync(Redirect(address)).GetAwaiter().GetResult())
                    {
                        data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        if (!response.IsSuccessStatusCode)
                            failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }

        // "file:///" + an absolute path gives "file:////abs" on Unix; otherwise the rest is rooted at "/",
        // unless only a relative file of that name exists.
        static string FilePath(string address)
        {
            string rest = address.Substring("file:///".Length);
            if (Path.IsPathRooted(rest) || (!File.Exists("/" + rest) && File.Exists(rest))) return rest;
            return "/" + rest;
        }

        static string Redirect(string address)
        {
            string hosts = Environment.GetEnvironmentVariable("UNITY_HOSTS");
            if (string.IsNullOrEmpty(hosts)) return address;
            UriBuilder uri = new UriBuilder(address);
            foreach (string entry in hosts.Split(','))
            {
                string[] pair = entry.Split('=');
                if (pair.Length != 2 || !string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase)) continue;
                string[] target = pair[1].Trim().Split(':');
                uri.Host = target[0];
                if (target.Length > 1) uri.Port = int.Parse(target[1]);
                return uri.Uri.AbsoluteUri;
            }
            return address;
        }

        // null on success; the failure or the HTTP status otherwise.
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done ? data : new byte[0]; } }
        public string text { get { return done ? System.Text.Encoding.UTF8.GetString(data) : ""; } }

        // A new texture sized from the PNG header; data that is not a PNG gives Unity's 8x8 placeholder size.
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(8, 8);
                t.ReadPngSize(bytes);
                return t;
            }
        }

        public void Dispose()
        {
        }
    }
}
