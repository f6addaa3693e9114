using System;
using System.Collections.Generic;
using Metcal.Storage;
using Selmetra.Calibration.Metcal.Helpers;

namespace Zaltevik
{
    /// <summary>
    /// The asset numbers already in use by the configured instruments (the instrument library
    /// checks new ones against them), and the saving of an asset's recall interval.
    /// </summary>
    public static class AssetsInfo
    {
        private static readonly List<string> _assets = new List<string>();

        public static void ClearAssetsInfoList()
        {
            lock (_assets) _assets.Clear();
        }

        public static void AddAsset(string asset)
        {
            lock (_assets) _assets.Add(asset);
        }

        public static List<string> GetCurrentAssets()
        {
            lock (_assets) return new List<string>(_assets);
        }

        /// <summary>
        /// Stores an asset's recall interval in the database; false when the back end keeps no
        /// intervals (only MetConnect does) or the save fails.
        /// </summary>
        public static bool SaveAssetIntervalInfo(AssetIntervalInfo assetIntervalInfo)
        {
            try
            {
                return RunTime.InvokeBackEnd("SaveAssetIntervalInfo", assetIntervalInfo) as bool? ?? false;
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex, true);
                return false;
            }
        }
    }
}
