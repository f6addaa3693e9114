using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Metcal.Storage;
using Selmetra.Calibration.Flukium;
using Selmetra.Calibration.Flukium.Events;
using Selmetra.Calibration.Metcal.Helpers;

namespace Vellavan.Storage
{
    /// <summary>
    /// The server's pages (sign-in, pickers, work order editor, prompts) finish by navigating to the "metcal"
    /// scheme: metcal://signin?access_token=..&amp;session_id=..&amp;user_id=..&amp;user_name=..&amp;user_full_name=..
    /// &amp;facility_uid=..&amp;facility_name=.., metcal://selected?uid=.., metcal://promptcomplete?Table.Column=value..,
    /// metcal://close, metcal://cancel. Those navigations are caught here and the browser window is closed.
    /// </summary>
    public partial class MtsMetcalStorage
    {
        private string _selectedUid;

        /// <summary>
        /// Only metcal-scheme navigations are handled. Every other page load, including the
        /// server's own pages, is ignored by this handler.
        /// </summary>
        private static bool IsMetcalNavigation(BrowserNavigationEventArgs args) =>
            args.Uri != null && args.Uri.Scheme.ToLower().Equals(Scheme);

        /// <summary>The query of a metcal:// navigation as name/value pairs (values URL-decoded).</summary>
        private static Dictionary<string, string> ReadNavigationValues(Uri uri)
        {
            // An empty query gives an empty dictionary. A repeated name keeps its last value, and
            // a pair with no '=' maps to null. Example: "?uid=a%20b&x" gives uid = "a b" and x =
            // null.
            var values = new Dictionary<string, string>();
            foreach (var pair in uri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = pair.IndexOf('=');
                var name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                values[name] = eq < 0 ? null : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return values;
        }

        private void CatchBrowserNavigationComplete(object sender, BrowserNavigationEventArgs args)
        {
            if (!IsMetcalNavigation(args))
            {
                return;
            }
            StorageLogger.Log($"Browser navigation: {args.Uri.Host}", LogVerbosity.Normal);
            var values = ReadNavigationValues(args.Uri);
            switch (args.Uri.Host.ToLower())
            {
                // Every sign-in field is assigned even when its key is absent. A missing key
                // clears the earlier value to null instead of keeping it.
                case "signin":
                    values.TryGetValue("access_token", out var token);
                    values.TryGetValue("session_id", out var session);
                    values.TryGetValue("user_id", out var userId);
                    values.TryGetValue("user_name", out var userName);
                    values.TryGetValue("user_full_name", out var fullName);
                    values.TryGetValue("facility_uid", out var facility);
                    values.TryGetValue("facility_name", out var facilityName);
                    AccessToken = token;
                    SessionId = session;
                    UserId = userId;
                    UserName = userName;
                    UserFullName = fullName;
                    ActiveFacility = facility;
                    ActiveFacilityName = facilityName;
                    break;
                case "selected":
                    // A "selected" navigation without uid sets _selectedUid to null, dropping any
                    // earlier selection.
                    values.TryGetValue("uid", out _selectedUid);
                    break;
            }
            // This runs for every metcal navigation, after the sign-in or selection values above
            // are stored.
            new BrowserPromptEventsBase().CatchBrowserNavigationComplete(sender, args);
        }
    }
}
