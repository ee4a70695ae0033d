// Stand-in for the Unity engine: WWW (GET over file:// and loopback http only; no other network access).
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly string m_Url;
        private readonly Task<(byte[] bytes, string error)> m_Task;
        private byte[] m_Bytes;
        private string m_Error;
        private bool m_Finished;
        private string m_CacheKey;
        private AssetBundle m_Bundle;
        private Texture2D m_Texture;

        public WWW(string url)
        {
            m_Url = url ?? "";
            Uri uri;
            if (!Uri.TryCreate(m_Url, UriKind.Absolute, out uri))
                Finish(null, "Malformed URL: " + m_Url);
            else if (uri.IsFile)
                Finish(ReadFile(uri.LocalPath));
            else if ((uri.Scheme == "http" || uri.Scheme == "https") && uri.IsLoopback)
                m_Task = Get(uri);
            else
                Finish(null, "Cannot resolve destination host (no network access outside loopback): " + uri.Host);
        }

        // Already in the bundle cache: done, nothing fetched.
        private WWW(string url, bool cached)
        {
            m_Url = url ?? "";
            Finish(null, null);
        }

        private static (byte[], string) ReadFile(string path)
        {
            try
            {
                return (File.ReadAllBytes(path), null);
            }
            catch (Exception e)
            {
                return (null, "Couldn't open file " + path + ": " + e.Message);
            }
        }

        private static async Task<(byte[], string)> Get(Uri uri)
        {
            try
            {
                using (HttpResponseMessage r = await s_Http.GetAsync(uri).ConfigureAwait(false))
                {
                    byte[] body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!r.IsSuccessStatusCode) return (body, (int)r.StatusCode + " " + r.ReasonPhrase);
                    return (body, null);
                }
            }
            catch (Exception e)
            {
                return (null, e.GetBaseException().Message);
            }
        }

        private void Finish((byte[] bytes, string error) result) { Finish(result.bytes, result.error); }

        private void Finish(byte[] bytes, string error)
        {
            m_Bytes = bytes ?? new byte[0];
            m_Error = error;
            m_Finished = true;
            if (error == null && m_CacheKey != null) Caching.s_Cached.Add(m_CacheKey);
        }

        // A loopback request is waited for at the first look, so a run does not depend on timing.
        private void Complete()
        {
            if (m_Finished) return;
            if (!m_Task.Wait(TimeSpan.FromSeconds(60))) Finish(null, "Request timeout");
            else Finish(m_Task.Result);
        }

        /// <summary>
        /// Unity reports isDone false and a progress below 1 until the download ends, without
        /// blocking the caller; here reading either waits out a loopback request and then always
        /// gives true and 1.
        /// </summary>
        public bool isDone { get { Complete(); return true; } }
        public float progress { get { Complete(); return 1f; } }
        public string error { get { Complete(); return m_Error; } }

        public string text
        {
            get
            {
                Complete();
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        // A bundle named after the URL's file (".../imagestage.unity3d" gives "imagestage"); its assets are placeholders.
        public AssetBundle assetBundle
        {
            get
            {
                Complete();
                if (m_Error != null) return null;
                if (m_Bundle == null)
                {
                    string file = m_Url;
                    int q = file.IndexOfAny(new[] { '?', '#' });
                    if (q >= 0) file = file.Substring(0, q);
                    m_Bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(file) };
                }
                return m_Bundle;
            }
        }

        public Texture2D texture
        {
            get
            {
                Complete();
                if (m_Texture == null)
                {
                    m_Texture = (Texture2D)Engine.Create(typeof(Texture2D));
                    m_Texture.name = Path.GetFileNameWithoutExtension(m_Url);
                    // Data that is not a PNG leaves the texture at whatever size Engine.Create
                    // gave it, with no pixels; Unity instead gives a small question-mark image for
                    // data it cannot decode.
                    if (m_Error == null) m_Texture.LoadImage(m_Bytes);
                }
                return m_Texture;
            }
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose aborts a download still running and frees the data it
        /// holds.
        /// </summary>
        public void Dispose() { }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string key = url + "#" + version;
            if (Caching.s_Cached.Contains(key)) return new WWW(url, true);
            var www = new WWW(url) { m_CacheKey = key };
            if (www.m_Finished && www.m_Error == null) Caching.s_Cached.Add(key);
            return www;
        }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
    }
}
