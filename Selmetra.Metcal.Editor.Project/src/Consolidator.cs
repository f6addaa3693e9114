/*
 * Merges files that several METCAL project files under one top folder share into a Common folder,
 * then points the projects at the merged copies. ConsolidateFolder gathers every
 * non-main-procedure item of each .mcproj, keyed by absolute path, and passes the paths to
 * ExtractCommonFiles. That step groups the files first by name and then by name and MD5. It copies
 * identical copies into Common, renames same-name files whose content differs, and returns a map
 * from each old path to its new path. ConsolidateFolder then writes a new relative path into every
 * project that refers to a mapped file and removes empty folders, logging each step through the
 * static output helper it creates and disposes.
 */
using EnvDTE;
using Selmetra.Calibration.Encryption;
using Selmetra.Calibration.Metcal;
using Selmetra.Metcal.Editor.Project.Helpers;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using MessageBox = System.Windows.Forms.MessageBox;
using Thread = System.Threading.Thread;

namespace Selmetra.Metcal.Editor.Project
{
    public static class Consolidator
    {
        #region private data members

        /// <summary>
        /// Log writer shared by every helper below; ConsolidateFolder creates it at the start of a
        /// run, so the private helpers must only be called after that, and Cleanup disposes it from
        /// outside a run.
        /// </summary>
        private static OutputHelper output;

        #endregion

        #region Public method
        /// <summary>
        /// Runs the whole consolidation on inputdirPath, or on a folder the user picks when it is
        /// null; cancelling the picker returns before anything is logged. cancelWin lets a caller
        /// supply its own progress window, and only a window created here can set cancelBuild.
        /// fromMenuOption decides whether a summary message box is shown at the end.
        /// </summary>
        public static void ConsolidateFolder(string inputdirPath, bool fromMenuOption, CancelWindow cancelWin = null)
        {
            // MSBuild namespace; element names in the .mcproj XML only match when qualified with
            // it.
            XNamespace namespc = "http://schemas.microsoft.com/developer/msbuild/2003";
            CancelWindow cancelWindow = null;
            string inputdirpath = inputdirPath;
            bool cancelBuild = false;

            METCALProjectPackage.Instance.ClearMetcalOutput();

            // The open solution and loaded projects are closed before project files are edited on
            // disk, and they are closed again at the end of the run.
            METCALProjectPackage.Instance.Solution.Close(true);
            METCALProjectPackage.Instance.PurgeProjects();
            if (McRegistry.IsMassConversion)
            {
                McRegistry.Cleanup();
            }

            using (ManualResetEvent manulResetEvent = new ManualResetEvent(false))
            {
                if (inputdirpath == null)
                {
                    using (FolderBrowserDialog fsd = new FolderBrowserDialog())
                    {
                        fsd.ShowNewFolderButton = false;
                        fsd.Description = "Select Top Level Project Directory";
                        if (fsd.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }

                        inputdirpath = fsd.SelectedPath;
                    }
                }

                // The log file goes into the top folder itself, and Common is created directly
                // under it, beside the project folders.
                string file = "consolidate_" + CommonUtils.CurrentDateTime() + ".log";
                string logFilePath = Path.Combine(inputdirpath, file);
                string commonFolder = Path.Combine(inputdirpath, "Common");
                string topLvlDir = new DirectoryInfo(inputdirpath).ToString();
                output = new OutputHelper(logFilePath);

                DateTime startTime = DateTime.Now;
                output.WriteLine("Consolidate process started: " + startTime.ToString());
                output.WriteLine("");
                string[] extensions = { ".mcproj" };
                // Collects .mcproj files at any depth, with the extension matched exactly, case
                // included. The query is lazy, so each Count() call and the foreach below walk the
                // tree again.
                IEnumerable<string> allProjects = Directory.EnumerateFiles(topLvlDir, "*.*", SearchOption.AllDirectories)
                                                   .Where(s => extensions.Any(ext => ext == Path.GetExtension(s)));


                output.WriteLine("Number of projects found:" + allProjects.Count().ToString());
                output.WriteLine("");
                if (allProjects.Count() > 0)
                {
                    if (cancelWin != null)
                    {
                        cancelWindow = cancelWin;
                    }
                    else
                    {
                        // With no caller window, a modal progress window runs on its own STA
                        // thread, and WaitOne blocks this thread until that window exists, so the
                        // Close call further down has a window to reach.
                        manulResetEvent.Reset();
                        Thread cancelwinThread = new Thread(() =>
                        {
                            CancelWindow cw = new CancelWindow(new ProgressWinInfo()
                            {
                                Progress1_ContinuousProgress = true,
                                Progress1_Text = "Consolidate in progress..."
                            }, "");
                            cw.CancelClosesWindowImmediately = true;

                            // Assigned before the event is set, so this thread never reads a null
                            // window once WaitOne returns.
                            cancelWindow = cw;
                            manulResetEvent.Set();
                            // ShowDialog blocks the worker thread until the window closes; a
                            // cancel sets cancelBuild, which the project loop checks before each
                            // project.
                            cw.ShowDialog();
                            if (cw.IsWindowCancelled)
                            {
                                cancelBuild = true;
                            }

                        });
                        cancelwinThread.SetApartmentState(ApartmentState.STA);
                        // A background thread, so an open progress window does not keep the
                        // process alive on its own.
                        cancelwinThread.IsBackground = true;
                        cancelwinThread.Start();

                        manulResetEvent.WaitOne();
                    }
                    // Maps each item's absolute path to every project and relative path that refer
                    // to it; a file used by three projects has three entries in its list.
                    Dictionary<string, List<ProjectItemProperties>> outdict = new Dictionary<string, List<ProjectItemProperties>>();
                    foreach (string eachproject in allProjects)
                    {
                        try
                        {
                            if (cancelBuild)
                                break;
                            // Takes each child of every ItemGroup whose MainProcedure element is
                            // not true. An item with no MainProcedure element casts to a null
                            // string, which Convert.ToBoolean turns into false, so that item is
                            // kept.
                            foreach (var element in XDocument.Load(eachproject).Descendants(namespc + "Project")
                                                   .Elements(namespc + "ItemGroup").Elements().Where(eachvalue => !(Convert.ToBoolean((string)(eachvalue.Element(namespc + "MainProcedure"))))).ToList())
                            {
                                try
                                {
                                    // The element's last attribute is taken as the item's path
                                    // relative to the project's folder.
                                    string absPath = Makeabsolute(Path.GetDirectoryName(eachproject), element.LastAttribute.Value);
                                    ProjectItemProperties itemProps = new ProjectItemProperties()
                                    {
                                        ProjectName = eachproject,
                                        RelativePath = element.LastAttribute.Value
                                    };
                                    if (outdict.ContainsKey(absPath))
                                    {
                                        outdict[absPath].Add(itemProps);
                                    }
                                    else
                                    {
                                        outdict.Add(absPath, new List<ProjectItemProperties>() { itemProps });
                                    }
                                }
                                catch (Exception e)
                                {
                                    // A bad item is logged and skipped, and the other items of the
                                    // same project are still read.
                                    output.WriteLine("Exception when reading each item of the project:" + e.Message);
                                    output.WriteLine("Project File:" + element);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // A project that cannot be loaded is logged and skipped; the remaining
                            // projects still run.
                            output.WriteLine("Exception when reading the project:" + ex.Message);
                            output.WriteLine("Project File:" + eachproject);
                        }
                    }
                    if (!cancelBuild && outdict.Keys.Any())
                    {
                        output.WriteLine("Number of files found other than Main Procedures:" + outdict.Keys.ToList().Count().ToString());
                        output.WriteLine("Processing files to find duplicates...");

                        try
                        {
                            // The keys of fileReplacements all come from outdict's keys, so the
                            // lookup below always finds the projects that refer to each moved or
                            // renamed file.
                            Dictionary<string, string> fileReplacements = ExtractCommonFiles(outdict.Keys.ToList(), commonFolder);
                            if (fileReplacements.Any())
                            {
                                output.WriteLine("Updating projects with new common path for its items...");
                                foreach (var replacement in fileReplacements)
                                {
                                    foreach (ProjectItemProperties itemProps in outdict[replacement.Key])
                                    {
                                        // Example: for the project C:\top\P1\p.mcproj and an item
                                        // moved to C:\top\Common\a.txt, newPath is
                                        // ..\Common\a.txt.
                                        string newPath = MakeRelative(replacement.Value, Path.GetFullPath(itemProps.ProjectName));
                                        // This is a plain text replace over the whole project
                                        // file. Every quoted occurrence of the old relative path
                                        // string is replaced.
                                        String txt = File.ReadAllText(itemProps.ProjectName).Replace("\"" + itemProps.RelativePath + "\"", "\"" + newPath + "\"");
                                        File.WriteAllText(itemProps.ProjectName, txt);
                                        output.WriteLine("Updated project:" + System.IO.Path.GetFileName(itemProps.ProjectName).ToString() + " items to new path " + newPath.ToString());
                                    }
                                }

                                // Removes folders left empty once their files were moved into
                                // Common.
                                SearchDirectoryTree(new DirectoryInfo(inputdirpath));
                                output.WriteLine("Deleted empty sub directories");
                            }
                            else
                            {
                                output.WriteLine("No duplicates found");
                            }
                        }
                        catch (Exception ex)
                        {

                            // A failure here stops the rest of this step, and files already moved
                            // or renamed stay where they are.
                            output.WriteLine("Consolidate failed: " + ex.Message);
                        }
                    }
                    else
                    {
                        output.WriteLine("No files found to process other than Main Procedures");
                    }
                    // Only a window created here is closed, and only when not cancelled; it
                    // belongs to the worker thread, so Close runs through its dispatcher.
                    if (cancelWin == null && cancelWindow != null && !cancelBuild)
                    {
                        //otherwise we have a progress form to close.
                        cancelWindow.Dispatcher.Invoke(() =>
                        {
                            cancelWindow.Close();
                        });
                    }
                }
                else
                {
                    output.WriteLine("No projects found in the directory to process,exiting...");
                }
                output.WriteLine("");
                if (cancelBuild)
                    output.WriteLine("Consolidate Cancelled.");
                else
                    output.WriteLine("Consolidate Complete.");

                TimeSpan timeTaken = DateTime.Now - startTime;
                output.WriteLine(string.Format("Running Time: {0} seconds ", timeTaken.TotalSeconds));

                METCALProjectPackage.Instance.ClearMetcalOutput();

                METCALProjectPackage.Instance.Solution.Close(false);
                METCALProjectPackage.Instance.PurgeProjects();
                if (McRegistry.IsMassConversion)
                {
                    McRegistry.Cleanup();
                }
                // The message box points the user to the log file, whether the run completed or
                // was cancelled.
                if (fromMenuOption)
                {
                    if (cancelBuild)
                        MessageBox.Show("Sub Procedure Consolidation cancelled. Please refer to the log file in the output folder:\n" + logFilePath, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    else
                        MessageBox.Show("Sub Procedure Consolidation completed. Please refer to the log file in the output folder:\n" + logFilePath, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                output.Dispose();
            }
        }
        #endregion

        #region Private/Helper methods
        /// <summary>
        /// Deletes root when it holds no entries; otherwise it recurses into each subfolder, so
        /// every folder in the tree is checked.
        /// </summary>
        private static void SearchDirectoryTree(DirectoryInfo root)
        {
            DirectoryInfo[] dirInfo = null;
            if (IsDirectoryEmpty(root.FullName))
            {
                root.Delete();
            }
            else
            {
                dirInfo = root.GetDirectories();
            }

            if (dirInfo == null)
            {
                return;
            }

            foreach (var childdirInfo in dirInfo)
            {
                SearchDirectoryTree(childdirInfo);
            }
        }

        /// <summary>
        /// True when the folder has no files and no subfolders.
        /// </summary>
        public static bool IsDirectoryEmpty(string path)
        {
            return !Directory.EnumerateFileSystemEntries(path).Any();
        }

        /// <summary>
        /// Builds the path of filePath as seen from the folder holding referencePath, with '/'
        /// turned into the platform separator and %XX escapes decoded. Example: C:\top\Common\a.txt
        /// against C:\top\P1\p.mcproj gives ..\Common\a.txt.
        /// </summary>
        public static string MakeRelative(string filePath, string referencePath)
        {
            var fileUri = new Uri(filePath);
            var referenceUri = new Uri(referencePath);
            return Uri.UnescapeDataString(referenceUri.MakeRelativeUri(fileUri).ToString().ToString()).Replace('/', Path.DirectorySeparatorChar);
        }
        /// <summary>
        /// Decodes %XX escapes in the item path, joins it to the project folder and turns '/' into
        /// the platform separator; '..' segments are kept as written. Example: C:\top\P1 with
        /// Sub%20A/a.txt gives C:\top\P1\Sub A\a.txt.
        /// </summary>
        public static string Makeabsolute(string filePath, string filename)
        {
            string requiredPath = Uri.UnescapeDataString(filename.ToString());
            return Uri.UnescapeDataString(Path.Combine(filePath, requiredPath).ToString()).Replace('/', Path.DirectorySeparatorChar).ToString();

        }
        /// <summary>
        /// Disposes the shared log writer when it was created, and any error raised while disposing
        /// is swallowed.
        /// </summary>
        public static void Cleanup()
        {
            try
            {
                if (output != null)
                {
                    output.Dispose();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns a map from each file's old absolute path to its new path, either a copy in
        /// commonFolder or a renamed file. Files whose name is unique in the list are left out and
        /// keep their place.
        /// </summary>
        public static Dictionary<String, String> ExtractCommonFiles(List<String> fileList, String commonFolder)
        {
            // First pass: repeated paths are dropped, then files are grouped by file name alone,
            // and only names shared by two or more paths are kept.
            var processFilePaths = extractDuplicateFilePaths(new HashSet<String>(fileList).ToList(), false);

            List<String> fileListWithCommonFiles = new List<string>();
            List<String> newUniqueFiles = new List<string>();
            foreach (string eachfile in processFilePaths.Keys)
            {
                // The first path of each same-name group becomes a rename candidate; the length
                // test holds for any non-empty path.
                if (processFilePaths[eachfile][0].Length > 0)
                {
                    newUniqueFiles.Add(processFilePaths[eachfile][0]);
                }
                fileListWithCommonFiles.AddRange(processFilePaths[eachfile]);
            }
            // Second pass: the same-name files are grouped again by name and MD5, and each group
            // of identical copies is moved to the common folder.
            Dictionary<string, string> result = moveDuplicateFilesToFolder(extractDuplicateFilePaths(fileListWithCommonFiles, true), commonFolder);
            //rename common files--
            List<String> duplicateNameMd5FileList = new List<string>(result.Keys);
            // Candidates that the move did not map are renamed; the check is a substring match
            // against the mapped paths. Example: if A\x.txt and B\x.txt differ, no MD5 group
            // forms, so A\x.txt is renamed and B\x.txt keeps its name.
            renameUniqueFiles(newUniqueFiles.Where(i => !duplicateNameMd5FileList.Any(e => i.Contains(e))), result);
            return result;
        }

        /// <summary>
        /// Moves each file to a name from CommonUtils.IncrementFileNameIfAlreadyExist and adds the
        /// old and new paths to the shared map, so the projects that use it are rewritten.
        /// </summary>
        private static void renameUniqueFiles(IEnumerable<string> results, Dictionary<string, string> duplicatePathDictionary)
        {
            output.WriteLine("");
            output.WriteLine("Identifying files with same name but different contents");
            output.WriteLine("Number of files with same name but different contents found:" + results.Count().ToString());
            output.WriteLine("");
            foreach (String eachfile in results)
            {
                var file = new FileInfo(eachfile);
                String newFileName = CommonUtils.IncrementFileNameIfAlreadyExist(eachfile);
                try
                {
                    File.Move(eachfile, newFileName);
                    output.WriteLine("Renaming file: " + eachfile + " to " + newFileName);
                    // Added only after a successful move, so a file whose move failed keeps its
                    // name and gets no map entry.
                    duplicatePathDictionary.Add(eachfile, newFileName);
                }
                catch (Exception ex)
                {
                    output.WriteLine("Error accessing file:" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Groups paths by a comparator key, by file name or, with checkMd5, by name and identical
        /// content, and keeps only groups of two or more. Each group is keyed by the file name, and
        /// a name seen again in a later group gets _2, _3 and so on: two content groups of x.txt
        /// give the keys x.txt and x.txt_2.
        /// </summary>
        private static Dictionary<String, List<String>> extractDuplicateFilePaths(List<String> fileList, bool checkMd5)
        {
            IEnumerable<IGrouping<IFileComparator, string>> fileQuery = null;
            if (checkMd5)
            {
                fileQuery =
                        from file in fileList
                        group file by new FileMd5Comparator { FullName = file } into fileGroup
                        where fileGroup.Count() > 1
                        select fileGroup;

            }
            else
            {
                fileQuery =
                        from file in fileList
                        group file by new FileNameComparator { FullName = file } into fileGroup
                        where fileGroup.Count() > 1
                        select fileGroup;
            }


            Dictionary<string, int> duplicatesDic = new Dictionary<string, int>();
            Dictionary<String, List<String>> result = new Dictionary<String, List<String>>();
            foreach (var fileGroup in fileQuery)
            {
                List<string> identicalFiles = new List<string>();
                foreach (string each in fileGroup)
                {
                    identicalFiles.Add(each);
                }
                string keyName = fileGroup.Key.Name;
                if (duplicatesDic.ContainsKey(keyName))
                {
                    int val = duplicatesDic[keyName] + 1;
                    duplicatesDic[keyName] = val;
                    keyName = keyName + "_" + val.ToString();
                }
                else
                {
                    duplicatesDic.Add(keyName, 1);
                }
                if (result.ContainsKey(keyName))
                {
                    result[keyName].AddRange(identicalFiles);
                }
                else
                {
                    result.Add(keyName, identicalFiles);
                }
            }
            return result;
        }

        /// <summary>
        /// Copies one file of each identical group into commonFolder, maps every file of the group
        /// to that copy and deletes the originals at the end. The common folder is created even
        /// when there are no groups.
        /// </summary>
        private static Dictionary<String, String> moveDuplicateFilesToFolder(Dictionary<string, List<string>> duplicateFileList, string commonFolder)
        {
            Directory.CreateDirectory(commonFolder);
            output.WriteLine("");
            output.WriteLine("Number of Duplicate files found:" + duplicateFileList.Count().ToString());
            if (duplicateFileList.Count() > 0)
            {
                output.WriteLine("Copying Duplicate files to " + commonFolder.ToString());
            }
            Dictionary<String, String> result = new Dictionary<string, string>();
            List<String> _excluded=new List<string>();
            foreach (KeyValuePair<string, List<string>> eachfilelist in duplicateFileList)
            {
                // The copy keeps the file name of the group's first file.
                String destFilePath = Path.Combine(commonFolder, Path.GetFileName(eachfilelist.Value[0]));
                try
                {
                    // No file with this name is in the common folder yet, so the first file is
                    // copied and the whole group is mapped to the copy and queued for deletion.
                    if (!File.Exists(destFilePath))
                    {
                        //file not yet in common folder--copy first file to dest path
                        File.Copy(eachfilelist.Value.First(), destFilePath);

                        //add other to list to delete in next for loop
                        foreach (String eachfile in eachfilelist.Value)
                        {
                            try
                            {
                                _excluded.Add(eachfile);
                                result.Add(eachfile, destFilePath);
                            }
                            catch (Exception ex)
                            {
                                output.WriteLine("Error accessing file:" + ex.Message);
                            }
                        }
                    }
                    else
                    {
                        //file is already present--compare the md5 hash of all files
                        foreach (String eachfile in eachfilelist.Value)
                        {
                            // A file with this name is already in the common folder, from an
                            // earlier group or an earlier run, so each file is compared with it by
                            // MD5.
                            if (CommonUtils.checkMD5(eachfile, destFilePath))
                            {
                                //add current file to list to delete in next for loop
                                try
                                {
                                    // The common copy itself is mapped but never queued for
                                    // deletion.
                                    if (CommonUtils.NormalizePath(eachfile) != CommonUtils.NormalizePath(destFilePath))
                                    {
                                        _excluded.Add(eachfile);
                                        result.Add(eachfile, destFilePath);
                                    }
                                    else
                                    {
                                        result.Add(eachfile, destFilePath);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    output.WriteLine("Error accessing file:" + ex.Message);
                                }
                            }
                            else
                            {
                                //rename and copy 
                                destFilePath = CommonUtils.IncrementFileNameIfAlreadyExist(destFilePath);

                                // destFilePath now names a new file for the differing content and
                                // keeps that value for the rest of the group, so the next files
                                // are compared with this copy.
                                if (!File.Exists(destFilePath))
                                {
                                    File.Copy(eachfile, destFilePath);
                                }
                                else
                                {
                                    result.Add(eachfile, destFilePath);
                                }
                                //add other to list to delete in next for loop
                                try
                                {
                                    _excluded.Add(eachfile);
                                    result.Add(eachfile, destFilePath);
                                }
                                catch (Exception ex)
                                {
                                    output.WriteLine("Error accessing file:" + ex.Message);
                                }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    output.WriteLine("Error accessing file:" + ex.Message);
                }
            }

            // Deletion runs only after every group is handled; each failure is logged and the
            // other files are still deleted.
            foreach (String filetodel in _excluded)
            {
                try
                {
                    if (File.Exists(filetodel))
                    {
                        File.Delete(filetodel);
                    }
                }
                catch (Exception ex)
                {
                    output.WriteLine("Error accessing file:" + ex.Message);
                }

            }
            output.WriteLine("Deleted duplicate files");
            return result;
        }
        #endregion


    }
    #region Utilities
    static class DteProjectExt
    {
        /// <summary>
        /// Full path of the item's first file; EnvDTE numbers FileNames from 1.
        /// </summary>
        internal static string GetFullPath(this ProjectItem item)
        {
            return Path.GetFullPath(item.get_FileNames(1));
        }
    }

    #endregion
}
