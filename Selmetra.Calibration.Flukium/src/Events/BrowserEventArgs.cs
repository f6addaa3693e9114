using System;
using System.ComponentModel;

namespace Selmetra.Calibration.Flukium.Events
{
    /// <summary>Raised by a browser window before it navigates; setting Cancel stops the navigation.</summary>
    public class NavigatingEventArgs : CancelEventArgs
    {
        public NavigatingEventArgs(Uri uri) { Uri = uri; }

        public Uri Uri { get; }
    }

    /// <summary>A navigation of one of FlukiumBrowser's windows, named by the window's uid.</summary>
    public class BrowserNavigationEventArgs : CancelEventArgs
    {
        public BrowserNavigationEventArgs(Guid browserId, NavigatingEventArgs e)
        {
            BrowserId = browserId;
            Uri = e.Uri;
            Cancel = e.Cancel;
        }

        public Guid BrowserId { get; }

        public Uri Uri { get; }
    }

    /// <summary>A page asked for credentials; the host answers with Password or sets Cancel.</summary>
    public class PasswordPromptEventArgs : CancelEventArgs
    {
        public PasswordPromptEventArgs(Guid browserUid, string host, string userName)
        {
            BrowserUid = browserUid;
            Host = host;
            UserName = userName;
        }

        public Guid BrowserUid { get; }

        public string Host { get; }

        public string UserName { get; }

        public string Password { get; set; }
    }
}
