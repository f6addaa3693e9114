using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CefSharp;
using CefSharp.Wpf;
using Selmetra.Calibration.Flukium.Events;

namespace Selmetra.Calibration.Flukium.UserInterface
{
    /// <summary>
    /// The window FlukiumBrowser shows: it hosts one browser (WebView) and shows the progress message and the
    /// page; it asks its host (Navigating) before every navigation and can be closed from any thread
    /// (DispatchClose). The browser works on its own threads; its calls are passed to the window's thread.
    /// </summary>
    public class CefEmbeddedBrowser : Window, IRequestHandler
    {
        private readonly SynchronizationContext _windowThread = SynchronizationContext.Current as System.Windows.Threading.DispatcherSynchronizationContext;
        private readonly TextBlock _view = new TextBlock { TextWrapping = TextWrapping.Wrap };
        private string _progressMessage = string.Empty;
        private bool _shown;

        public CefEmbeddedBrowser(Guid browserUid, string language, ImageSource icon)
        {
            BrowserUid = browserUid;
            Language = System.Windows.Markup.XmlLanguage.GetLanguage(language);
            if (icon != null) Icon = icon;
            Content = _view;
            WebView = new ChromiumWebBrowser { RequestHandler = this };
            WebView.LoadingStateChanged += (s, e) => OnWindowThread(OnPageLoaded);
            // As with the real control, the browser starts once the window is on screen.
            Loaded += (s, e) => WebView.CreateBrowser();
            Closed += (s, e) => DialogClosed = true;
        }

        public event EventHandler<NavigatingEventArgs> Navigating;

        public event EventHandler<PasswordPromptEventArgs> PasswordPrompt;

        public Guid BrowserUid { get; }

        public ChromiumWebBrowser WebView { get; }

        /// <summary>True once the window was closed (or asked to close before it was shown).</summary>
        public bool DialogClosed { get; private set; }

        public bool ShowExportDialog { get; set; }

        /// <summary>Whether the page can be reloaded by the user (F5 in the window).</summary>
        public Visibility ReloadButtonVisibility { get; set; }

        public string ProgressMessage
        {
            get => _progressMessage;
            set => OnWindowThread(() =>
            {
                _progressMessage = value ?? string.Empty;
                ShowPage();
            });
        }

        bool IRequestHandler.OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IRequest request, bool isRedirect)
        {
            var args = new NavigatingEventArgs(new Uri(request.Url));
            OnWindowThread(() => Navigating?.Invoke(this, args));
            return args.Cancel;
        }

        /// <summary>A window whose page closed it while loading is not shown any more.</summary>
        public new bool? ShowDialog()
        {
            if (DialogClosed) return false;
            _shown = true;
            return base.ShowDialog();
        }

        public new void Show()
        {
            if (DialogClosed) return;
            _shown = true;
            base.Show();
        }

        public void DispatchClose() => OnWindowThread(() =>
        {
            DialogClosed = true;
            if (_shown) Close();
        });

        public void DispatchResize(double width, double height) => OnWindowThread(() =>
        {
            Width = width;
            Height = height;
        });

        public void DispatchReveal() => OnWindowThread(() =>
        {
            Focusable = true;
            WindowState = WindowState.Normal;
            Show();
            Activate();
        });

        /// <summary>Runs the action on the window's dispatcher thread (at once when the window has no dispatcher loop).</summary>
        private void OnWindowThread(Action action)
        {
            if (_windowThread == null || _windowThread == SynchronizationContext.Current) action();
            else _windowThread.Send(_ => action(), null);
        }

        private void OnPageLoaded()
        {
            ShowPage();
            if (WebView.StatusCode == 401)
            {
                var uri = new Uri(WebView.Address);
                PasswordPrompt?.Invoke(this, new PasswordPromptEventArgs(BrowserUid, uri.Host, Environment.UserName));
            }
        }

        private void ShowPage() => _view.Text = _progressMessage + Environment.NewLine + (WebView.Text ?? string.Empty);
    }
}
