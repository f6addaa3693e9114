using System;
using System.Collections.Generic;
using System.Linq;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Enums;
using Selmetra.Calibration.Metcal.Helpers;

namespace MetCalConfigurationLib
{
    /// <summary>
    /// The security settings of the signed-in user: which SecurableItem the program shows and
    /// allows. They come from the session's storage (IMetcalStorage.SecurityConfig, the granted
    /// permission names joined with commas) and are read once until ResetPermissions.
    /// Without a database session there is no security and everything is allowed.
    /// </summary>
    public sealed class MetCalConfiguration
    {
        private static readonly MetCalConfiguration _instance = new MetCalConfiguration();
        private readonly object _lock = new object();
        private HashSet<string> _granted;

        private MetCalConfiguration() { }

        public static MetCalConfiguration GetInstance() => _instance;

        public bool IsVisible(SecurableItem item) => IsGranted(item);

        public bool IsEnabled(SecurableItem item) => IsGranted(item);

        /// <summary>Forgets the permissions read so far; the next check reads those of the current user.</summary>
        public void ResetPermissions()
        {
            lock (_lock)
            {
                _granted = null;
            }
        }

        private bool IsGranted(SecurableItem item)
        {
            var storage = McRegistry.MetcalStorage;
            if (storage == null)
            {
                return true;
            }

            lock (_lock)
            {
                if (_granted == null)
                {
                    storage.SetSecurityConfiguration();
                    _granted = new HashSet<string>(
                        (storage.SecurityConfig ?? string.Empty).Split(',').Select(p => p.Trim()).Where(p => p.Length > 0),
                        StringComparer.OrdinalIgnoreCase);
                }
                return _granted.Contains(item.GetEnumDescription());
            }
        }
    }
}
