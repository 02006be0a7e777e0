// Stand-in for UnityEngine.WWW (engine, not rebuilt): real HTTP through HttpClient.
// GET for WWW(url), form POST for WWW(url, form). If the environment variable GAME_SERVER_URL is set
// (e.g. http://127.0.0.1:5123), the hosts time-server.example and game-server.example are sent there
// (path kept). Offline (Application.internetReachability NotReachable) the request fails at once.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        static readonly string[] redirectedHosts = { "time-server.example", "game-server.example" };

        Task task;
        string _text = string.Empty;
        string _error;
        bool done;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _error = "Cannot resolve destination host";
                done = true;
                return;
            }
            string target = Redirect(url);
            HttpRequestMessage req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, target);
            if (form != null)
            {
                req.Content = new FormUrlEncodedContent(form.fields);
            }
            task = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage res = await client.SendAsync(req))
                    {
                        // Decode the bytes as they are: a leading byte-order mark stays in text as \uFEFF.
                        byte[] body = await res.Content.ReadAsByteArrayAsync();
                        _text = Encoding.UTF8.GetString(body);
                        if (!res.IsSuccessStatusCode)
                        {
                            _error = (int)res.StatusCode + " " + res.ReasonPhrase;
                        }
                    }
                }
                catch (TaskCanceledException)
                {
                    _error = "Request timeout";
                }
                catch (Exception e)
                {
                    _error = e.GetBaseException().Message;
                }
            });
        }

        static string Redirect(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out Uri u))
            {
                return url;
            }
            if (Array.IndexOf(redirectedHosts, u.Host) < 0)
            {
                return url;
            }
            return server.TrimEnd('/') + u.PathAndQuery;
        }

        // Waits for the request to end (HttpClient times out after 10 s), so a coroutine that yields
        // this WWW resumes in the frame after the request was made.
        void Wait()
        {
            if (done) return;
            task.Wait();
            done = true;
        }

        public string text { get { Wait(); return _text; } }
        public string error { get { Wait(); return _error; } }
        public override bool keepWaiting { get { Wait(); return false; } }

        public void Dispose() { }
    }
}
