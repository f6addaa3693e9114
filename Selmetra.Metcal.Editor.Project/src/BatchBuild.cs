using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using Zaltevik;
using Microsoft.VisualStudio.Project.Automation;
using Microsoft.VisualStudio.Shell.Interop;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System;
using System.Threading;
using Selmetra.Metcal.Editor.PackageUtilities;

namespace Selmetra.Metcal.Editor.Project
{
  /// <summary>
  /// Builds and publishes every project found in a folder tree or a solution, one at a time, each
  /// in its own temporary solution, and appends the outcome to buildlog.txt in the output folder.
  /// </summary>
  public static class BatchBuild
  {

    /// <summary>
    /// Flag to check if build is cancelled.
    /// </summary>
    public static bool isBuildCancelled;

    /// <summary>
    /// This function is used to call automated building functionality.
    /// </summary>
    /// <param name="inputDirPath"> This the input directory path. It is used
    /// to take inputs from specific directory. </param>
    /// <param name="publishType"> It holds the publish type i.e. pxe or
    /// standalone. </param>
    /// <param name="buildOutputDir"> This is the destination directory. It is
    /// used to build final output. </param>
    /// <param name="isFromSolution"> Nullable bollean parameter. If a value is
    /// provided, it is used to take input from soltions. </param>
    /// <param name="cancelWin"> CancelWindow type parameter. If a value is
    /// provided, it is used to take the active window. </param>
    /// <returns> Automated build activity status. </returns>
    public static bool Build( string inputDirPath, PublishType publishType,
      string buildOutputDir, bool? isFromSolution = null, CancelWindow cancelWin = null )
    {
      // Returns true when any project failed or the build could not be set up; a dialog cancelled
      // by the user returns true as well, since the early returns give true.
      string solutionFile = "";
      string inputDir = inputDirPath;
      int numSkipped = 0; //track number of builds that were skipped. I.E. duplicate names
      // Create an instance of FolderBrowserDialog.
      using (var fbd = new FolderBrowserDialog())
      {

        ManualResetEvent manulResetEvent;
        Thread thread;
        bool cancelBuild;
        using (manulResetEvent = new ManualResetEvent(false))
        {
          CancelWindow cancelWindow;
          if(cancelWin != null)
          {
            cancelWindow = cancelWin;
          }
          else
          {
            cancelWindow = null;
          }
          // The open solution is closed and projects are purged first, so that each project later
          // loads into an empty temporary solution.
          METCALProjectPackage.Instance.ClearMetcalOutput();
          METCALProjectPackage.Instance.Solution.Close( true );
          METCALProjectPackage.Instance.PurgeProjects();
          if (McRegistry.IsMassConversion)
          {
            McRegistry.Cleanup();
          }
          if (isFromSolution == true)
          {
            try
            {
              //SelectSolution
              OpenFileDialog getSolutionFileDialog = new OpenFileDialog
              {
                CheckFileExists = true,
                CheckPathExists = true,
                DefaultExt = "mcsln",
                Filter = "Solution Files (*.mcsln)|*.mcsln",
                FilterIndex = 0,
                Multiselect = false,
                Title = "Select solution File",
                ValidateNames = true
              };

              using (getSolutionFileDialog)
              {
                // Cancel here returns before any log or cancel window exists, so nothing needs
                // cleaning up.
                if (getSolutionFileDialog.ShowDialog() != DialogResult.OK) 
                  return true; // cancel is not an error
                solutionFile = getSolutionFileDialog.FileName;
              }
            }
            catch
            {
              throw;
            }
          }
          else
          {
            // If no inputDir exists create a dialog to select the path
            if (inputDir == null)
            {
              // Set some properties and settings for dialog
              fbd.ShowNewFolderButton = false;
              fbd.Description = "Select Top Level Project Directory";

              // Check if user canceled
              if (fbd.ShowDialog() != DialogResult.OK) return true; // cancel is not an error

              inputDir = fbd.SelectedPath;
            }
          }
          // When the caller gives an output folder, it is used as it is, with no special-folder,
          // empty or exists check.
          string outputDir = string.Empty;
          // If no output directory is given create a dialog to select the path
          if (buildOutputDir == null)
          {
            // Default directory is where PXEs are located
            var defaultDir = MetcalConfigurationManager.Instance.PxeDirectory;
            // Set some properties and settings for dialog
            fbd.ShowNewFolderButton = true;
            fbd.Description = "Select Build Destination Directory";
            fbd.SelectedPath = defaultDir;

            // Check if user canceled
            if (fbd.ShowDialog() != DialogResult.OK) return true; // cancel is not an error

            // Get outputDir from dialog
            outputDir = fbd.SelectedPath;

            // A chosen folder with contents is emptied after the user agrees; a special folder
            // such as the desktop is refused outright.
            if (!CommonUtils.IsSpecialFolder(outputDir))
            { 
              if (CommonUtils.CheckDirectorySpecialOrEmptyDelete(outputDir))
              {
                return true;
              }
            }
            else
            {
              MessageBox.Show(String.Format("'{0}' is a special directory. Please choose another directory.", outputDir), "MET/CAL Editor", MessageBoxButtons.OK);
              return true;
            }
          }
          else
            outputDir = buildOutputDir;

          // The log is opened in append mode, so several runs into one folder stack up, each
          // ending with the delimiter line.
          using (var sr = new System.IO.StreamWriter(Path.Combine(outputDir, "buildlog.txt"), true))
          {
            // Start start time
            var startTime = DateTime.Now;
            sr.WriteLine("Build started: " + startTime.ToString());

            // Get list of .mcproj files
            List<string> mcprojFiles = new List<string>();

            
            cancelBuild = false;
            // With no window from the caller, a cancel window is built and shown on its own STA
            // thread, because a WPF dialog needs STA and ShowDialog would block this loop.
            if(cancelWin == null)
            {
              manulResetEvent.Reset();
              thread = new Thread(() => {
                ProgressWinInfo winInfo1 = new ProgressWinInfo();
                winInfo1.Progress1_ContinuousProgress = true;
                winInfo1.Progress1_Text = "Build in progress...";
                cancelWindow = new CancelWindow(winInfo1);
                // Set is signalled once cancelWindow is assigned, so the WaitOne below makes sure
                // the loop never reads a null window; ShowDialog then blocks that thread until the
                // window closes.
                manulResetEvent.Set();
                cancelWindow.CancelClosesWindowImmediately = true;
                cancelWindow.WarningMessage = "Do you want to cancel the automated build process?";
                cancelWindow.Topmost = true;
                bool? isYesNo = cancelWindow.ShowDialog();
                // Closing the dialog any way sets cancelBuild; a null result counts as cancelled.
                isBuildCancelled = isYesNo.HasValue ? (bool)isYesNo : true;

                cancelBuild = true;
                return;
              });
              thread.SetApartmentState(ApartmentState.STA);
              thread.IsBackground = true;
              thread.Start();
              manulResetEvent.WaitOne();
            }
            else
            {
              cancelWin.WarningMessage = "Do you want to cancel the automated build process?";
            }

            int progress1_Value = 1;
            // This counts failures, not progress: each failed project adds one, and the method
            // result is based on it.
            int innerProgress_Value = 0;
            int count = 0;

            //chose input approach based on parameters received, 
            // if buildsolution is true then enter if block
            if (isFromSolution == true)
            {

              METCALProjectPackage.Instance.Solution.Open(solutionFile);
              foreach (Object prj in METCALProjectPackage.Instance.Solution.Projects)
              {
                try
                {
                  // If an entry is not an OAProject, p is null and p.FullName throws; such an
                  // entry is logged as a solution error and counted as one failure.
                  OAProject p = prj as OAProject;
                  mcprojFiles.Add(p.FullName);
                }
                catch (Exception)
                {
                  sr.WriteLine("");
                  sr.WriteLine("ERROR: Error processing solution {0}, one or more projects may be missing or deleted", Path.GetFileName(solutionFile));
                  sr.WriteLine("");
                  innerProgress_Value += 1;
                }
              }
            }
            else
            {
              // else build every project according to input directory
              mcprojFiles = GetMcprojFiles( inputDir );
              if (mcprojFiles == null)
              {
                sr.WriteLine("ERROR: Input directory {0} does not exist", inputDir);
                innerProgress_Value += 1;
                mcprojFiles = new List<string>();
              }
            }
            //==========================================================================
            // Building Loop
            //==========================================================================

            // The build process is:
            //   * open the build window in view toolbar
            //   * show the output window ---> windows ---> make tabbed document
            //   * for each project in the list
            //     - open solution
            //     - open files
            //     - build project
            //     - export project to PXE file

            if (!McRegistry.IsMassConversion)
            {
              METCALProjectPackage.Instance.DTE.ExecuteCommand("View.Output");
              METCALProjectPackage.Instance.DTE.ExecuteCommand("View.SolutionExplorer");
            }
            sr.WriteLine("Found {0} .mcproj files to build", mcprojFiles.Count);
            sr.WriteLine("");
            var auxWinInfo = new ProgressWinInfo();
            foreach (var mcprojFile in mcprojFiles)
            {
              // Cancel is checked before each project, so the project already building is finished
              // and only the rest are dropped.
              if (cancelBuild || cancelWindow.IsWindowCancelled)
              {
                sr.WriteLine("User canceled the build.");
                METCALProjectPackage.Instance.Solution.Close(false);
                break;
              }
              auxWinInfo.Progress1_Text = "Building Projects...(" + progress1_Value.ToString() + "/" + mcprojFiles.Count.ToString() + ")";
              auxWinInfo.Progress1_MAXValue = mcprojFiles.Count;
              auxWinInfo.Progress1_Value = progress1_Value;
              CommonUtils.UpdateBuildStatus(cancelWindow, auxWinInfo);
              //Create or update a temporary solution to hold the project
              var tempPath = Path.Combine( Path.GetTempPath(), "Selmetra" );
              if (!Directory.Exists( tempPath ))
                Directory.CreateDirectory( tempPath );
              var fn = Path.Combine( tempPath, "temp.mcsln" );

              //open project in temporary solution
              try
              {
                var fi = new FileInfo( mcprojFile );
                
                  // The version is raised before the project is loaded, so the build uses the new
                  // number; a failure here is only logged and does not stop the build.
                  if( MetcalConfigurationManager.Instance.IncrementProjectVersion )
                  {
                    try
                    {
                    ProjectVersionBuild.VersionBuild(mcprojFile);
                    }
                    catch(Exception ex)
                    {
                      sr.WriteLine("Could not increment the version of the project " + mcprojFile.ToString());
                      sr.WriteLine("     " + ex.Message);
                    }                   
                  }
                
                METCALProjectPackage.Instance.Solution.Create( tempPath, "temp.mcsln" );
                // The path could be either absolute or relative
                METCALProjectPackage.Instance.Solution.AddFromFile( mcprojFile, false );
                METCALProjectPackage.Instance.Solution.SaveAs( fn );
              }
              catch (Exception ex)
              {
                sr.WriteLine("ERROR: " + mcprojFile);
                sr.WriteLine("     " + ex.Message);
                innerProgress_Value += 1;
                // Whatever got added before the failure is removed so it does not carry over into
                // the next project's solution.
                foreach (OAProject project in METCALProjectPackage.Instance.Solution.Projects)
                  METCALProjectPackage.Instance.Solution.Remove( project );
                continue;
              }
              //build and publish temporary solution
              foreach (OAProject project in METCALProjectPackage.Instance.Solution.Projects)
              {
                if (cancelBuild || cancelWindow.IsWindowCancelled)
                {
                  sr.WriteLine("User canceled the build.");
                  METCALProjectPackage.Instance.Solution.Close(false);
                  break;
                }
                try
                {
                  // make sure it is a McProjectNode type
                  if (project.Object.GetType() == typeof( McProjectNode ))
                  {
                    using (McProjectNode csProject = project.Object as McProjectNode)
                    {
                      var outputPath = string.Empty;

                      // Determing where to put the PXE file
                      if (publishType == PublishType.pxe)
                      {
                        // Check to see if file already exists
                        if (File.Exists( Path.Combine( outputDir, Path.ChangeExtension( csProject.PublishFileName, "pxe" ) ) ))
                        {
                          sr.WriteLine("SKIPPED: " + mcprojFile);
                          sr.WriteLine("    Duplicate name - skipped build");
                          numSkipped++;
                          continue;
                        }
                        // Write PXE directly in outputdir
                        outputPath = outputDir;
                      }
                      else
                      {
                        // Create the project folder inside the the outputdir
                        outputPath = Path.Combine( outputDir, csProject.Name );

                        if (Directory.Exists( outputPath ))
                        {
                          sr.WriteLine("SKIPPED: " + mcprojFile);
                          sr.WriteLine("    Duplicate name - skipped build");
                          numSkipped++;
                          continue;
                        }
                      }
                      //Publish do not display any window
                      csProject.PublishType = publishType;
                      // AutoPublish gives true on success; false counts as a failure without a
                      // message, unlike an exception, which logs its text.
                      if (Publisher.AutoPublish( csProject, outputPath ))
                      {
                        count += 1;
                        sr.WriteLine("SUCCEEDED: " + mcprojFile);
                      }
                      else
                      {
                        innerProgress_Value += 1;
                        sr.WriteLine("ERROR: " + mcprojFile);
                      }
                    }
                  }

                }
                catch (Exception ex)
                {
                  sr.WriteLine("ERROR: " + mcprojFile);
                  sr.WriteLine("     " + ex.Message);
                  innerProgress_Value += 1;
                  continue;
                }
                finally
                {
                  // Runs for every project, even after continue or an error, so the solution is
                  // closed and purged before the next one is loaded.
                  METCALProjectPackage.Instance.ClearMetcalOutput();
                  METCALProjectPackage.Instance.SetStatusBarText("Complete.");
                  METCALProjectPackage.Instance.Solution.Close(false);
                  METCALProjectPackage.Instance.PurgeProjects();
                  if(McRegistry.IsMassConversion)
                  {
                    McRegistry.Cleanup();
                  }
                }
              }
              // Goes up even when the project failed or was skipped, so the progress shows
              // position in the list, not successes.
              progress1_Value += 1;
            }
            //==========================================================================
            // End of Building
            //==========================================================================

            // Check elapsed time for batch
            var elapsed = DateTime.Now - startTime;
            sr.WriteLine("");
            sr.WriteLine("Automated build completed in {0} min", elapsed.TotalMinutes.ToString());
            sr.WriteLine("SUCCEEDED: {0}", count.ToString());
            if (innerProgress_Value > 0) sr.WriteLine("ERROR: {0}", innerProgress_Value.ToString());
            if (numSkipped > 0) sr.WriteLine("SKIPPED: {0}", numSkipped.ToString());
            
            sr.WriteLine(CommonUtils.delim);

            //close the cancelwindow if it was opened in the function.
            if (cancelWin == null && cancelWindow != null && !cancelBuild)
            {
              cancelWindow.Dispatcher.Invoke(delegate { 
                cancelWindow.Close(); 
              });
            }
            return innerProgress_Value != 0;
          }
        }

      }//end of using(FolderBrowserDialog)
    }

    /// <summary>
    /// Returns null, not an empty list, when baseDir is missing.
    /// </summary>
    private static List<String> GetMcprojFiles( String baseDir )
    {

      // Make sure the base directory exist
      if (!Directory.Exists( baseDir )) return null;

      // Initiliaze a new array list
      List<String> mcprojList = new List<String>();

      // Call helper method
      GetFileHelper( baseDir, mcprojList );

      return mcprojList;
    }

    /// <summary>
    /// Walks depth first through every subfolder, with no limit; a folder that cannot be read
    /// throws out of the whole search.
    /// </summary>
    private static void GetFileHelper( string baseDir, IList<String> mcprojList )
    {

      // Get all projects in the current directory
      string[] projectsInDir = Directory.GetFiles( baseDir, "*.mcproj" );
      foreach (String project in projectsInDir)
      {
        mcprojList.Add( project );
      }

      // Get all directories in the current directory
      string[] dirs = Directory.GetDirectories( baseDir );
      foreach (String dir in dirs)
      {
        GetFileHelper( dir, mcprojList );
      }
    }
  }
}
