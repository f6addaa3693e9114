/*
 * Saves a new calibration interval for one asset. The request is checked first, then the matching
 * live asset row is found through the shared data context, converted to an IAsset and passed to
 * SetCalInterval, whose boolean result is returned. Each failure along the way, including an
 * exception thrown by SetCalInterval, produces false instead of propagating.
 */
using Metcal.Storage;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;
using System;
using System.Linq;
using System.Data.Services.Client;
using RaldeNor;

namespace MetConnect.Storage
{
    public partial class ConMetcalStorage : IMetcalStorage
    {
        #region CalStudio related DB interactive functions

        public bool SaveAssetIntervalInfo(AssetIntervalInfo assetIntervalInfo)
        {
            StorageLogger.Log("SaveAssetIntervalInfo");
            StorageLogger.Log(string.Format("  Asset UID: {0}  Interval: {1} Unit: {2} ", assetIntervalInfo?.AssetUID, assetIntervalInfo?.Interval, assetIntervalInfo?.IntervalUnits), LogVerbosity.Debug);

            // The null-conditional accesses above let logging run before this check. An empty UID
            // is rejected without querying the service.
            if (assetIntervalInfo == null || assetIntervalInfo.AssetUID == Guid.Empty)
            {
                return false;
            }

            // Only rows with lDeleted == 0 and a nonzero lActive match, so a soft-deleted or
            // inactive asset with this UID also returns false.
            Asset asset = dataContext.Assets.Where(a => a.nAssetUID == assetIntervalInfo.AssetUID && a.lDeleted == 0 && a.lActive != 0).FirstOrDefault();
            if (asset == null)
            {
                return false;  //couldn't find asset for given Guid
            }
 
            IAsset iAsset = ToConAsset.ToAsset(asset);
            if (iAsset == null)
            {
                return false;  // an error occured and we could not convert to ConAsset
            }

            try
            {
                // The as cast yields null when the converted asset is not a ConAsset. Any
                // exception from SetCalInterval is logged below and turned into false.
                return SetCalInterval(iAsset as ConAsset, false, false, assetIntervalInfo.Interval, assetIntervalInfo.IntervalUnits);
            }
            catch (Exception ex)
            {
                StorageLogger.Log(ex, true);
                return false;
            }
        }
        #endregion
    }
}
