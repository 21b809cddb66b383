// Stand-in for the Kogarasi WebView plugin (WebViewBehavior, Kogarasi.WebView.IWebViewCallback).
// Nothing is drawn. PostURL really posts the data (as a web view does, form-encoded) and reports
// onLoadStart, then onLoadFinish or onLoadFail to the callback from Update, on the main thread.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace Kogarasi.WebView
{
    /// <summary>
    /// PostURL starts the post on the thread pool and Update polls it each frame: it reports
    /// onLoadStart on the first frame and, once the task ends, onLoadFinish only on success,
    /// otherwise onLoadFail (error statuses included).
    /// </summary>
    public interface IWebViewCallback
    {
        void onLoadStart(string url);
        void onLoadFinish(string url);
        void onLoadFail(string url);
    }
}

public class WebViewBehavior : MonoBehaviour
{
    private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

    private Kogarasi.WebView.IWebViewCallback callback;
    private Task<string> loading;
    private bool startReported;

    public string Url { get; private set; }

    public void setCallback(Kogarasi.WebView.IWebViewCallback callback) { this.callback = callback; }

    public void SetVisibility(bool visibility) { }

    public void SetMargins(int left, int top, int right, int bottom) { }

    public void PostURL(string url, string postData)
    {
        Url = url;
        startReported = false;
        StringContent body = new StringContent(postData ?? string.Empty, Encoding.UTF8, "application/x-www-form-urlencoded");
        loading = Task.Run(async () =>
        {
            using (HttpResponseMessage response = await http.PostAsync(url, body))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
        });
    }

    void Update()
    {
        if (loading == null) return;
        string url = Url;
        if (!startReported)
        {
            startReported = true;
            if (callback != null) callback.onLoadStart(url);
        }
        if (!loading.IsCompleted) return;
        Task<string> done = loading;
        loading = null;
        if (callback == null) return;
        if (done.Status == TaskStatus.RanToCompletion) callback.onLoadFinish(url);
        else callback.onLoadFail(url);
    }
}
