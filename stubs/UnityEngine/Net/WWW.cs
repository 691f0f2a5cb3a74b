// Stand-in for Unity's WWW: a real HTTP POST on a background task; a coroutine yielding it waits until it is done.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        // Uses the system proxy settings, on Linux the http_proxy environment variable.
        private static readonly HttpClient client = new HttpClient();

        private volatile bool done;
        private readonly Task request;
        private string responseText = "";
        private string errorText;

        public WWW(string url, WWWForm form)
        {
            request = Task.Run(() => Post(url, form));
        }

        private async Task Post(string url, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields)))
                {
                    responseText = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception exception)
            {
                errorText = exception.Message;
            }
            done = true;
        }

        public bool isDone
        {
            get { return done; }
        }

        /// <summary>The response body; "" until done.</summary>
        public string text
        {
            get { return done ? responseText : ""; }
        }

        /// <summary>null when the request succeeded; the failure's message otherwise (also for a non-2xx status).</summary>
        public string error
        {
            get { return done ? errorText : null; }
        }

        /// <summary>Simulated frames run much faster than the network: a waiting coroutine holds the frame
        /// until the answer is in (at most 30 s), so a run sees it on the next frame.</summary>
        public override bool keepWaiting
        {
            get { request.Wait(TimeSpan.FromSeconds(30)); return !done; }
        }
    }
}
