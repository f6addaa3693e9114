using System;
using System.Collections.Generic;
using System.Linq;
using Metcal.Storage;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Helpers;
using Vellavan.Client;

namespace Vellavan.Storage
{
    /// <summary>Asset lookup by uid, and the work order result members of IMetcalStorage, which this server does not support.</summary>
    public partial class MtsMetcalStorage
    {
        /// <summary>
        /// The active, undeleted asset with this uid (with its recall interval), or null. The flags only matter
        /// for a storage whose asset picker returns more than one match; here a uid names one asset.
        /// </summary>
        public IAsset GetAssetByUid(Guid uid, bool setDefaultProcedure = false, bool ifOneAndOnlyOne = false)
        {
            StorageLogger.Log("GetAssetByUid", LogVerbosity.Normal);
            StorageLogger.Log(string.Format("  ID: {0}", uid), LogVerbosity.Minimal);
            try
            {
                var asset = dataContext.Assets.Where(a => a.nAssetUID == uid && a.lDeleted == 0 && a.lActive != 0).FirstOrDefault().ToAsset();
                if (asset != null)
                {
                    SetCalInterval((MtsAsset)asset);
                }
                return asset;
            }
            catch (Exception e)
            {
                LogException(e, "GetAssetByUid");
                return null;
            }
        }

        // The asset-management server has no results viewer: there are no work order results to list or edit.
        public List<WorkOrderSummary> GetWorkOrderSummary(string assetNumber, string workOrderNumber) => new List<WorkOrderSummary>();

        public List<WorkOrderFullResults> GetWorkOrderFullResults(Guid workOrderResultUid) => new List<WorkOrderFullResults>();

        public bool UpdateWorkOrderFullResults(List<WorkOrderFullResults> records) => false;

        public List<WorkOrderResultPointReading> GetWorkOrderResultPointReading(Guid pointUid) => new List<WorkOrderResultPointReading>();

        public bool UpdateWorkOrderResultPointReadings(List<WorkOrderResultPointReading> records) => false;
    }
}
