/*
 * Looks up records by unique identifier: the procedure name for a type procedure default, and an
 * asset from a string id. The name lookup tries a file uid first and falls back to the procedure
 * record; every miss or caught exception yields an empty string.
 */
using Selmetra.Calibration.Metcal.Helpers;
using Metcal.Storage;
using Vellavan.Client;
using System;
using System.Linq;

namespace Vellavan.Storage
{

    public partial class MtsMetcalStorage : IMetcalStorage, IPromptStorage, IDisposable
    {
        public string GetProcedureNameByTpdUid(Guid uid)
        {
            StorageLogger.Log("GetProcedureNameByTpdUid");
            StorageLogger.Log($"  TPD: {uid}", LogVerbosity.Detailed);
            try
            {
                // Only a default that is not deleted and is active matches, and the first match is
                // used.
                var tpd = dataContext.TypeProcedureDefaults.Where(t => t.nTypeProcedureDefaultUID == uid && t.lDeleted == 0 && t.lActive != 0).FirstOrDefault();
                if (tpd == null)
                {
                    return string.Empty;
                }

                var procAndFileUids = GetProcedureAndFileUids(tpd.nTypeProcedureDefaultUID);

                // With no file uid in Item2, the name comes from the linked procedure, which must
                // also be undeleted and active.
                if (procAndFileUids == null || !procAndFileUids.Item2.HasValue)
                {
                    var proc = dataContext.Procedures.Where(p => p.nProcedureUID == tpd.nProcedureUID && p.lDeleted == 0 && p.lActive != 0).FirstOrDefault();
                    return proc != null ? proc.cProcedureName ?? string.Empty : string.Empty;
                }
                return DownloadPxeToTempFile(procAndFileUids.Item2.ToString()) ?? string.Empty;
            }
            catch (Exception ex)
            {
                LogException(ex, nameof(GetProcedureNameByTpdUid));
            }

            // Reached only when an exception was caught and logged above.
            return string.Empty;
        }

        public IAsset GetAssetByUid(string uid, bool setDefaultProcedure = false, bool ifOneAndOnlyOne = false)
        {
            Guid guid;

            // A string that is not a GUID returns null instead of throwing.
            if (!Guid.TryParse(uid, out guid))
            {
                return null;
            }

            return GetAssetByUid(guid, setDefaultProcedure, ifOneAndOnlyOne);
        }
    }
}
