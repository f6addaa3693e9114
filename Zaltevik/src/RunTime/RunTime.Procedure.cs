// Plain stand-in for the native procedure interpreter (StartProcedureExecution): it opens the .pxe, walks its
// .mc files, drives no instruments and records the run in run history; the rest of this file is the runtime's own.
using System;
using System.IO;
using System.Linq;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.DrawLib;
using Selmetra.Calibration.Metcal.Events;
using Selmetra.Calibration.Metcal.Helpers;
using Selmetra.Calibration.Metcal.Interfaces;

namespace Zaltevik
{
    /// <summary>
    /// The selected asset and procedure (a .pxe package) and the run of the procedure.
    /// </summary>
    public partial class RunTime
    {
        // Styles of the procedure information lines (mcr32lib's StatementHeading: Heading1, Normal).
        private const int HeadingLine = 0;
        private const int NormalLine = 3;

        private IRunTimeAsset _selectedAsset;
        private string _procedure = string.Empty;
        private string _tpdUid;
        private volatile bool _running;
        private volatile bool _terminate;

        public bool IsRunning => _running;

        public string SelectedProcedureName => _procedure;

        public IRunTimeAsset SelectedAsset => _selectedAsset;

        #region Asset

        /// <summary>
        /// Selects the asset with this number: the database's record, or (before a logon, when
        /// there is no database session) the number alone. False when the database does not know it.
        /// </summary>
        public bool SetAsset(string asset)
        {
            if (string.IsNullOrWhiteSpace(asset))
            {
                return false;
            }
            var storage = Storage;
            if (storage == null)
            {
                _selectedAsset = new Asset(asset.Trim());
                return true;
            }
            var found = storage.GetAsset(asset.Trim());
            if (found == null)
            {
                return false;
            }
            _selectedAsset = new Asset(found);
            return true;
        }

        /// <summary>
        /// Selects the asset the command line names (-n), as SetAsset does; without one, lets the user pick an
        /// asset in the database's asset search. 1 when one was selected.
        /// </summary>
        public int SelectAsset(IntPtr parentHwnd)
        {
            if (!string.IsNullOrWhiteSpace(Cmd.Asset))
            {
                return SetAsset(Cmd.Asset) ? Selected : Success;
            }
            var found = Storage?.SelectAsset();
            if (found == null)
            {
                return Success;
            }
            _selectedAsset = new Asset(found);
            return Selected;
        }

        /// <summary>
        /// Selects the asset of the command line's work order (-n asset, -w work order) and the
        /// procedure its type (-t) is assigned; 1 when the database knows both the asset and the
        /// work order for it.
        /// </summary>
        public int SelectAssetViaWorkOrder()
        {
            var storage = Storage;
            if (storage == null || string.IsNullOrWhiteSpace(Cmd.WorkOrder) || !SetAsset(Cmd.Asset))
            {
                return Success;
            }
            var asset = ((Asset)_selectedAsset).StorageAsset;
            if (string.IsNullOrWhiteSpace(storage.GetWorkOrderUid(asset)))
            {
                _selectedAsset = null;
                return Success;
            }
            CommonTools.WorkOrderNumber = Cmd.WorkOrder;
            if (!string.IsNullOrWhiteSpace(Cmd.TypeProcedureDefaultUID))
            {
                string procedure = storage.GetProcedureForType(Cmd.TypeProcedureDefaultUID);
                // The uid picked is a type procedure default; the back end turns it into the procedure (its
                // .pxe downloaded to a temporary file, or the procedure's name).
                procedure = InvokeBackEnd("GetProcedureNameByTpdUid", procedure) as string;
                if (!UpdateProcedureInfo(procedure, Cmd.TypeProcedureDefaultUID, true))
                {
                    return Success;
                }
            }
            return Selected;
        }

        public void RemoveSelectedAsset()
        {
            _selectedAsset = null;
        }

        #endregion

        #region Procedure

        /// <summary>Lets the user pick a .pxe file; 1 when one was picked and loaded.</summary>
        public int SelectProcedureExecutable(IntPtr parentHwnd)
        {
            using (var dialog = new System.Windows.Forms.OpenFileDialog())
            {
                dialog.Filter = "PXE (*.pxe)|*.pxe";
                dialog.InitialDirectory = Mcm.ProcedureDirectory;
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return Success;
                }
                return SetSelectedProcedureExecutable(dialog.FileName, null) ? Selected : Success;
            }
        }

        /// <summary>Selects the .pxe named on the command line (-p, with -t as its procedure type); 1 when loaded.</summary>
        public int SelectProcedureExecutableByFileName()
        {
            return SetSelectedProcedureExecutable(ResolveProcedure(Cmd.Pxe), Cmd.TypeProcedureDefaultUID) ? Selected : Success;
        }

        /// <summary>VellaVan: the procedure assigned to the selected asset's type, else a .pxe the user picks.</summary>
        public int SelectVELLAVANProcedure(IntPtr parentHwnd)
        {
            if (_selectedAsset == null)
            {
                return Success;
            }
            if (!string.IsNullOrWhiteSpace(_selectedAsset.DefaultCalibrationProcedure))
            {
                return UpdateProcedureInfo(_selectedAsset.DefaultCalibrationProcedure, _tpdUid, true) ? Selected : Success;
            }
            return SelectProcedureExecutable(parentHwnd);
        }

        /// <summary>Loads the .pxe and selects it; false when it is missing or no valid package.</summary>
        public bool SetSelectedProcedureExecutable(string procedure, string tpdUid)
        {
            if (string.IsNullOrWhiteSpace(procedure) || !File.Exists(procedure))
            {
                return false;
            }
            try
            {
                using (var pxe = new Pxe(procedure))
                {
                    return UpdateProcedureInfo(pxe, procedure, tpdUid);
                }
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex, true);
                return false;
            }
        }

        /// <summary>Selects a procedure by name (a path, or a name in the procedure directory).</summary>
        public bool UpdateProcedureInfo(string selectedProcedureName, string tpdUid, bool isByAsset)
        {
            return SetSelectedProcedureExecutable(ResolveProcedure(selectedProcedureName), tpdUid);
        }

        /// <summary>Selects a loaded package and shows what it holds in the procedure information panel.</summary>
        public bool UpdateProcedureInfo(Pxe pxe, string path, string tpduid)
        {
            if (pxe == null || !pxe.FilesMc.Any())
            {
                return false;
            }
            _procedure = path;
            _tpdUid = tpduid;
            _runner?.TriggerEvent(new EventProcedureInfo("Procedure", Path.GetFileName(path), HeadingLine, true));
            foreach (var mc in pxe.FilesMc)
            {
                _runner?.TriggerEvent(new EventProcedureInfo(string.Empty, mc, NormalLine, false));
            }
            _runner?.TriggerEvent(new EventUpdateButtonStates());
            return true;
        }

        public void VoidSelectedProcedure()
        {
            _procedure = string.Empty;
            _tpdUid = null;
        }

        private static string ResolveProcedure(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || File.Exists(name))
            {
                return name;
            }
            string inDirectory = Path.Combine(Mcm.ProcedureDirectory ?? string.Empty, name);
            if (!File.Exists(inDirectory) && !inDirectory.EndsWith(".pxe", StringComparison.OrdinalIgnoreCase))
            {
                inDirectory += ".pxe";
            }
            return inDirectory;
        }

        #endregion

        #region Run

        /// <summary>
        /// Runs the selected procedure on the selected asset, between the prompts metcal.ini names,
        /// and adds the run to the run history.
        /// This stands in for the native procedure interpreter: it opens the package and goes
        /// through its compiled procedures, and drives no instruments.
        /// Returns ScriptFinished, ScriptAborted (Terminate, or the pre-test prompt cancelled),
        /// ScriptInvalid (nothing selected or already running) or BadFileFormat.
        /// </summary>
        public int StartProcedureExecution(IntPtr hwnd)
        {
            if (_running || _selectedAsset == null || string.IsNullOrWhiteSpace(_procedure))
            {
                return ScriptInvalid;
            }
            MCLogger.Log($"RunTime.StartProcedureExecution(): {_procedure} on {_selectedAsset.Number}");
            _terminate = false;
            _running = true;
            int result = ScriptFinished;
            _runner?.TriggerEvent(new EventUpdateButtonStates());
            try
            {
                // The pre-test prompt comes before the procedure; a cancelled one stops the run there.
                if (!AskPrompt(Mcm.PreTestPrompt, true))
                {
                    result = ScriptAborted;
                }
                else
                {
                    using (var pxe = new Pxe(_procedure))
                    {
                        foreach (var mc in pxe.FilesMc)
                        {
                            if (_terminate)
                            {
                                result = ScriptAborted;
                                break;
                            }
                            MCLogger.Log($"  running {mc} ({pxe.ReadMc(mc).Length} bytes)", LogVerbosity.Detail);
                        }
                    }
                    // After the procedure: the pass prompt when it ran to its end, the fail prompt when it was aborted.
                    AskPrompt(result == ScriptFinished ? Mcm.PassPrompt : Mcm.FailPrompt, false);
                }
            }
            catch (Exception ex)
            {
                MCLogger.Log(ex, true);
                result = BadFileFormat;
            }
            finally
            {
                _running = false;
            }

            if (result == ScriptFinished)
            {
                _runner?.TriggerEvent(new EventRunHistory(RunHistoryEventMode.AddToRunHistory)
                {
                    UUTAssetNumber = _selectedAsset.Number,
                    Procedure = _procedure,
                    Instrument = _selectedAsset.Number,
                    TpdUid = _tpdUid,
                });
            }
            _runner?.TriggerEvent(new EventUpdateButtonStates());
            return result;
        }

        /// <summary>
        /// Asks the operator the prompt of the file metcal.ini names through the storage, which reads
        /// the answers back; false only when the operator cancels it. Nothing is asked without a
        /// database asset or a file. The stand-in makes no calibration record, so none is passed.
        /// </summary>
        private bool AskPrompt(string promptFile, bool isPrePrompt)
        {
            var asset = (_selectedAsset as Asset)?.StorageAsset;
            if (Storage == null || asset == null || string.IsNullOrWhiteSpace(promptFile))
            {
                return true;
            }
            _runner?.TriggerEvent(new EventShowingPromptFile(true));
            try
            {
                Storage.Prompt(null, asset, promptFile, string.Empty, isPrePrompt, true, out bool wasCancelled);
                return !wasCancelled;
            }
            finally
            {
                _runner?.TriggerEvent(new EventShowingPromptFile(false));
            }
        }

        /// <summary>Ends the step the run waits in.</summary>
        public int TerminateStep()
        {
            return Terminate();
        }

        /// <summary>Aborts the run.</summary>
        public int Terminate()
        {
            if (!_running)
            {
                return Success;
            }
            _terminate = true;
            return ScriptAborted;
        }

        public void Draw(DrawConstruct draw, DrawLine drawLine)
        {
            MCLogger.Log("RunTime.Draw()", LogVerbosity.Detail);
        }

        public void DestroyDraw()
        {
            MCLogger.Log("RunTime.DestroyDraw()", LogVerbosity.Detail);
        }

        #endregion

        #region Help, about, editor

        public void ShowAboutDialog(IntPtr parentHwnd)
        {
            System.Windows.Forms.MessageBox.Show("Metcal Runtime " + VersionUtilites.MetcalVersionFormattedFull, "Metcal");
        }

        /// <summary>No help file is installed with this build; the request is logged.</summary>
        public void ShowHelp(IntPtr parentHwnd, uint topicID)
        {
            MCLogger.Log("RunTime.ShowHelp(): topic " + topicID);
        }

        /// <summary>The procedure editor is another program (Selmetra.Metcal.Editor.Project); it is not started from here.</summary>
        public int LaunchMetcalEditor()
        {
            MCLogger.Log("RunTime.LaunchMetcalEditor(): the editor is not installed with the runtime");
            return Failure;
        }

        #endregion
    }
}
