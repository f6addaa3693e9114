/*
 * Provides the Visual Studio project node for METCAL procedure projects: it builds the node tree
 * from the MSBuild items, controls which commands the node shows, adds files to the project, and
 * runs the build. BuildAsync chooses between a full compile and an incremental one. It then
 * refreshes open editors, checks dependencies, and finally writes a pxe archive and a matching
 * source zip. CompiledMap and FilesLastModified carry state from one build to the next. Both are
 * keyed by project-relative file name, and FilesLastModified also tracks the .mcproj file and the
 * instrument configuration file. During the compile, the configuration manager's
 * ProcedureDirectory is pointed at the output folder and restored afterwards.
 */
using Zaltevik;

namespace Selmetra.Metcal.Editor.Project
{
    using System;
	using Selmetra.Calibration.Metcal;
    using System.Collections;
    using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Selmetra.Calibration.Metcal.Configuration;
    using Selmetra.Calibration.Metcal.Helpers;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Editor;
    using Microsoft.VisualStudio.OLE.Interop;
    using Microsoft.VisualStudio.Project;
    using VsMenus = Microsoft.VisualStudio.Project.VsMenus;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.Text.Editor;
    using Microsoft.VisualStudio.Shell;
    using MSBuild = Microsoft.Build.Evaluation;

    public class McProjectNode : ProjectNode
    {
		/// <summary>
		/// Loaded once by the static constructor from the embedded bitmap resource, and shared by
		/// every instance.
		/// </summary>
		private static ImageList imageList;
		/// <summary>
		/// Position in the shared ImageHandler list where this node's images start. It is static,
		/// so the most recently constructed node sets it for all instances.
		/// </summary>
		internal static int imageIndex;

		/// <summary>
		/// HRESULT compared with the result of CanOverwriteExistingItem, so that a user cancel can
		/// be told apart from other failures when adding files.
		/// </summary>
		private const int OleCmdErrCanceled = unchecked((int)0x80040103);
		
		#region constructor
		static McProjectNode() {
			imageList = Utilities.GetImageList(typeof(McProjectNode).Assembly.GetManifestResourceStream("Selmetra.Metcal.Editor.Project.Resources.METCALProjectNode.bmp"));
		}
		
        /// <summary>
        /// Both maps start empty, so the first BuildAsync after construction always takes the
        /// full-compile path. The node images are appended to the shared ImageHandler list on every
        /// construction, not only once.
        /// </summary>
        public McProjectNode() {
			this.Package = METCALProjectPackage.Instance;
			this.CompiledMap = new System.Collections.Generic.Dictionary<string, Proc>();
			this.FilesLastModified = new System.Collections.Generic.Dictionary<string, DateTime>();
			this.CanProjectDeleteItems = true;
			// image index is the number of images already in the shared image list
			imageIndex = ImageHandler.ImageList.Images.Count;
			foreach (Image image in imageList.Images)
			{
				ImageHandler.AddImage(image);
			}

			METCALProjectPackage.Instance.ShowMetcalCommands(true);
			METCALProjectPackage.Instance.EnableLibraryFscCommands(true);
		}
        #endregion

        /// <summary>
        /// The METCAL commands are hidden only when the package reports no active METCAL project,
        /// but the library commands are disabled on every close. The base Close runs last.
        /// </summary>
        public override int Close()
        {
	        if (null == METCALProjectPackage.Instance.ActiveMetcalProject)
	        {
		        METCALProjectPackage.Instance?.ShowMetcalCommands(false);
	        }
	        METCALProjectPackage.Instance?.EnableLibraryFscCommands(false);

            return base.Close();
        }

		public override int ImageIndex
		{
			get { return imageIndex; }
		}

        public override Guid ProjectGuid
        {
			get { return McCommands.ProjectFactory; }
        }


        public override string ProjectType
        {
			get { return "METCALProjectType"; }
        }

		/// <summary>
		/// Only targets ending in .mc (case-insensitive, so "Test.MC" qualifies) go through token
		/// replacement, with $author$ replaced by the stored user full name. Reset is called
		/// afterwards so the replacement does not carry over into the next template. Every other
		/// file is copied by the base implementation.
		/// </summary>
		public override void AddFileFromTemplate(string source, string target)
		{
			if (target.EndsWith(".mc", StringComparison.CurrentCultureIgnoreCase))
			{
				FileTemplateProcessor.AddReplace("$author$", McRegistry.MetcalStorage.UserFullName);
				FileTemplateProcessor.UntokenFile(source, target);
				FileTemplateProcessor.Reset();
			}
			else
			{
				base.AddFileFromTemplate(source, target);
			}
		}

		/// <summary>
		/// Returns null instead of a container node, so no reference container is created for this
		/// project type.
		/// </summary>
		protected override ReferenceContainerNode CreateReferenceContainerNode()
		{
			return null;
		}

        /// <summary>
        /// Adding project references through this entry point is always refused with E_FAIL.
        /// </summary>
        public override int AddProjectReference()
		{
			return VSConstants.E_FAIL;
		}

		/// <summary>
		/// Adds visibility flags to result for each command group and returns S_OK for every
		/// command it handles itself. Unhandled commands fall through to the base implementation.
		/// In the standard 97 set, some commands are always hidden, some are always enabled, and
		/// one large group depends on the test-run state. In the 2K set, one command is hidden. In
		/// the last two groups, three commands are reported as supported but invisible.
		/// </summary>
		protected override int QueryStatusOnNode(Guid cmdGroup, uint cmd, IntPtr pCmdText, ref QueryStatusResult result)
		{
			if (cmdGroup == VsMenus.guidStandardCommandSet97)
			{
				switch (cmd)
				{
					case 255:
						result |= QueryStatusResult.INVISIBLE;
						return VSConstants.S_OK;
					case 246:
						result |= QueryStatusResult.INVISIBLE;
						return VSConstants.S_OK;
					case 17:
					case 397:
						result |= QueryStatusResult.ENABLED | QueryStatusResult.SUPPORTED;
						return VSConstants.S_OK;
					case 226:
					case 245:
					case 367:
					case 413:
					case 883:
					case 885:
						result |= QueryStatusResult.SUPPORTED | QueryStatusResult.INVISIBLE;
						return VSConstants.S_OK;
					case 220:
					case 244:
					case 772:
					case 773:
					case 882:
					case 886:
					case 891:
					case 892:
					case 958:
					case 979:
					case 980:
					case 981:
					case 982:
					case 983:
					case 984:
					case 985:
					case 986:
					case 987:
					case 988:
					case 1019:
						// While a test run is in progress these commands stay supported but are
						// made invisible, so they cannot be invoked until the run ends. Otherwise
						// they are enabled.
						if (METCALProjectPackage.Instance.TestRunManager.IsTestRunRunning)
						{
							result |= QueryStatusResult.INVISIBLE | QueryStatusResult.SUPPORTED;
						}
						else
						{
							result |= QueryStatusResult.ENABLED | QueryStatusResult.SUPPORTED;
						}
						return VSConstants.S_OK;
				}
			}
			else if (cmdGroup == VsMenus.guidStandardCommandSet2K)
			{
				if (cmd == 1113)
				{
					result |= QueryStatusResult.SUPPORTED | QueryStatusResult.INVISIBLE;
					return VSConstants.S_OK;
				}
				return base.QueryStatusOnNode(cmdGroup, cmd, pCmdText, ref result);
			}
			else if (cmdGroup == Guid.Parse("5BF14E63-E267-4787-B20B-B814FD043B38") ||
			         cmdGroup == Guid.Parse("D309F791-903F-11D0-9EFC-00A0C911004F"))
			{
				switch (cmd)
				{
					case 0x0F6:
					case 0x353:
					case 0x05210:
						result |= QueryStatusResult.SUPPORTED | QueryStatusResult.INVISIBLE;
						return VSConstants.S_OK;
				}
			}

			return base.QueryStatusOnNode(cmdGroup, cmd, pCmdText, ref result);
		}
        

        /// <summary>
        /// The synchronous build only enumerates the items and reports success without compiling
        /// anything; the compile work is done in BuildAsync.
        /// </summary>
        public override MSBuildResult Build(uint vsopts, string config, IVsOutputWindowPane output, string target) {
	
	        foreach (var item in BuildProject.Items) {
	        }

	        return MSBuildResult.Successful;
        }

        internal METCAL Metcal
        {
	        get
	        {
		        return METCALProjectPackage.Instance.Metcal;
	        }
        }

	    /// <summary>
	    /// Directory of the MSBuild project file. GetFullPath resolves every relative item path
	    /// against it.
	    /// </summary>
	    internal string PathProject 
		{
			get { return BuildProject.DirectoryPath; }
		}

		/// <summary>
		/// Output folder under the project. Path.Combine returns the second part unchanged when it
		/// is already rooted.
		/// </summary>
		internal string PathOutput 
	    {
			get { return Path.Combine(PathProject, this.OutputBaseRelativePath); }
	    }

	    private string PathProcDir 
		{
			get { return Path.Combine(PathOutput, "proc.dir"); }
		}

		/// <summary>
		/// For example, with PublishFileName "Meter.pxe" this gives "&lt;output&gt;\Meter.pxe". The
		/// extension is always replaced by .pxe whatever the publish type is.
		/// </summary>
		internal string PathPxe 
	    {
			get { return Path.Combine(PathOutput, Path.ChangeExtension(this.PublishFileName, ".pxe")); }
	    }

		/// <summary>
		/// Holds the last successfully compiled Proc for each Compile item, keyed by its
		/// EvaluatedInclude. When it is empty, BuildAsync does a full compile.
		/// </summary>
		internal Dictionary<string, Proc> CompiledMap { get; private set; }
		/// <summary>
		/// Holds the last write times that were current at compile time, keyed by relative name. It
		/// also has entries for the .mcproj file and the configuration file, which are used to
		/// detect changes that need a rebuild.
		/// </summary>
		internal Dictionary<string, DateTime> FilesLastModified { get; private set; }

		/// <summary>
		/// Emptying both maps makes the next build a full compile.
		/// </summary>
		protected override int CleanProject()
		{
			this.CompiledMap.Clear();
			this.FilesLastModified.Clear();

			return base.CleanProject();
		}

		/// <summary>
		/// Writes the current date, formatted as yyyy-MM-dd, into the PackageDate property and then
		/// clears the dirty flag on the project file. Any exception is logged and not rethrown.
		/// </summary>
		public void UpdatePackageDateSetting()
		{
			EditorLogger.Log("UpdatePackageDateSetting");

			try
			{
				string nextPackageDate = $"{DateTime.Now.Date:yyyy-MM-dd}";
				EditorLogger.Log("Setting PackageDate property to " + nextPackageDate + "...");
				base.SetProjectProperty("PackageDate", nextPackageDate);
				base.SetProjectFileDirty(false);

			}
			catch (Exception e)
			{
				EditorLogger.Log(e, true);
			}
		}

		/// <summary>
		/// Every failure path clears BuildOutputPane and calls uiThreadCallback with Failed exactly
		/// once before returning; the success path calls it once with Successful. The order of
		/// steps is: procedure map, output folder, compile, editor refresh, dependency check,
		/// publish name, then the pxe.
		/// </summary>
		internal override void BuildAsync(uint vsopts, string config, IVsOutputWindowPane output, string target, Action<MSBuildResult, string> uiThreadCallback)
		{
			ECompilingErr err   = ECompilingErr.NoErr;
			bool          doPxe = false;

			// The license check flag is reset at the start of every build.
			METCALProjectPackage.Instance.Metcal.ResetLicenseCheckFlag();
			// Other package code writes to this pane during the build, and every exit from this
			// method clears it again.
			METCALProjectPackage.Instance.BuildOutputPane = output;

			var mcm            = MetcalConfigurationManager.Instance;
			// Kept so that the finally block can put back the procedure directory the user had
			// before the build.
			var origProcDir    = mcm.ProcedureDirectory;
			var origConfigFile = mcm.InstrumentConfigurationFile;

			// Outside a test run the map is always cleared, which forces a full compile. During a
			// test run it is cleared only if the project or configuration timestamps changed.
			// Because || short-circuits, the two checks, which also update the stored timestamps,
			// run only during test runs.
			if ((!METCALProjectPackage.Instance.IsTestRun) || (this.IsProjModified()) || (this.IsConfigModified(origConfigFile))) {
				CompiledMap.Clear();
			}

			output.WriteLine("Project folder: " + PathProject);
			METCALProjectPackage.Instance.SetStatusBarText("Preparing for build...");
			// The procedure map must build before the output folder is touched. If it fails, the
			// build ends here and nothing on disk has been changed.
			if (!Publisher.BuildProcedureMap(this, output))
			{
				err = ECompilingErr.MapInitErr;
				output.Error("Procedure section map failed to build.");
				METCALProjectPackage.Instance.BuildOutputPane = null;
				uiThreadCallback(MSBuildResult.Failed, target);
				return;
			}

			try
			{
				if (!(System.IO.Directory.Exists(this.PathOutput)))
				{
					System.IO.Directory.CreateDirectory(this.PathOutput);
				}

				// While compiling, the configuration manager points at the short-path form of the
				// output folder. If saving the settings fails, the message queue is logged and the
				// build continues.
				mcm.ProcedureDirectory = ShortPath.GetShortPath(this.PathOutput);
				if (!mcm.SaveSettings())
					MCLogger.Log(mcm.MessageQueue);

				// An empty map means a full compile, which cleans the output folder and compiles
				// every Compile item. Otherwise only new or changed files are compiled.
				if ((CompiledMap == null) || (CompiledMap.Count == 0))
				{
					METCALProjectPackage.Instance.SetStatusBarText("Full compile...");
					err = CompiledMapInit(out doPxe, origConfigFile, output);
				}
				else
				{
					METCALProjectPackage.Instance.SetStatusBarText("Update compile...");
					err = CompiledMapUpdate(out doPxe, output);
				}

				// Any compile error ends the build here. The finally block still restores the
				// procedure directory.
				if (err != ECompilingErr.NoErr)
				{
					METCALProjectPackage.Instance.BuildOutputPane = null;
					uiThreadCallback(MSBuildResult.Failed, target);
					return;
				}

				if (err != ECompilingErr.FileCleanErr)
				{
					// if the output directory has been successfully cleaned then there is
					//	no procedure open anyway
					METCALProjectPackage.Instance.SetStatusBarText("Update text view...");
					try
					{
						// A failure to save an updated editor buffer has already been reported as
						// a warning, so it is downgraded to NoErr. A changed text view also forces
						// the pxe to be rebuilt.
						err = this.TextViewUpdate(out var textViewChanged, output);
						if (err == ECompilingErr.FileSaveErr)
						{
							err = ECompilingErr.NoErr;
						}

						doPxe |= textViewChanged;
					}
					catch (Exception ex)
					{
						err = ECompilingErr.FileViewErr;
						output.Error(ex.Message);
					}
				}
			}
			catch (Exception ex) {
				err = ECompilingErr.BuildProjErr;
				output.Error(ex.Message);
			}
			finally
			{
				// Restore the MetcalConfigurationManager's ProcedureDirectory setting.
				if (System.IO.Directory.Exists(origProcDir))
				{
					// The original setting is restored only if that directory still exists;
					// otherwise the output folder stays configured.
					mcm.ProcedureDirectory = origProcDir;
					if (!mcm.SaveSettings())
						MCLogger.Log(mcm.MessageQueue);
				}
			}

			if (err != ECompilingErr.NoErr)
			{
				METCALProjectPackage.Instance.BuildOutputPane = null;
				uiThreadCallback(MSBuildResult.Failed, target);
				return;
			}

			METCALProjectPackage.Instance.SetStatusBarText("Checking dependencies...");
			// A failed dependency check does not return at once. It marks the error, skips the pxe
			// step, and reports Failed at the end.
			if (!this.CheckDependencies(output))
			{
				err = ECompilingErr.FileDependencyErr;
			}

			// In Automatic mode the publish name is reset to the project name on every build.
			if ( mcm.SetPublishFileNameProperty.Equals("Automatic", StringComparison.CurrentCultureIgnoreCase) )
			{
				base.SetProjectProperty("PublishFileName", Name);
			}

			// assume build pxe is needed at this point
			if (err == ECompilingErr.NoErr)
			{
				// The pxe is rebuilt when any file was compiled or any editor changed, or when the
				// pxe file is missing. For example, an incremental build with no changed files and
				// an existing pxe skips this step.
				if ((doPxe == true) || (!File.Exists(PathPxe)))
				{
					// the if will set the file name if it was empty 
					//		if the PublishFileName property was set by some other method then 
					//		before this the PublishFileName property was not empty
					if (string.IsNullOrEmpty(GetProjectProperty("PublishFileName")))
					{
						SetProjectProperty("PublishFileName", Name);
					}
					METCALProjectPackage.Instance.SetStatusBarText("Building pxe...");
					err = BuildPxe(output);

					if (err != ECompilingErr.NoErr)
					{
						METCALProjectPackage.Instance.BuildOutputPane = null;
						uiThreadCallback(MSBuildResult.Failed, target);
						return;
					}
				}
			}

			METCALProjectPackage.Instance.SetStatusBarText("Build Complete");
			if (err == ECompilingErr.NoErr)
			{
				uiThreadCallback(MSBuildResult.Successful, target);
			}
			else
			{
				uiThreadCallback(MSBuildResult.Failed, target);
			}

			METCALProjectPackage.Instance.BuildOutputPane = null;
		}

		/// <summary>
		/// Counts the Compile items; the result is only used as the total in the progress display.
		/// </summary>
		private uint NumerOfFilesToCompile()
		{
			uint numOfFilesToCompile = 0;

			foreach (MSBuild.ProjectItem item in this.BuildProject.Items)
			{
				if (item.ItemType != "Compile")
				{
					continue;
				}

				++numOfFilesToCompile;
			}

			return numOfFilesToCompile;
		}

		/// <summary>
		/// Reads the source into a new Proc and compiles it through the package. Only on success
		/// are the Proc and the file's current write time stored under the relative name. On
		/// failure both maps keep their previous entries, and the result is FileReadErr or
		/// FileCompileErr.
		/// </summary>
		private ECompilingErr CompileItem(string fileName, IVsOutputWindowPane output)
		{
			var err = ECompilingErr.NoErr;

			var compiledItemFullPath = this.GetFullPath(fileName);

			var proc = new Proc();

			if (proc.ReadFile(compiledItemFullPath))
			{
				if (METCALProjectPackage.Instance.DoFullCompile(proc, fileName, this))
				{
					// then put the compiled item into the map
					if (this.CompiledMap.ContainsKey(fileName))
					{
						this.CompiledMap[fileName] = proc;
					}
					else
					{
						this.CompiledMap.Add(fileName, proc);
					}

					if (this.FilesLastModified.ContainsKey(fileName))
					{
						this.FilesLastModified[fileName] = File.GetLastWriteTime(compiledItemFullPath);
					}
					else
					{
						this.FilesLastModified.Add(fileName, File.GetLastWriteTime(compiledItemFullPath));
					}
				}
				else
				{
					err = ECompilingErr.FileCompileErr;
				}
			}
			else
			{
				err = ECompilingErr.FileReadErr;
			}

			return err;
		}

		/// <summary>
		/// Always sets buildPxe to true because the output is rebuilt from scratch. It deletes all
		/// files recursively and then the top-level folders, or creates the output folder if it is
		/// missing. An IOException during cleaning returns FileCleanErr before anything is
		/// compiled. Other exception types from the cleaning step propagate to the caller.
		/// </summary>
		private ECompilingErr CompiledMapInit(out bool buildPxe, string configFile, IVsOutputWindowPane output)
		{
			var err = ECompilingErr.NoErr;

			this.CompiledMap.Clear();
			this.FilesLastModified.Clear();

			buildPxe = true;

			uint numOfFilesToCompile = this.NumerOfFilesToCompile();

			// try to clean up the output directory
			try
			{
				if (System.IO.Directory.Exists(this.PathOutput))
				{
					foreach (string filePath in System.IO.Directory.EnumerateFiles(this.PathOutput, "*", System.IO.SearchOption.AllDirectories))
					{
						System.IO.File.Delete(filePath);
					}

					foreach (string directoryPath in System.IO.Directory.EnumerateDirectories(this.PathOutput, "*", System.IO.SearchOption.TopDirectoryOnly))
					{
						System.IO.Directory.Delete(directoryPath, true);
					}

				}
				else
				{
					System.IO.Directory.CreateDirectory(this.PathOutput);
				}

				var mcm = MetcalConfigurationManager.Instance;
				// Points the procedure directory at the output folder again now that the folder
				// exists and has been emptied.
				mcm.ProcedureDirectory = ShortPath.GetShortPath(this.PathOutput);
				if (!mcm.SaveSettings())
					MCLogger.Log(mcm.MessageQueue);
			}
			catch (System.IO.IOException ex)
			{
				output.WriteLine("Error: Unable to clean output folder. " + ex.Message);
				return ECompilingErr.FileCleanErr;
			}


			// compile every procedure
			uint currentFileNumber = 0;
			try
			{
				METCALProjectPackage.Instance.InitStatusBarProgress("");

				foreach (MSBuild.ProjectItem item in this.BuildProject.Items)
				{
					if (item.ItemType != "Compile")
					{
						// skip content items
						continue;
					}

					++currentFileNumber;
					var fileName = item.EvaluatedInclude;

					// For the third of five files this shows "(3 of 5)" with a progress value of 2
					// out of 5.
					METCALProjectPackage.Instance.UpdateStatusBarProgress(string.Format("Compiling file '{0}' ({1} of {2})...", Path.GetFileName(fileName),
					                                                                    currentFileNumber, numOfFilesToCompile), currentFileNumber - 1, numOfFilesToCompile);

					// Files that are missing on disk or have an unsupported extension are reported
					// in the task list and skipped.
					if (!System.IO.File.Exists(this.GetFullPath(fileName)))
					{
						err = ECompilingErr.FileReadErr;
						output.WriteCompileError("unable to compile file", Caption, fileName, TaskErrorCategory.Error);
						continue;
					}

					if (!Proc.IsValidExtension(fileName))
					{
						err = ECompilingErr.FileExtErr;
						output.WriteCompileError("unable to compile file", Caption, fileName, TaskErrorCategory.Error);
						continue;
					}

					output.WriteLine("Compiling: " + fileName);
					ECompilingErr compileErr = this.CompileItem(fileName, output);

					if (compileErr != ECompilingErr.NoErr)
					{
						err = compileErr;
					}
				}


				// The following code keeps track of more files than what the build procedure directory map contains.
				// We have to keep track of more files because the configuration of the instrument can cause the
				// procedure to have some difference over time.  This way the procedure will be rebuilt even if the
				// date on the procedure was left the same.

				// Keep track of the project and the instrument config.
				if (null != METCALProjectPackage.Instance.ActiveMetcalProject)
				{
					// Add is used here, so a key already present, such as a Compile item with the
					// same name, throws and turns into MapInitErr.
					var mcprojName = METCALProjectPackage.Instance.ActiveMetcalProject.Name + ".mcproj";
					this.FilesLastModified.Add(mcprojName, File.GetLastWriteTime(this.GetFullPath(mcprojName)));
				}

				// The configuration file entry uses McEditor.ConfigFileTimestamp, which is also
				// the value IsConfigModified compares against.
				this.FilesLastModified.Add(configFile, McEditor.ConfigFileTimestamp());
			}
			catch (Exception ex)
			{
				output.Error(ex.Message);
				err = ECompilingErr.MapInitErr;
			}
			finally
			{
				// The progress bar is cleared however the loop ends.
				METCALProjectPackage.Instance.ClearStatusBarProgress();
			}

			return err;
		}

		/// <summary>
		/// Recompiles only Compile items that have no stored timestamp or whose write time differs
		/// from the stored one by any amount. buildPxe becomes true as soon as any file is
		/// recompiled, even if that compile fails. Exceptions are reported as MapUpdateErr.
		/// </summary>
		private ECompilingErr CompiledMapUpdate(out bool buildPxe, IVsOutputWindowPane output)
		{
			var err = ECompilingErr.NoErr;
			buildPxe = false;

			try
			{
				foreach (MSBuild.ProjectItem item in this.BuildProject.Items)
				{
					if (item.ItemType != "Compile")
					{
						// skip content item
						continue;
					}

					var fileName = item.EvaluatedInclude;

					if (!Proc.IsValidExtension(fileName))
					{
						output.WriteCompileError("unable to compile file", Caption, fileName, TaskErrorCategory.Error);
						err = ECompilingErr.FileExtErr;
						continue;
					}

					bool newFile = (this.FilesLastModified.ContainsKey(fileName) == false);
					// The && short-circuit means a new file, which has no stored entry, is never
					// looked up in FilesLastModified.
					bool dateMatch = ((!newFile) && (DateTime.Compare(File.GetLastWriteTime(this.GetFullPath(fileName)), this.FilesLastModified[fileName]) == 0));

					if ((newFile) || (!dateMatch))
					{
						output.WriteLine("Compiling: " + fileName);
						ECompilingErr compileErr = this.CompileItem(fileName, output);
						if (compileErr != ECompilingErr.NoErr)
						{
							err = compileErr;
						}
						buildPxe = true;
					}
				}
			}
			catch (Exception ex)
			{
				output.WriteLine("Error: Unable to update CompiledMap. " + ex.Message);
				err = ECompilingErr.MapUpdateErr;
			}

			return err;
		}


		/// <summary>
		/// Build result codes. NoErr is zero, and the build methods pass along whichever code they
		/// return last.
		/// </summary>
		internal enum ECompilingErr
		{
			NoErr = 0,
			MapInitErr = 1,
			MapUpdateErr = 2,
			FileCleanErr = 3,
			FileOpenErr = 4,
			FileReadErr = 5,
			FileCompileErr = 6,
			FileExtErr = 7,
			FileSaveErr = 8,
			FileViewErr = 9,
			FileDependencyErr = 10,
			BuildPxeErr = 11,
			BuildPkmErr = 12,
			BuildProjErr = 13
		};

		/// <summary>
		/// Compares each compiled Proc with its source file through the case-insensitive full-path
		/// map. A changed body or a non-zero header change forces the pxe to be rebuilt. When the
		/// file is also open and its body changed, the compiled text is pushed into the editor and
		/// the file is saved. A missing text view throws and becomes FileViewErr in the caller. A
		/// save failure is only a warning and returns FileSaveErr.
		/// </summary>
		private ECompilingErr TextViewUpdate(out bool buildPxe, IVsOutputWindowPane output)
		{
			var err = ECompilingErr.NoErr;
			var mapFP = this.GetCompiledMapFullPath();
			buildPxe = false;

			foreach (McFileNode fileNode in this.FileNodes)
			{
				if (fileNode.ItemNode.Item.ItemType != "Compile")
				{
					continue;
				}

				var fullPath = fileNode.FullPath;

				if (mapFP.ContainsKey(fullPath)) // if item has been compiled
				{
					var proc = mapFP[fullPath];
					var bodyChanged = proc.IsBodyChanged(fullPath);
					var declChanged = proc.HeaderChanged(fullPath);

					if (bodyChanged || (declChanged != 0)) // and has changed
					{
						buildPxe = true;
						if (fileNode.IsOpen & bodyChanged) // if item is open in text editor and body changed
						{
							var textView = this.GetTextView(fullPath);

							if (null == textView)
							{
								throw new ApplicationException("unable to get text view for " + fullPath);
							}

							// update text editor with last compiled output
							// Then, save current item in text editor
							// update last write time of current open file in editor
							METCALProjectPackage.Instance.UpdateTextView(textView, proc);

							try
							{
								fileNode.Save();
							}
							catch (Exception ex)
							{
								output.Warning("unable to update source file " + this.GetRelativePath(fullPath) + " " + ex.Message);
								err = ECompilingErr.FileSaveErr;
							}
						}
					}
				}
			}

			return err;
		}

		/// <summary>
		/// With no active project this returns true, which forces a full compile. If the stored
		/// timestamp differs from the file's current one, the stored value is updated and true is
		/// returned. If no timestamp was stored, it returns false, unlike IsConfigModified.
		/// </summary>
		private bool IsProjModified()
		{
			var projFileModified = false;
			if (null == METCALProjectPackage.Instance.ActiveMetcalProject)
			{
				return true;
			}

			var mcprojName = METCALProjectPackage.Instance.ActiveMetcalProject.Name + ".mcproj";
			var mcprojPath = this.GetFullPath(mcprojName);
			if (this.FilesLastModified.ContainsKey(mcprojName))
			{
				DateTime projDateTime     = File.GetLastWriteTime(mcprojPath);
				DateTime storedDateTime;

				storedDateTime = this.FilesLastModified[mcprojName];

				if (DateTime.Compare(projDateTime, storedDateTime) != 0)
				{
					this.FilesLastModified[mcprojName] = projDateTime;
					projFileModified        = true;
				}
			}

			return projFileModified;
		}

		/// <summary>
		/// Unlike IsProjModified, a missing stored entry counts as modified. A changed timestamp is
		/// written back so that the next test-run build sees it as unchanged.
		/// </summary>
		private bool IsConfigModified(string configFile)
		{
			var configFileModified = false;
			if (FilesLastModified.ContainsKey(configFile))
			{
				DateTime configDateTime = McEditor.ConfigFileTimestamp();
				DateTime storedDateTime = FilesLastModified[configFile];

				if (DateTime.Compare(configDateTime, storedDateTime) != 0)
				{
					FilesLastModified[configFile] = configDateTime;
					configFileModified = true;
				}
			}
			else
			{	// If we didn't store the modified date, treat the configuration as changed
				configFileModified = true;
			}

			return configFileModified;
		}
		
		// Part of compile
		private ECompilingErr BuildPxe(IVsOutputWindowPane output)
		{
			// Writes the pxe and the source zip side by side with the same version. Entries are
			// added in this order: project document, config.dat, proceduremap.mpf, compiled .mc
			// files, then content files. Excluded items are left out of the pxe but still go into
			// the source zip. A missing content file returns BuildPxeErr before either archive is
			// saved, although both writers are still disposed.
			var err = ECompilingErr.NoErr;

			var publishType = this.PublishType;
			var excludes    = Excludes;

			var pxeFilePath    = PathPxe;
			// For example, "<output>\Meter.pxe" gives "<output>\Meter.zip".
			var srcZipFilePath = Path.ChangeExtension(pxeFilePath, ".zip");

			var version = VersionUtilites.MetcalVersion;

			using (var pxeWriter = new PxeWriter(pxeFilePath, version))
			using (var srcZipWriter = new PxeWriter(srcZipFilePath, version))
			{
				output.WriteLine( "Creating pxe: " + GetRelativePath(pxeFilePath) );
				output.WriteLine( "Creating source zip: " + GetRelativePath(srcZipFilePath) );

				// mk.doc and mk.dx
				METCALProjectPackage.Instance.SetStatusBarText("Creating pxe file...");
				// The project document goes into the pxe by path. In the source zip it is stored
				// under its relative name, with its content passed through McProj.MakeRelative.
				// FileShare.ReadWrite lets the file be read even if it is open elsewhere.
				var mkDocFileFP = GetMkDocument();
				pxeWriter.AddEntry(mkDocFileFP);
				using (var stream = new System.IO.FileStream(mkDocFileFP, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
				{
					srcZipWriter.AddEntry(GetRelativePath(mkDocFileFP), McProj.MakeRelative(stream));
				}

				// config.dat
				if (ConfigDat != null)
				{
					var entryName = Path.GetFileName(ConfigDat);
					var content   = File.ReadAllBytes(ConfigDat);

					pxeWriter.AddEntry(entryName, content);
					srcZipWriter.AddEntry(entryName, content);
				}

				// proceduremap.mpf
				var procMapPath = Path.Combine(this.PathProject, "proceduremap.mpf");
				if (File.Exists(procMapPath))
				{
					var content = File.ReadAllBytes(procMapPath);

					pxeWriter.AddEntry("proceduremap.mpf", content);
					srcZipWriter.AddEntry("proceduremap.mpf", content);
				}

				// mc and envelope files (mc and envelope do go in source zip)
				foreach (var fullPath in GetCompiledMapFullPath().Keys)
				{
					// Entries use only the base name, so "Sub\Volt.mc" becomes "Volt.mc", and
					// files with the same base name in different folders produce the same entry
					// name.
					var entryName = Path.GetFileNameWithoutExtension(fullPath) + ".mc";

					var content = ProcExt.ReadFileMc(fullPath);

					if (!excludes.Contains(fullPath))
					{
						pxeWriter.AddEntry(entryName, content);
					}
					srcZipWriter.AddEntry(entryName, content);
				}

				foreach (MSBuild.ProjectItem item in this.BuildProject.Items)
				{
					if (item.ItemType != "Content")
					{
						continue;
					}

					var fileName = item.EvaluatedInclude;

					// have to skip config.dat and proceduremap.mpf since they were include earlier
					if (FileHelper.IsConfigDat(fileName) || FileHelper.IsProcedureMap(fileName))
					{
						continue;
					}

					METCALProjectPackage.Instance.SetStatusBarText("Copying content file " + Path.GetFileName(fileName) + "...");
					var fileNameFP = this.GetFullPath(fileName);
				
					if (!File.Exists(fileNameFP))
					{
						output.Error("File does not exist " + fileNameFP);
						return ECompilingErr.BuildPxeErr;
					}

					output.WriteLine("Copying " + fileName);

					// This is a destination path in the output folder, not an archive entry name.
					// The content file is copied there, overwriting any existing copy, for every
					// publish type except pxe.
					var entryName2 = Path.Combine(PathOutput, Path.GetFileName(fileName));

					if(!excludes.Contains(fileNameFP))
					{
						pxeWriter.AddEntry(fileNameFP);
					}

					if (publishType != PublishType.pxe)
					{
						File.Copy(fileNameFP, entryName2, true);
					}

					// copy source files to out and add to zip
					srcZipWriter.AddEntry(fileNameFP);
				}

				pxeWriter.Save();
				srcZipWriter.Save();
			}

			return err;
		}

		/// <summary>
		/// For example, a PublishFileName of "Meter" with publish type pxe gives "Meter.pxe", while
		/// "Meter.PXE" is returned unchanged because the extension comparison ignores case.
		/// </summary>
		internal string PublishFileName
		{
			get
			{
				// When the PublishFileName is not set, the project caption is used as the base name.
				string baseName = GetProjectProperty("PublishFileName");
				if (string.IsNullOrEmpty(baseName))
					baseName = this.Caption;

				string desiredExtention = "." + PublishType.ToString();

				return string.Compare(Path.GetExtension(baseName), desiredExtention, true) == 0  // if we passed in a path with the extention...
				       ? baseName                                       //    return the path...
				       : baseName + desiredExtention;                   //    else, append the extention to the file name.
			}
		}

		/// <summary>
		/// The stored text is parsed case-sensitively. When it is missing or cannot be parsed,
		/// TryParse assigns the enum's zero value to type.
		/// </summary>
		internal PublishType PublishType
		{
			get
			{
				PublishType type = PublishType.pxe;

				Enum.TryParse(this.GetProjectProperty("PublishFileType", false), false, out type);

				return type;
			}
			// Stores the enum member name, which the getter parses back.
			set => this.SetProjectProperty("PublishFileType", value.ToString());
		}

		private bool CheckDependencies(IVsOutputWindowPane output)
		{
			var checker = new BuildDependencyChecker(this, output);
			return checker.Check();
		}
		
        /// <summary>
        /// This node never reports that it is in a mode where commands are suppressed.
        /// </summary>
        protected internal override bool IsCurrentStateASuppressCommandsMode() {
			return false;
		}

        protected override ConfigProvider CreateConfigProvider()
        {
			return new MetcalConfigProvider(this);
        }

        /// <summary>
        /// Intentionally empty: folders are created by ProcessFolders2 when ProcessFiles runs, not
        /// by the base folder processing.
        /// </summary>
        protected internal override void ProcessFolders() {
        }

        /// <summary>
        /// Creates one McFolderNode for each Folder item, keyed by its XML Label. Repeated labels
        /// are skipped, ignoring case. Every folder node is added directly under the project node,
        /// and the folder's unevaluated include is used as its path.
        /// </summary>
        private IEnumerable<McFolderNode> ProcessFolders2()
	    {
		    var folderNodes = new List<McFolderNode>();
		    var nameSet     = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		    foreach (var folder in this.BuildProject.GetItems("Folder"))
		    {
			    var relativePath = folder.Xml.Label;
			    if (nameSet.Contains(relativePath))
			    {
				    continue;
			    }

			    nameSet.Add(relativePath);

			    var path = folder.UnevaluatedInclude;

			    var element = new ProjectElement(this, folder, true);
			    var   folderNode  = new McFolderNode(this, element, relativePath, path);
			    this.AddChild(folderNode);
			    folderNodes.Add(folderNode);
		    }

		    return folderNodes;
	    }

	    /// <summary>
	    /// Folders are created first so that AddFileNode can place files into them. Each file-type
	    /// item is handled once; duplicates are detected by upper-invariant include. Items with
	    /// DependentUpon metadata are placed in childList and childsByName instead of being added
	    /// through AddFileNode.
	    /// </summary>
	    protected internal override void ProcessFiles()
	    {
		    var folders = ProcessFolders2();

		    var childList = new List<string>();
		    var childsByName = new Dictionary<string, MSBuild.ProjectItem>();
		    var filesByName  = new Dictionary<string, MSBuild.ProjectItem>();
		    var sorted       = BuildProject.Items.ToList();
		    for (int i = 0, n = sorted.Count; i < n; ++i)
		    {
			    var item = sorted[i];
			    if (this.FilterItemTypeToBeAddedToHierarchy(item.ItemType))
				    continue;
			    if (!this.IsItemTypeFileType(item.ItemType))
				    continue;
			    if (filesByName.ContainsKey(item.EvaluatedInclude.ToUpperInvariant()))
				    continue;
			    filesByName.Add(item.EvaluatedInclude.ToUpperInvariant(), item);
			    var dependentOn = item.GetMetadataValue("DependentUpon");
			    if (this.CanFileNodesHaveChilds && !string.IsNullOrEmpty(dependentOn))
			    {
				    childList.Add(item.EvaluatedInclude);
				    childsByName.Add(item.EvaluatedInclude, item);
			    }
			    else
			    {
				    this.AddFileNode(folders, item);
			    }
		    }
	    }

	    /// <summary>
	    /// SetFileType must run before the switch because the switch reads the static FileType that
	    /// it sets. The node goes under the first folder whose Matches accepts it, or under the
	    /// project node if none does.
	    /// </summary>
	    private HierarchyNode AddFileNode(IEnumerable<McFolderNode> folders, MSBuild.ProjectItem item) {
		    var element = new ProjectElement(this, item, false);
			METCALProjectPackage.SetFileType(item.EvaluatedInclude);
			var node = METCALProjectPackage.FileType switch
			                    {
				                    FileNodeType.Procedure => (FileNode) new McFileNode(this, element),
				                    FileNodeType.Misc      => (FileNode) new McMiscFileNode(this, element),
				                    _                      => (FileNode) new McMiscFileNode(this, element),
			                    };

            HierarchyNode curParent = this;
            foreach (var existingParent in folders) {
	            if (existingParent.Matches(node)) {
		            curParent = existingParent;
		            break;
	            }
            }

			curParent.AddChild(node);
            return node;
        }

        /// <summary>
        /// Uses the directory part of the include to find or create the folder nodes; an item with
        /// no directory part goes directly under the project.
        /// </summary>
        private HierarchyNode GetItemParentNode(MSBuild.ProjectItem item) {
            HierarchyNode curParent = this;
            var folder = item.EvaluatedInclude;
            folder = Path.GetDirectoryName(folder);
            if (folder.Length > 0)
                curParent = this.CreateFolderNodes(folder);
            return curParent;
        }

		/// <summary>
		/// Rejects empty or null arrays, then moves up from the target node to the nearest node
		/// that can hold files. The wizard operation is delegated to RunWizard, and linking throws
		/// NotImplementedException. Open and clone operations go through tracker approval, checkout
		/// of the project file, copy or template expansion, and node creation, and can optionally
		/// open the new files.
		/// </summary>
		public override int AddItemWithSpecific(uint itemIdLoc, VSADDITEMOPERATION op, string itemName, uint filesToOpen, string[] files, IntPtr dlgOwner, uint editorFlags, ref Guid editorType, string physicalView, ref Guid logicalView, VSADDRESULT[] result)
		{
			if ((files == null) || (result == null) || (files.Length == 0) || (result.Length == 0)) {
				return VSConstants.E_INVALIDARG;
			}

			var folder = this.NodeFromItemId(itemIdLoc);
			if (folder == null) {
				return VSConstants.E_INVALIDARG;
			}

			// Moves up past nodes that cannot hold children, for example a file node when file
			// nodes may not have child nodes.
			while (!( (folder is ProjectNode) || (folder is FolderNode) || (this.CanFileNodesHaveChilds && (folder is FileNode)) ))
			{
				folder = folder.Parent;
			}

			if (op == VSADDITEMOPERATION.VSADDITEMOP_RUNWIZARD) {
				result[0] = RunWizard(folder, itemName, files[0], dlgOwner);
				return VSConstants.S_OK;
			}
			else if (op == VSADDITEMOPERATION.VSADDITEMOP_LINKTOFILE) {
				throw new NotImplementedException("VSADDITEMOP_LINKTOFILE");
			}

			#region ADDITEM operation can be AddNewItem, AddExistingItem
			// -----------------------------------------------------
			// both AddNewItem and AddExistingItem, enter here
			// -----------------------------------------------------
			string[] actualFiles    = new string[files.Length];
			var      queryAddResult = GetQueryAddFileFlags(files);

			string baseDir = GetBaseDirectoryForAddingFiles(folder);
			if (string.IsNullOrEmpty(baseDir)) {
				return VSConstants.E_FAIL;
			}

			List<string> filesToBeAdded = new List<string>();
			for (int i = 0; i < files.Length; i++) {
				string fileToBeAdded = string.Empty;

				string file = files[i];
				// Open keeps the source path, so the file is added where it is. Clone places a
				// file named after itemName in the target folder's base directory. Any other
				// operation leaves an empty path.
				if (op == VSADDITEMOPERATION.VSADDITEMOP_OPENFILE) {
					fileToBeAdded = file;
				}
				else if (op == VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE) {
					var newFileName = Path.GetFileName(itemName);
					fileToBeAdded = Path.Combine(baseDir, newFileName);
				}

				filesToBeAdded.Add(fileToBeAdded);
			}

			// The tracker is asked about all files at once, before anything is changed.
			if (!this.Tracker.CanAddItems(filesToBeAdded.ToArray(), queryAddResult))
			{
				return VSConstants.E_FAIL;
			}

			// Check out the project file if necessary.
			if (!this.ProjectMgr.QueryEditProjectFile(false))
			{
				// If the project file cannot be checked out, the COM error for a cancelled save
				// prompt is thrown.
				throw Marshal.GetExceptionForHR(VSConstants.OLE_E_PROMPTSAVECANCELLED);
			}

			// Add the files
			int actualFilesAddedIdx = 0;
			for (int i = 0; i < files.Length; i++)
			{
				bool overWrite = false;

				var fileToBeAdded = filesToBeAdded[i];

				METCALProjectPackage.SetFileType(fileToBeAdded);

				// save the original file path to be used in case we need to copy it to the project.
				string originalFile = files[i];

				// Only result[0] is used, so after the loop it reflects the outcome for the last
				// file.
				result[0] = VSADDRESULT.ADDRESULT_Failure;

				// Check if the file to be added is same as the existing and return with Cancel.
				HierarchyNode child = this.FindChild(fileToBeAdded);
				// A file already in the project at the same path is cancelled and skipped. For a
				// different source, the user is asked whether to overwrite: cancel returns at
				// once, any other failure HRESULT is returned, and S_OK marks the item for
				// overwrite.
				if (child != null)
				{
					if (NativeMethods.IsSamePath(originalFile, fileToBeAdded))
					{
						result[0] = VSADDRESULT.ADDRESULT_Cancel;
						continue;
					}
					else
					{
						int canOverWrite = CanOverwriteExistingItem(originalFile, fileToBeAdded);
						if (canOverWrite == OleCmdErrCanceled)
						{
							result[0] = VSADDRESULT.ADDRESULT_Cancel;
							return canOverWrite;
						}
						else if (canOverWrite == VSConstants.S_OK)
						{
							overWrite = true;
						}
						else
						{
							return canOverWrite;
						}
					}
				}

				// Actually copy the file and create the new node
				if (op == VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE && NativeMethods.IsSamePath(originalFile, fileToBeAdded) == false)
				{
					// If file already exists and no overwrite then ask for new name
					if (!overWrite && File.Exists(fileToBeAdded))
					{
						// Prompt to overwrite
						string alreadyExistsMessage = string.Format(CultureInfo.CurrentCulture, SR.GetString(SR.FileAlreadyExists, CultureInfo.CurrentUICulture), fileToBeAdded);
						string title = string.Empty;
						OLEMSGICON icon = OLEMSGICON.OLEMSGICON_QUERY;
						OLEMSGBUTTON buttons = OLEMSGBUTTON.OLEMSGBUTTON_YESNO;
						OLEMSGDEFBUTTON defaultButton = OLEMSGDEFBUTTON.OLEMSGDEFBUTTON_FIRST;

						if (VsShellUtilities.ShowMessageBox(this.Site, title, alreadyExistsMessage, icon, buttons, defaultButton) == NativeMethods.IDNO)
						{
							result[0] = VSADDRESULT.ADDRESULT_Cancel;
							return OleCmdErrCanceled;
						}
					}

					// File-change notifications for the target are switched off while it is
					// written and switched back on in the finally block, even if the copy throws.
					var fileChangeService = this.Site.GetService(typeof(SVsFileChangeEx)) as IVsFileChangeEx;
					if (fileChangeService == null)
					{
						throw new InvalidOperationException();
					}

					try
					{
						ErrorHandler.ThrowOnFailure(fileChangeService.IgnoreFile(0, fileToBeAdded, 1));

						if (op == VSADDITEMOPERATION.VSADDITEMOP_CLONEFILE)
						{
							// CloneFile implies cloning a template, so let's do it
							this.AddFileFromTemplate(originalFile, fileToBeAdded);
						}
						else
						{
							PackageUtilities.CopyUrlToLocal(new Uri(originalFile), fileToBeAdded);
						}
					}
					finally
					{
						ErrorHandler.ThrowOnFailure(fileChangeService.IgnoreFile(0, fileToBeAdded, 0));
					}
				}

				// This needs to be checked for add as well as for overwrite.
				if (overWrite)
				{
					this.OverwriteExistingItem(child);
				}
				else
				{
					this.AddNewFileNodeToHierarchy(folder, fileToBeAdded);
				}

				result[0] = VSADDRESULT.ADDRESULT_Success;
				// Successfully added paths are packed at the front of actualFiles, so entries for
				// skipped files stay null at the end.
				actualFiles[actualFilesAddedIdx++] = fileToBeAdded;
			}

			if (actualFilesAddedIdx > 0)
			{
				folder.OnItemsAppended(folder);
			}

			// Open the added files when the caller asked for it, so that the correct opened icon is shown in the Solution Explorer.
			// This is skipped when the number of added files exceeds the number of files that are to be opened.
			if (((editorFlags & (uint)__VSSPECIFICEDITORFLAGS.VSSPECIFICEDITOR_DoOpen) != 0) && actualFiles.Length <= filesToOpen)
			{
				// actualFiles has one slot per requested file. For example, with two requested
				// files and filesToOpen set to 1, nothing is opened.
				for (int i = 0; i < filesToOpen; i++)
				{
					if (!string.IsNullOrEmpty(actualFiles[i]))
					{
						string actualFile = actualFiles[i];
						var newFile = this.FindChild(actualFile);

						if (newFile != null)
						{
							IVsWindowFrame windowFrame;
							// An empty editor type opens the item in its default editor; otherwise
							// the caller's specific editor and views are used.
							if (editorType == Guid.Empty)
							{
								var view = Guid.Empty;
								ErrorHandler.ThrowOnFailure(this.OpenItem(newFile.ID, ref view, IntPtr.Zero, out windowFrame));
							}
							else
							{
								ErrorHandler.ThrowOnFailure(this.OpenItemWithSpecific(newFile.ID, editorFlags, ref editorType, physicalView, ref logicalView, IntPtr.Zero, out windowFrame));
							}

							if (windowFrame != null)
								ErrorHandler.ThrowOnFailure(windowFrame.Show());
						}
					}
				}
			}

			return VSConstants.S_OK;
			#endregion
		}

	    /// <summary>
	    /// Relative to the project's base URI; see MakeRelativePath for how the result is formed.
	    /// </summary>
	    internal string GetRelativePath(string path)
	    {
		    return McProjectNode.MakeRelativePath(this.BaseURI.AbsoluteUrl, path);
	    }

		internal string GetFullPath(string path)
		{
			// Normalized absolute path. For example, "Proc\..\A.mc" resolves to "<project
			// folder>\A.mc", and an already rooted path is only normalized.
			return Path.GetFullPath(Path.Combine(PathProject, path));
		}

	    /// <summary>
	    /// Rooted paths are stored relative to the project. Files with a valid procedure extension
	    /// become Compile items and all others become Content items, which are the two item types
	    /// the build reads.
	    /// </summary>
	    protected override ProjectElement AddFileToMsBuild(string file)
	    {
			string itemPath = file;
		    if (Path.IsPathRooted(itemPath))
		    {
				itemPath = this.GetRelativePath(itemPath);
		    }

			ProjectElement item;

		    if (Proc.IsValidExtension(file))
		    {
		      item = this.CreateMsBuildFileItem(itemPath, "Compile");
		    }
		    else
		    {
		      item = this.CreateMsBuildFileItem(itemPath, "Content");
		    }

		    return item;
	    }

	    #region Path

	    /// <summary>
	    /// Given two absolute paths, make the second path relative to the first one.
	    /// </summary>
	    /// <param name="fromPath">The path to start from.  This path can either be a file or a
	    /// directory path.  This path must be an absolute URL.</param>
	    /// <param name="toPath">The path to reach.  This path can either be a file or
	    /// a directory path.  This path must be a fully qualified URL.</param>
	    /// <returns>The relative path, using the directory separator of the platform.</returns>
	    [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = @"It's a path not a blog.")]
	    public static string MakeRelativePath(string fromPath, string toPath)
	    {
		    var fromUri = new Uri(fromPath);
		    var toUri = new Uri(toPath);

		    // If fromPath does not end in a slash, its last segment is treated as a file. For
		    // example, from ".../P/" to ".../P/Sub/A.mc" the result is "Sub/A.mc". Unescaping
		    // turns "%20" back into spaces, and the separators are then converted, giving
		    // "Sub\A.mc" on Windows.
		    var relativeUri = fromUri.MakeRelativeUri(toUri);

		    var relativePath = Uri.UnescapeDataString(relativeUri.ToString());

		    return relativePath.Replace('/', Path.DirectorySeparatorChar);
	    }
		#endregion

		#region overridden methods

		/// <summary>
		/// Returns the configuration independent property page CLSID list. Overriden from ProjectNode.
		/// </summary>
		protected override Guid[] GetConfigurationIndependentPropertyPages()
		{
			// The same five pages, in the same order, are returned by both page methods.
			return new Guid[] { typeof(PackagePropertyPage).GUID
							  , typeof(InstrumentsPropertyPage).GUID
							  , typeof(ReferencesPropertyPage).GUID
							  , typeof(TestedWithPropertyPage).GUID
							  , typeof(ValidationPropertyPage).GUID
							  };
		}

		/// <summary>
		/// Returns the priority list of application designer pages. Overriden from ProjectNode.
		/// </summary>
		protected override Guid[] GetPriorityProjectDesignerPages()
		{	// Sets the list of pages to be shown in the designer.
			// Pages are represented by their Guid
			return new Guid[] { typeof(PackagePropertyPage).GUID
							  , typeof(InstrumentsPropertyPage).GUID
							  , typeof(ReferencesPropertyPage).GUID
							  , typeof(TestedWithPropertyPage).GUID
							  , typeof(ValidationPropertyPage).GUID
							  };
		}

		#endregion

		#region private implementation

		/// <summary>
		/// Lazily yields only the direct children, following the NextSibling links.
		/// </summary>
		private IEnumerable<HierarchyNode> Children
		{
			get
			{
				var node = this.FirstChild;
				while (node != null)
				{
					yield return node;

					node = node.NextSibling;
				}
			}
		}

		private ISet<String> Excludes
		{
			get
			{
				// Full paths are compared ignoring case, which matches how BuildPxe checks them.
				var excludes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				// All descendants are walked, so excluded items nested inside folders are collected
				// as well.
				foreach (var node in Descendants(this))
				{
					if (node.IsExcluded())
					{
						var item = node.GetAutomationObject() as EnvDTE.ProjectItem;
						if (item != null)
						{
							excludes.Add(item.GetFullPath());
						}
					}
				}

				return excludes;
			}
		}

		/// <summary>
		/// Pre-order, depth-first walk: each node is yielded before its own descendants.
		/// </summary>
		private static IEnumerable<HierarchyNode> Descendants(HierarchyNode parent)
		{
			for (var node = parent.FirstChild; node != null; node = node.NextSibling)
			{
				yield return node;
				foreach (var descendant in Descendants(node))
				{
					yield return descendant;
				}
			}
		}

		/// <summary>
		/// Depends on METCALProjectPackage.FileType having been set by SetFileType for this file
		/// beforehand, as AddItemWithSpecific does before it adds nodes.
		/// </summary>
		public override FileNode CreateFileNode(ProjectElement item) =>
			METCALProjectPackage.FileType switch
			{
				FileNodeType.Procedure => new McFileNode(this, item),
				FileNodeType.Misc      => new McMiscFileNode(this, item),
				_                      => new McMiscFileNode(this, item)
			};

		internal EnvDTE.Project DteProject
		{
			get
			{
				return this.GetAutomationObject() as EnvDTE.Project;
			}
		}


		/// <summary>
		/// Walks only the top-level ProjectItems of the automation project and yields those whose
		/// object is an McFileNode.
		/// </summary>
		internal IEnumerable<McFileNode> FileNodes
		{
			get
			{
				foreach (EnvDTE.ProjectItem item in this.DteProject.ProjectItems)
				{
					if (item.Object is McFileNode)
					{
						yield return (McFileNode)item.Object;
					}
				}
			}
		}

		private McFileNode GetFileNode(string path)
		{
			var node = this.FindChild(path);
			// Requires the exact McFileNode type, so subclasses and missing nodes throw
			// ApplicationException.
			if ((null == node) || (node.GetType() != typeof(McFileNode)))
			{
				throw new ApplicationException("Unable to get McFileNode for " + path);
			}

			return node as McFileNode;
		}

		internal Dictionary<string, Proc> GetCompiledMapFullPath()
		{
			// Builds a new map on each call, keyed by full path and ignoring case. Two relative
			// keys that resolve to the same full path make Add throw.
			var compiledMapFullPath = new Dictionary<string, Proc>(StringComparer.OrdinalIgnoreCase);
			foreach (string relativePath in this.CompiledMap.Keys)
			{
				var path = this.GetFullPath(relativePath);
				compiledMapFullPath.Add(path, CompiledMap[relativePath]);
			}

			return compiledMapFullPath;
		}

		internal IWpfTextView GetTextView(string path)
		{
			IVsUIHierarchy pHierarchy;
			uint           itemID;
			IVsWindowFrame windowFrame;
			// Returns null when the document is not open. It also returns null when the package
			// has no editor adapters factory.
			var            isOpen = VsShellUtilities.IsDocumentOpen(this.Site, path, Guid.Empty, out pHierarchy, out itemID, out windowFrame);

			if (!isOpen)
			{
				return null;
			}

			var lines     = VsShellUtilities.GetTextView(windowFrame);
			var factory   = METCALProjectPackage.Instance.EditorAdaptersFactoryService;

			return factory?.GetWpfTextView(lines);
		}

		internal IList<McFileNode> SelectedFiles
		{
			get
			{
				// Builds a new list on each call and keeps only McFileNode selections.
				var selected = base.GetSelectedNodes();
				var files    = new List<McFileNode>();
				foreach (var node in selected)
				{
					if (node is McFileNode)
						(files as IList<McFileNode>).Add(node as McFileNode);
				}

				return files;
			}

		}

		internal McFileNode SelectedFile
		{
			get
			{
				var files = SelectedFiles;
				// Returns a file only when exactly one file node is selected; none or several give
				// null.
				return (files.Count == 1) ? files[0] : null;
			}
		}

		internal string Name
		{
			get { return DteProject.Name; }
		}

		internal bool Build()
		{
			// Builds this project in the solution's active configuration and waits for it to
			// finish. Success means LastBuildInfo is zero, and any exception is reported as false.
			var solutionBuild = METCALProjectPackage.Instance.DTE.Solution.SolutionBuild;
			
			try
			{
				solutionBuild.BuildProject(solutionBuild.ActiveConfiguration.Name, GetMkDocument(), true /* wait */);

				return solutionBuild.LastBuildInfo == 0;
			}
			catch
			{ // the build went wrong some how.
				return false;
			}
		}

		internal string ConfigDat
		{
			get
			{
				// Config.dat is always stored in the root of the folder
				foreach (MSBuild.ProjectItem p in BuildProject.Items)
				{
					var fileName = p.EvaluatedInclude;
					if (FileHelper.IsConfigDat(fileName))
					{
						return GetFullPath(fileName);
					}
				}

				return null;
			}
		}
		#endregion

		protected override void Dispose(bool disposing)
		{
			// The build state is cleared first. Then the direct children and the nodes reached
			// through the automation project items are disposed, and finally the base node.
			this.CompiledMap.Clear();
			this.FilesLastModified.Clear();

			// Unhook from package events
			Package = null;

			// Walk all child nodes and call Dispose
			foreach (var child in this.Children)
			{
				child?.Dispose();
			}

			foreach (var item in this.DteProject.ProjectItems)
			{
				var node = item as HierarchyNode;
				node?.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
