/*
 * Holds process-wide static settings that the check-in and check-out steps read and fill in. Some
 * setters change the value before storing it: the time tolerance is clamped to 1–60, the local
 * service URI always ends with a slash, and the last check-out date is kept between 1900-01-01 and
 * the current UTC time. Readers therefore see the adjusted value, not the one that was assigned.
 */
using System;

namespace Zaltevik.Mobile.Helpers
{
    public class MobileSettings
    {
        public static int BatchSize { get; set; }

        private static int _maxTimeDifferenceSeconds;
        public static int MaxTimeDifferenceSeconds
        {
            get
            {
                return _maxTimeDifferenceSeconds;
            }

            set
            {
                // Clamps to the range 1–60. For example, 0 is stored as 1, 90 as 60 and 45 as 45.
                // Until it is first assigned, the getter returns 0.
                _maxTimeDifferenceSeconds = value < 1 ? 1 : (value > 60 ? 60 : value);
            }
        }

        public static Guid LicenseUid { get; set; } = Guid.Empty;

        /// <summary>
        /// EndPoint of the MET/CONNECT Service
        /// </summary>        
        private static string _localServiceUri;
        public static string LocalServiceUri
        {
            get
            {
                return _localServiceUri;
            }

            set
            {
                _localServiceUri = value + (value.EndsWith("/") ? "" : "/");
            }
        }

        /// <summary>
        /// EndPoint of the related MET/CONNECT Service
        /// </summary>
        public static string RemoteServiceUri { get; set; }        

        /// <summary>
        /// UNC path to the MET/CAL shared folder
        /// </summary>
        public static string MetcalSharedFolder { get; set; }

        /// <summary>
        /// CheckOut Date in UTC format
        /// </summary>
        public static DateTime CurrentCheckOutDateUtc { get; set; }

        /// <summary>
        /// CheckIn Date in UTC format
        /// </summary>
        public static DateTime CurrentCheckInDateUtc { get; set; }

        private static DateTime _lastCheckOutDateUtc;
        public static DateTime LastCheckOutDateUtc
        {
            get
            {
                return _lastCheckOutDateUtc;
            }

            set
            {
                // Any year before 1900, including DateTime.MinValue, becomes 1900-01-01. Any value
                // later than the current UTC time becomes that time. All other values are kept.
                _lastCheckOutDateUtc = value.Year < 1900 ? new DateTime(1900, 1, 1) : (value > DateTime.UtcNow ? DateTime.UtcNow : value);                                
            }
        }

        public static string SharedDirectoriesToCopy { get; set; }                                  

        /// <summary>
        /// Read-only. The check-out step rejects an Express database whose size reaches this many
        /// GB.
        /// </summary>
        public static double MaxExpressFileSizeGB { get; } = 10;

        /// <summary>
        /// A size above this but below MaxExpressFileSizeGB makes the check-out step show a warning
        /// instead of failing.
        /// </summary>
        public static double MaxWarningDatabaseSizeGB { get; set; } = 9.5;

        public static Guid PackageHistoryUid { get; set; } = Guid.Empty;
    }
}
