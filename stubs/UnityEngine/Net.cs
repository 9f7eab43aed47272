// Stand-in for the Unity engine's WWW and Ping, doing the real work: an HTTP GET and an ICMP echo,
// finished in the background while the frames run (isDone tells when).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW
    {
        static readonly HttpClient sClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task mTask;
        byte[] mBytes;

        public WWW(string url)
        {
            this.url = url;
            mTask = Fetch(url);
        }

        async Task Fetch(string address)
        {
            try
            {
                using (HttpResponseMessage response = await sClient.GetAsync(address).ConfigureAwait(false))
                {
                    mBytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string url { get; private set; }
        public bool isDone { get { return mTask.IsCompleted; } }
        public string error { get; private set; }
        public string text { get { return isDone && mBytes != null ? System.Text.Encoding.UTF8.GetString(mBytes) : ""; } }

        /// <summary>A blank texture once the download is done; nothing is decoded.</summary>
        public Texture2D texture { get { return isDone && error == null ? new Texture2D { name = url } : null; } }
    }

    public sealed class Ping
    {
        readonly Task mTask;

        public Ping(string address)
        {
            mTask = Send(address);
        }

        async Task Send(string address)
        {
            try
            {
                using (var ping = new System.Net.NetworkInformation.Ping())
                {
                    var reply = await ping.SendPingAsync(address, 2000).ConfigureAwait(false);
                    time = reply.Status == System.Net.NetworkInformation.IPStatus.Success ? (int)reply.RoundtripTime : -1;
                }
            }
            catch (Exception)
            {
                time = -1;
            }
        }

        public bool isDone { get { return mTask.IsCompleted; } }
        public int time { get; private set; } = -1;
    }
}
