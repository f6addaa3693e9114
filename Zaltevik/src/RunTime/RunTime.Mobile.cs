using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Metcal.Helpers;
using Zaltevik.Mobile;
using Zaltevik.Mobile.Helpers;

namespace Zaltevik
{
    /// <summary>Checking the workstation's database copy out to a mobile workstation and back in.</summary>
    public partial class RunTime
    {
        public bool MobileCheckOut()
        {
            if (MobileStorage == null)
            {
                MCLogger.Log("RunTime.MobileCheckOut(): no mobile storage");
                return false;
            }
            LoadMobileSettings();
            return MetConnectMobile.CheckOut(MobileStorage);
        }

        public bool MobileCheckIn()
        {
            if (MobileStorage == null)
            {
                MCLogger.Log("RunTime.MobileCheckIn(): no mobile storage");
                return false;
            }
            LoadMobileSettings();
            return MetConnectMobile.CheckIn(MobileStorage);
        }

        /// <summary>The [mobile] settings of metcal.ini (and the shared directory) for the check-out/check-in steps.</summary>
        private static void LoadMobileSettings()
        {
            var config = MetcalConfigurationManager.Instance;
            MobileSettings.BatchSize = config.MobileBatchSize;
            MobileSettings.MaxTimeDifferenceSeconds = config.MobileMaxTimeDifferenceSeconds;
            MobileSettings.LocalServiceUri = config.MobileLocalServiceUri;
            MobileSettings.MetcalSharedFolder = config.SharedDirectory;
            MobileSettings.SharedDirectoriesToCopy = config.MobileIncludeDirectories;
            // 0.0 (the default) means not set: the step's own warning limit stays.
            if (config.MobileMaxWarningDatabaseSizeGB > 0)
                MobileSettings.MaxWarningDatabaseSizeGB = config.MobileMaxWarningDatabaseSizeGB;
        }

        /// <summary>The mobile side of the storage (MetConnect), or null.</summary>
        public static Metcal.Storage.IMobileStorage MobileStorage => McRegistry.MetcalStorage as Metcal.Storage.IMobileStorage;

        /// <summary>This workstation works on a checked-out mobile copy of the database (as the MetConnect storage found at logon).</summary>
        public static bool IsMobileWorkstation =>
            McRegistry.MetcalStorage?.GetType().GetProperty("IsMobileWorkstation")?.GetValue(McRegistry.MetcalStorage) as bool? ?? false;
    }
}
