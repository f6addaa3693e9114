// Stand-in for the asset-management server (continued): the Remote/* endpoints that Vellavan.Storage posts to
// without a session token (MtsMetcalStorage.PostData; where a call names its user, it is nUserUID), over the
// stand-in's stored sets: a file stored in Files and its uid, a workstation's configuration file stored in
// ConfigFiles (one per workstation and file name), a procedure file made current, a procedure cloned onto a new
// file or deactivated, the results a terminated calibration left behind removed, and the permissions a user is
// granted (none unless set with SetControlSecurity).
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ODataStandIn;
using Vellavan.Client;

namespace VellavanServer
{
    public sealed partial class VellavanStandIn
    {
        private readonly ConcurrentDictionary<Guid, string> _controlSecurity = new ConcurrentDictionary<Guid, string>();

        /// <summary>The permissions the user is granted; Remote/GetControlSecurity answers them joined with commas.</summary>
        public void SetControlSecurity(Guid userUid, params string[] granted) => _controlSecurity[userUid] = string.Join(",", granted);

        /// <summary>The endpoints posted to without a session (lower-case path); false for any other.</summary>
        private bool HandlePosted(HttpListenerContext ctx, string path, NameValueCollection query, string body)
        {
            Guid.TryParse(query["nUserUID"], out var user);
            switch (path)
            {
                case "remote/getcontrolsecurity":
                    WriteText(ctx, _controlSecurity.TryGetValue(user, out var granted) ? granted : string.Empty);
                    return true;
                case "remote/uploadfile":
                    WriteText(ctx, AddFile(query["cFileName"], query["cFileType"], query["cFilePath"], query["cMd5"], Convert.FromBase64String(body), user).ToString());
                    return true;
                case "remote/uploadconfigfile":
                    WriteText(ctx, StoreConfigFile(query, Convert.FromBase64String(body)).ToString());
                    return true;
                case "remote/ensurepxeprocedurefile":
                    WriteText(ctx, JsonConvert.SerializeObject(EnsurePxeProcedureFile(query["cFileName"], Convert.FromBase64String(body), user)));
                    return true;
                case "remote/cloneprocedureforeditor":
                    WriteText(ctx, JsonConvert.SerializeObject(CloneProcedure(Guid.Parse(query["nProcedureUID"]), Guid.Parse(query["nFileUID"]), query["pxeVersion"], user)));
                    return true;
                case "remote/deactivateprocedureforeditor":
                    WriteText(ctx, JsonConvert.SerializeObject(DeactivateProcedure(Guid.Parse(query["nProcedureUID"]), user)));
                    return true;
                case "remote/cleanupafterterminatedcalibration":
                    WriteText(ctx, Guid.TryParse(query["nAssetUID"], out var asset) && RemoveUnfinishedResults(asset) ? "True" : "False");
                    return true;
            }
            return false;
        }

        private static string Key(Guid uid) => EntityStore.FormatLiteral(uid);

        /// <summary>The audit columns of a record added or changed now by the user.</summary>
        private static JObject Stamp(JObject row, Guid user, bool added)
        {
            var now = DateTime.UtcNow;
            row["nUpdateUserUID"] = user;
            row["tUpdateTime"] = now;
            if (added)
            {
                row["nAddUserUID"] = user;
                row["tAddTime"] = now;
                row["lActive"] = -1;
            }
            return row;
        }

        /// <summary>Stores an active file in Files; returns its uid.</summary>
        private Guid AddFile(string name, string type, string path, string md5, byte[] content, Guid user)
        {
            var file = new File { nFileUID = Guid.NewGuid(), cFileName = name, cFileType = type, cFilePath = path, cMd5 = md5, iFile = content };
            Store.Insert("Files", Stamp(JObject.FromObject(file, EntityStore.Serializer), user, true));
            return file.nFileUID;
        }

        /// <summary>A workstation's configuration file: replaces the one it has under that name, or is added; returns its uid.</summary>
        private Guid StoreConfigFile(NameValueCollection query, byte[] content)
        {
            var existing = Store.Query<ConfigFile>("ConfigFiles").FirstOrDefault(c => c.lDeleted == 0 && c.cComputerName == query["cComputerName"]
                && c.cWorkstationName == query["cWorkstationName"] && c.cFileName == query["cFileName"]);
            var row = new JObject { ["iFile"] = content, ["mNotes"] = query["mNotes"] };
            if (existing != null)
            {
                Store.Merge("ConfigFiles", Key(existing.nConfigFileUID), Stamp(row, Guid.Empty, false));
                return existing.nConfigFileUID;
            }
            var uid = Guid.NewGuid();
            row["nConfigFileUID"] = uid;
            row["cComputerName"] = query["cComputerName"];
            row["cWorkstationName"] = query["cWorkstationName"];
            row["cFileName"] = query["cFileName"];
            Store.Insert("ConfigFiles", Stamp(row, Guid.Empty, true));
            return uid;
        }

        /// <summary>The procedure file of that name gets this content and is made current (added when there is none).</summary>
        private Tuple<Guid, string> EnsurePxeProcedureFile(string name, byte[] content, Guid user)
        {
            var file = Store.Query<File>("Files").FirstOrDefault(f => f.lDeleted == 0 && f.cFileType == "Procedure" && string.Equals(f.cFileName, name, StringComparison.OrdinalIgnoreCase));
            if (file == null)
            {
                return Tuple.Create(AddFile(name, "Procedure", null, null, content, user), "Procedure file " + name + " added.");
            }
            Store.Merge("Files", Key(file.nFileUID), Stamp(new JObject { ["iFile"] = content, ["lActive"] = -1 }, user, false));
            return Tuple.Create(file.nFileUID, "Procedure file " + name + " updated.");
        }

        /// <summary>
        /// A copy of the procedure that uses the file takes its place: the asset types' defaults go over to the
        /// copy and the procedure is deactivated.
        /// </summary>
        private Tuple<bool, string> CloneProcedure(Guid procedureUid, Guid fileUid, string pxeVersion, Guid user)
        {
            var procedure = Store.Find("Procedures", Key(procedureUid));
            if (procedure == null || Store.Find("Files", Key(fileUid)) == null)
            {
                return Tuple.Create(false, "Procedure " + procedureUid + " or file " + fileUid + " not found.");
            }
            var copy = Guid.NewGuid();
            procedure["nProcedureUID"] = copy;
            procedure["nAttTemplateUID"] = fileUid;
            Store.Insert("Procedures", Stamp(procedure, user, true));
            foreach (var tpd in Store.Query<TypeProcedureDefault>("TypeProcedureDefaults").Where(t => t.nProcedureUID == procedureUid && t.lDeleted == 0))
            {
                Store.Merge("TypeProcedureDefaults", Key(tpd.nTypeProcedureDefaultUID), Stamp(new JObject { ["nProcedureUID"] = copy }, user, false));
            }
            DeactivateProcedure(procedureUid, user);
            return Tuple.Create(true, "Procedure " + procedure["cProcedureName"] + " copied for engine " + pxeVersion + ".");
        }

        private Tuple<bool, string> DeactivateProcedure(Guid procedureUid, Guid user)
        {
            bool found = Store.Merge("Procedures", Key(procedureUid), Stamp(new JObject { ["lActive"] = 0 }, user, false)) != null;
            return Tuple.Create(found, "Procedure " + procedureUid + (found ? " deactivated." : " not found."));
        }

        /// <summary>
        /// The result records a calibration of the asset began (NewCalibration: "pending") and never saved (no end
        /// time), with their extension records, are removed; false when the asset is unknown.
        /// </summary>
        private bool RemoveUnfinishedResults(Guid assetUid)
        {
            if (Store.Find("Assets", Key(assetUid)) == null)
            {
                return false;
            }
            var workOrders = Store.Query<CallSheet>("CallSheets").Where(c => c.nAssetUID == assetUid).Select(c => c.nCallSheetUID).ToList();
            foreach (var result in Store.Query<CallSheetResult>("CallSheetResults").Where(r => workOrders.Contains(r.nCallSheetUID) && r.cCallSheetResultType == "pending" && r.tEndTime == null))
            {
                Store.Delete("CallSheetResults", Key(result.nCallSheetResultUID));
                foreach (var ex in Store.Query<CallSheetResultEx>("CallSheetResultEx").Where(x => x.nCallSheetResultUID == result.nCallSheetResultUID))
                {
                    Store.Delete("CallSheetResultEx", Key(ex.nCallSheetResultExUID));
                }
            }
            return true;
        }
    }
}
