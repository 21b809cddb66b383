// Stand-in for the Kogarasi WebView plugin (WebViewBehavior, Kogarasi.WebView.IWebViewCallback).
// Nothing is drawn: it keeps its url, posted data, visibility and margins. PostURL really posts
// the data (as a web view does, form-encoded) and reports onLoadStart, then onLoadFinish or
// onLoadFail to the callback from Update, on the main thread; the page text (or the error) is kept in PageText.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace Kogarasi.WebView
{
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
    public string PostData { get; private set; }
    public string PageText { get; private set; }
    public bool Visible { get; private set; }
    public int MarginLeft { get; private set; }
    public int MarginTop { get; private set; }
    public int MarginRight { get; private set; }
    public int MarginBottom { get; private set; }

    public void setCallback(Kogarasi.WebView.IWebViewCallback callback) { this.callback = callback; }

    public void SetVisibility(bool visibility) { Visible = visibility; }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        MarginLeft = left; MarginTop = top; MarginRight = right; MarginBottom = bottom;
    }

    public void PostURL(string url, string postData)
    {
        Url = url;
        PostData = postData;
        PageText = null;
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
        if (done.Status == TaskStatus.RanToCompletion)
        {
            PageText = done.Result;
            if (callback != null) callback.onLoadFinish(url);
        }
        else
        {
            PageText = done.Exception != null ? done.Exception.GetBaseException().Message : null;
            if (callback != null) callback.onLoadFail(url);
        }
    }
}
