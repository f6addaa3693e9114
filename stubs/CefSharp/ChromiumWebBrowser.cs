// Stand-in for CefSharp.Wpf.ChromiumWebBrowser and the request-handler hook (IRequestHandler.OnBeforeBrowse):
// a plain, non-visual browser. As the real control does once it is loaded in a shown window, the host creates
// the browser (CreateBrowser); from then on setting Address loads the page over HTTP(S) with cookies kept per browser,
// following redirects itself; before each navigation (the first and every redirect) the RequestHandler may
// cancel it. A non-HTTP address (e.g. a custom scheme) is offered to the handler and then goes nowhere. As in
// the real browser, loading runs in the background: the handler and LoadingStateChanged are called off the
// caller's thread.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace CefSharp
{
    public interface IRequest
    {
        string Url { get; }
    }

    public interface IWebBrowser
    {
        string Address { get; set; }
    }

    public interface IRequestHandler
    {
        /// <summary>Return true to cancel the navigation.</summary>
        bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IRequest request, bool isRedirect);
    }

    internal sealed class Request : IRequest
    {
        public Request(string url) { Url = url; }
        public string Url { get; }
    }
}

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : IWebBrowser
    {
        private const int MaxRedirects = 20;
        private readonly CookieContainer _cookies = new CookieContainer();
        private string _address;

        public IRequestHandler RequestHandler { get; set; }

        /// <summary>Body of the last page loaded.</summary>
        public string Text { get; private set; }

        /// <summary>Status code of the last page loaded (0 when nothing was loaded).</summary>
        public int StatusCode { get; private set; }

        public string Address
        {
            get => _address;
            set => Load(value);
        }

        /// <summary>The load in progress (or the last one).</summary>
        public Task LoadTask { get; private set; } = Task.CompletedTask;

        public event EventHandler LoadingStateChanged;

        public bool IsBrowserInitialized { get; private set; }

        /// <summary>Creates the browser; an address set before is loaded now.</summary>
        public void CreateBrowser()
        {
            if (IsBrowserInitialized) return;
            IsBrowserInitialized = true;
            if (!string.IsNullOrWhiteSpace(_address)) Load(_address);
        }

        public void Load(string url)
        {
            _address = url;
            if (IsBrowserInitialized) LoadTask = Task.Run(() => Navigate(url));
        }

        private void Navigate(string url)
        {
            Text = null;
            StatusCode = 0;
            var isRedirect = false;
            for (var i = 0; i < MaxRedirects && !string.IsNullOrWhiteSpace(url); i++)
            {
                if (RequestHandler != null && RequestHandler.OnBeforeBrowse(this, new Request(url), isRedirect)) break;
                _address = url;
                var uri = new Uri(url);
                if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps) break;
                var request = (HttpWebRequest)WebRequest.Create(uri);
                request.AllowAutoRedirect = false;
                request.CookieContainer = _cookies;
                request.UseDefaultCredentials = true;
                HttpWebResponse response;
                try { response = (HttpWebResponse)request.GetResponse(); }
                catch (WebException e) when (e.Response is HttpWebResponse) { response = (HttpWebResponse)e.Response; }
                using (response)
                {
                    StatusCode = (int)response.StatusCode;
                    var location = response.Headers[HttpResponseHeader.Location];
                    if (StatusCode >= 300 && StatusCode < 400 && location != null)
                    {
                        url = new Uri(uri, location).ToString();
                        isRedirect = true;
                        continue;
                    }
                    using (var reader = new StreamReader(response.GetResponseStream()))
                    {
                        Text = reader.ReadToEnd();
                    }
                }
                break;
            }
            LoadingStateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
