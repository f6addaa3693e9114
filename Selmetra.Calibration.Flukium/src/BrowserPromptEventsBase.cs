using System;
using Selmetra.Calibration.Flukium.Events;

namespace Selmetra.Calibration.Flukium
{
    /// <summary>
    /// Navigation handling shared by the prompt windows a host shows in FlukiumBrowser: a page finishes by
    /// navigating to the host's own (non-web) scheme, e.g. "metcal://close"; that navigation is not followed and
    /// the window that made it is closed.
    /// </summary>
    public class BrowserPromptEventsBase
    {
        public void CatchBrowserNavigationComplete(object sender, BrowserNavigationEventArgs e)
        {
            if (e.Uri == null || e.Uri.Scheme == Uri.UriSchemeHttp || e.Uri.Scheme == Uri.UriSchemeHttps)
            {
                return;
            }
            e.Cancel = true;
            FlukiumBrowser.Instance.CloseBrowser(e.BrowserId);
        }
    }
}
