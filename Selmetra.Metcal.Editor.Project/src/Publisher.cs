namespace Selmetra.Metcal.Editor.Project
{
   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.IO.Compression;

   using Microsoft.Build.Evaluation;
   using Microsoft.VisualStudio.Project;
   using Microsoft.VisualStudio.Shell;
   using Microsoft.VisualStudio.Shell.Interop;
   using Microsoft.Win32;

   using global::Zaltevik;
   using global::Zaltevik.ProcedureSplitter;

   using System.Windows.Forms;
   using System.Xml;
   using System.Linq;
   using Selmetra.Calibration.Metcal.Configuration;
   using Selmetra.Calibration.Metcal;

   internal static class Publisher
   {
      #region Publish Methods

      /// <summary>
      /// Handles publish menu item click event:
      /// Validates project properties
      /// Checks syntax of procedure code
      /// Based on the Publish type will call Publish to PXE or Publish to Multiple
      /// </summary>
      internal static void Publish(McProjectNode project)
      {
         // Clears the output pane first so messages from this run are not mixed with earlier
         // builds or publishes.
         METCALProjectPackage.Instance.ClearMetcalOutput();

         //Call Project build - that will validate the code for this active project
         if (!project.Build())
         {
            // A failed build stops the publish before any file is copied, so nothing partial
            // reaches the configured folders.
            return;
         }

         ////Copy content files that are tagged to be excluded from package to the directory
         ////specified for the type of file (procedure, picture, or user)
         CopyExcludedContentFiles(project);

         ////Publish procedures tagged to be excluded from the package
         PublishExcludedProcedureFiles(project);

         // Any other publish type only runs the excluded-file copies above and produces no package
         // output here.
         switch (project.PublishType)
         {
            case PublishType.pxe:
               PublishPxe(project);
               break;
            case PublishType.multi:
               PublishMulti(project);
               break;
         }
      }

      /// <summary>
      /// Handles publish menu item click event for automated scripting:
      /// Validates project properties
      /// Checks syntax of procedure code
      /// Based on the Publish type will call Publish to PXE or Publish to Multiple
      /// </summary>
      internal static bool AutoPublish(McProjectNode project, string outputDir)
      {
         // Same sequence as Publish but with no dialogs; the caller supplies the folder and gets
         // true only when every copy and the manifest succeed.
         METCALProjectPackage.Instance.ClearMetcalOutput();

         //Call Project build - that will validate the code for this active project
         if (!project.Build())
         {
            return false;
         }

         ////Copy content files that are tagged to be excluded from package to the directory
         ////specified for the type of file (procedure, picture, or user)
         CopyExcludedContentFiles(project);

         ////Publish procedures tagged to be excluded from the package
         PublishExcludedProcedureFiles(project);

         // The multi path is always used here; for a pxe-only project it copies just the .pxe and
         // skips the zip and manifest.
         return AutoPublishMulti(project, outputDir);
      }

      /// <summary>
      /// Publishes project to a .pxe file
      /// </summary>
      private static void PublishPxe(McProjectNode project)
      {
         try
         {
            METCALProjectPackage.Instance.SetStatusBarAnimation(METCALProjectPackage.StatusBarAnimation.Deploy);

            IVsOutputWindowPane pane = METCALProjectPackage.Instance.OutputPaneMetcal;
            ProjectPropertiesChecker propChecker = new ProjectPropertiesChecker(project);
            // Validation failure returns before the dialog opens; the finally block still stops
            // the status bar animation.
            if (!propChecker.ValidateProjectProperties(ProjectPropertiesChecker.ValidationType.Publish))
               return;

            // Set initial save directory to the IWS5 default directory if it exists
            string dir = MetcalConfigurationManager.Instance.ProcedureDirectory;
            // Falls back to the shared Public Documents folder when the configured procedure
            // folder is missing.
            if (!System.IO.Directory.Exists(dir))
               dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);

            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.DefaultExt = ".pxe";
            saveFileDialog.Filter = "*.pxe|*.pxe";
            saveFileDialog.InitialDirectory = dir;
            saveFileDialog.FileName = project.PublishFileName; // Default file name

            // ShowDialog returns a nullable bool, so Cancel and a closed dialog (false or null)
            // both end the publish without copying.
            if (saveFileDialog.ShowDialog() != true)
               return;

            string destFilePath = saveFileDialog.FileName;
            // The source is the built package in the project output folder under the publish file
            // name, e.g. bin\Proc.pxe.
            string sourceFilePath = Path.Combine(project.PathOutput, project.PublishFileName);

            //Copy the file to the destination ONLY IF they are different.  This is to avoid the
            //IOException thrown when source and destination files are the same.
            if (!sourceFilePath.Equals(destFilePath, StringComparison.OrdinalIgnoreCase))
               File.Copy(sourceFilePath, destFilePath, true);

            pane.WriteLine("Published: " + destFilePath);
         }
         finally
         {
            METCALProjectPackage.Instance.StopStatusBarAnimation();
         }
      }

      /// <summary>
      /// Publish to multiple launches a file dialog and allows creation of a new folder
      /// copies pxe, zip, and writes a manifest xml file to that directory.
      /// </summary>
      private static void PublishMulti(McProjectNode project)
      {
         try
         {
            METCALProjectPackage.Instance.SetStatusBarAnimation(METCALProjectPackage.StatusBarAnimation.Deploy);

            // The dialog is disposed before the finally block stops the animation, whether or not
            // a folder was chosen.
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
               dialog.ShowNewFolderButton = true;
               dialog.Description = "Select Publish Directory";
               if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                  return;

               string destDir = dialog.SelectedPath;
               // The result is ignored here because AutoPublishMulti already reports its own
               // failures to the output pane.
               AutoPublishMulti(project, destDir);
            }
         }
         finally
         {
            METCALProjectPackage.Instance.StopStatusBarAnimation();
         }
      }

      /// <summary>
      /// Copies pxe, zip, and writes a manifest xml file to the given directory,
      /// creating the directory if needed.
      /// </summary>
      private static bool AutoPublishMulti(McProjectNode project, string destDir)
      {
         try
         {
            METCALProjectPackage.Instance.SetStatusBarAnimation(METCALProjectPackage.StatusBarAnimation.Deploy);
            // CreateDirectory creates any missing parent folders too, so a nested path typed by a
            // script is accepted.
            if (!Directory.Exists(destDir))
            {
               Directory.CreateDirectory(destDir);
            }

            IVsOutputWindowPane pane = METCALProjectPackage.Instance.OutputPaneMetcal;

            string sourcePath = Path.Combine(project.PathOutput, project.PublishFileName);

            // check source and dest directory are not the same
            if (project.PathOutput.Equals(destDir, StringComparison.OrdinalIgnoreCase))
            {
               pane.Error("Publish directory cannot be the same as project build directory");
               return false;
            }

            FileInfo pxeFile = null;
            FileInfo zipFile = null;
            FileInfo manifest = null;

            try
            {
               // Every output keeps the publish file name and only changes the extension, e.g.
               // Proc.pxe gives Proc.pxe, Proc.zip and Proc.xml.
               pxeFile = new FileInfo(Path.Combine(destDir, Path.ChangeExtension(project.PublishFileName, ".pxe")));
               zipFile = new FileInfo(Path.Combine(destDir, Path.ChangeExtension(project.PublishFileName, ".zip")));
               manifest = new FileInfo(Path.Combine(destDir, Path.ChangeExtension(project.PublishFileName, ".xml")));

               if (pxeFile != null)
               {
                  File.Copy(Path.ChangeExtension(sourcePath, ".pxe"), pxeFile.FullName, true);
               }

               // A pxe-only project has no zip to copy; copying one would throw when the source
               // file does not exist.
               if (zipFile != null && project.PublishType != PublishType.pxe)
               {
                  File.Copy(Path.ChangeExtension(sourcePath, ".zip"), zipFile.FullName, true);
               }
            }
            catch (Exception ex)
            {
               pane.Error("Could not copy output files: \n" + ex.Message);
               return false;
            }

            // The manifest is written only after both copies succeed, because it reads their sizes
            // and times from the destination files.
            try
            {
               // don't create a manifest file if this is a pxe only publish
               if (project.PublishType != PublishType.pxe)
               {
                  // Write manifest xml file
                  WriteManifest(project, manifest, pxeFile, zipFile);
               }
            }
            catch (Exception ex)
            {
               pane.Error("Could not write manifest file: \n" + ex.Message);
               return false;
            }

            // FileInfo formats as the path it was built from, which here is the full destination
            // path.
            pane.WriteLine(string.Format("Published: {0}", pxeFile));

            // don't write the other objects if this is a pxe only publish
            if (project.PublishType != PublishType.pxe)
            {
               pane.WriteLine(string.Format("Published: {0}", zipFile));
               pane.WriteLine("Published: " + manifest.FullName);
            }

            return true;
         }
         finally
         {
            METCALProjectPackage.Instance.StopStatusBarAnimation();
         }
      }

      #endregion Publish Methods

      #region Auxiliary Methods
      /// <summary>
      /// Writes the manifest for the project in VSx.xml format
      /// </summary>
      private static void WriteManifest(McProjectNode project, FileInfo xmlFile, FileInfo pxeFile, FileInfo zipFile)
      {
         // An existing manifest with the same name is overwritten.
         using (XmlWriter xmlWriter = XmlWriter.Create(xmlFile.FullName))
         {
            xmlWriter.WriteStartDocument();

            xmlWriter.WriteStartElement("MetcalPackageManifest");

            xmlWriter.WriteStartElement("Properties");
            xmlWriter.WriteElementString("ProjectGuid", project.ProjectIDGuid.ToString());
            xmlWriter.WriteElementString("ProjectName", project.Name);
            xmlWriter.WriteStartElement("InstrumentLines");
            // The project properties InstrumentLine1 to InstrumentLine10 are read, and blank ones
            // are skipped, so the list can have gaps in numbering.
            for (int counter = 1; counter <= 10; counter++)
            {
               string label = string.Format("{0}{1}", "InstrumentLine", counter);
               string instrumentLineValue = project.GetProjectProperty(label);
               if (!String.IsNullOrWhiteSpace(instrumentLineValue))
                  xmlWriter.WriteElementString("InstrumentLine", instrumentLineValue);
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteElementString("Revision", project.GetProjectProperty("Version"));

            xmlWriter.WriteStartElement("UUTs");
            // Slots Uut1 to Uut25 are read. A UUT entry is written when either its manufacturer or
            // its model is set, so the other element may be empty.
            for (int counter = 1; counter <= 25; counter++)
            {
               string manueLabel = string.Format("{0}{1}{2}", "Uut", counter, "ManfSetting");
               string uutMfgElement = project.GetProjectProperty(manueLabel);
               string modelLabel = string.Format("{0}{1}{2}", "Uut", counter, "Setting");
               string modelMfgElement = project.GetProjectProperty(modelLabel);

               if ((!String.IsNullOrWhiteSpace(uutMfgElement)) || (!String.IsNullOrWhiteSpace(modelMfgElement)))
               {
                  xmlWriter.WriteStartElement("UUT");
                  xmlWriter.WriteElementString("Manufacturer", uutMfgElement);
                  xmlWriter.WriteElementString("Model", modelMfgElement);
                  xmlWriter.WriteEndElement();
               }
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteElementString("UutControlType", project.GetProjectProperty("UutControlType"));
            xmlWriter.WriteElementString("UutType", project.GetProjectProperty("UutType"));
            xmlWriter.WriteElementString("ProcedureType", project.GetProjectProperty("ProcedureType"));
            xmlWriter.WriteElementString("Interval", project.GetProjectProperty("Interval"));
            xmlWriter.WriteElementString("MinimumVersionRequired", project.GetProjectProperty("MinimumVersionRequired"));

            xmlWriter.WriteStartElement("Standards");
            for (int counter = 1; counter <= 25; counter++)
            {
               string manueLabel = string.Format("{0}{1}{2}", "Standard", counter, "ManfSetting");
               string standardMfgElement = project.GetProjectProperty(manueLabel);
               string modelLabel = string.Format("{0}{1}{2}", "Standard", counter, "Setting");
               string modelMfgElement = project.GetProjectProperty(modelLabel);

               if ((!String.IsNullOrWhiteSpace(standardMfgElement)) || (!String.IsNullOrWhiteSpace(modelMfgElement)))
               {
                  xmlWriter.WriteStartElement("Standard");
                  xmlWriter.WriteElementString("Manufacturer", standardMfgElement);
                  xmlWriter.WriteElementString("Model", modelMfgElement);
                  xmlWriter.WriteEndElement();
               }
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteElementString("ExecutionTime", project.GetProjectProperty("ExecutionTime"));

            xmlWriter.WriteStartElement("TestedWiths");
            // Only five TestedWith slots are read, and only manufacturer or model decides whether
            // an entry is written; options, serial and firmware alone do not.
            for (int counter = 1; counter <= 5; counter++)
            {
               string mfr = string.Format("{0}{1}{2}", "TestedWith", counter, "ManfSetting");
               string mod = string.Format("{0}{1}{2}", "TestedWith", counter, "ModelSetting");
               string opt = string.Format("{0}{1}{2}", "TestedWith", counter, "OptionsSetting");
               string snt = string.Format("{0}{1}{2}", "TestedWith", counter, "SnSetting");
               string fwt = string.Format("{0}{1}{2}", "TestedWith", counter, "FwSetting");
               string mfrValue = project.GetProjectProperty(mfr);
               string modValue = project.GetProjectProperty(mod);
               string optValue = project.GetProjectProperty(opt);
               string sntValue = project.GetProjectProperty(snt);
               string fwtValue = project.GetProjectProperty(fwt);
               if ((!String.IsNullOrWhiteSpace(mfrValue)) || (!String.IsNullOrWhiteSpace(modValue)))
               {
                  xmlWriter.WriteStartElement("TestedWith");
                  xmlWriter.WriteElementString("Manufacturer", mfrValue);
                  xmlWriter.WriteElementString("Model", modValue);
                  xmlWriter.WriteElementString("Options", optValue);
                  xmlWriter.WriteElementString("SerialNumber", sntValue);
                  xmlWriter.WriteElementString("Firmware", fwtValue);
                  xmlWriter.WriteEndElement();
               }
            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteElementString("Comments", project.GetProjectProperty("Comments"));
            // The date is written in the current culture's format, so the text depends on the
            // machine's regional settings.
            xmlWriter.WriteElementString("Date", DateTime.Now.ToString());
            // Closes Properties; the Files element below is a sibling of it inside
            // MetcalPackageManifest.
            xmlWriter.WriteEndElement();

            xmlWriter.WriteStartElement("Files");
            xmlWriter.WriteStartElement("File");
            xmlWriter.WriteElementString("Name", pxeFile.Name);
            // Length is read from the copied destination file, so that file must already exist or
            // FileInfo throws.
            xmlWriter.WriteElementString("Size", pxeFile.Length.ToString());
            xmlWriter.WriteElementString("CreationDate", pxeFile.LastWriteTime.ToString());
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("File");
            xmlWriter.WriteElementString("Name", zipFile.Name);
            xmlWriter.WriteElementString("Size", zipFile.Length.ToString());
            xmlWriter.WriteElementString("CreationDate", zipFile.LastWriteTime.ToString());
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndDocument();
         }
      }

      /// <summary>
      /// Determines if the procedure should be published.
      /// </summary>
      private static void PublishExcludedProcedureFiles(McProjectNode project)
      {
         // Must do this to make sure that the 'IsLicensed' variable is refreshed
         METCALProjectPackage.Instance.Metcal.ResetLicenseCheckFlag();

         foreach (ProjectItem projectItem in project.BuildProject.Items)
         {
            // Only Compile items are procedures; Content items are handled by
            // CopyExcludedContentFiles.
            if (projectItem.ItemType != "Compile") continue;
            bool excludeFromPackage = false;

            var projectItemValue = projectItem.GetMetadata("ExcludeFromPackage");
            if (projectItemValue != null)
            {
               var excludeFromPackageValue = projectItemValue.EvaluatedValue;
               if (excludeFromPackageValue != null)
               {
                  // A value that does not parse as a boolean, such as "yes", leaves the item
                  // included.
                  bool.TryParse(excludeFromPackageValue, out excludeFromPackage);
               }

               if (excludeFromPackage)
               {
                  // To Handle Reference to original project named procedures, which may possibly be referenced anywhere in tree, search on full path
                  string projectFileName = System.IO.Path.GetFileName(projectItem.EvaluatedInclude);
                  string projectReference = String.Empty;

                  // The whole tree, folders included, is searched for the node whose path is the
                  // item's full path.
                  string itemFullPath = Path.GetFullPath(Path.Combine(projectItem.Project.DirectoryPath, projectItem.EvaluatedInclude));
                  HierarchyNode node = project.FindChild(itemFullPath);
                  if (node != null)
                  {
                     projectReference = node.Url;
                  }

                  // An excluded procedure with no matching node is skipped with no message.
                  if (!String.IsNullOrWhiteSpace(projectReference))
                  {
                     METCALProjectPackage.Instance.PublishProcedure(project, projectReference);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Build procedure map file
      /// Will be written out to file in bin directory
      /// This will only be valid if the project being built or published
      /// is a split procedure
      /// </summary>
      internal static bool BuildProcedureMap(McProjectNode project, IVsOutputWindowPane output)
      {
         // Make sure file is deleted and not locked if IWS has it open in the file read operation
         string pmf = Path.Combine(project.PathProject, "proceduremap.mpf");
         // Deleting first means that a stale map is never left behind when the method returns
         // early below.
         if (File.Exists(pmf))
            File.Delete(pmf);

         string sectionedProcedureUrl;
         string regularProcedure = GetSectionedProcedureCode(project, out sectionedProcedureUrl);

         // A project with no sectioned procedure counts as success, so the build is not failed.
         if (regularProcedure == null || sectionedProcedureUrl == null)
         {
            //No procedure specified
            return true;
         }

         METCALProjectPackage.Instance.SetStatusBarText("Building procedure map...");
         output.WriteLine("Building procedure map...");

         // The check ignores case, so TAG. and Tag. also count as tags.
         if (!regularProcedure.ToLower().Contains("tag."))
         {
            METCALProjectPackage.Instance.SetStatusBarText("No tags found - abandoning building of procedure map...");
            return true;
         }
         else
         {  // Give warning
            // The last condition is always true here, because this is the else branch of the tag
            // check.
            if ((project.PublishType != PublishType.pxe) && (project.PublishType != PublishType.multi) && (regularProcedure.ToLower().Contains("tag.")))
            {
               output.Activate();
               output.Warning("Not a pxe, Procedure Section tags will be ignored.");
               METCALProjectPackage.Instance.SetStatusBarText("Not a pxe - abandoning building of procedure map...");
               return true;
            }
         }

         //Compile the procedure in preparation for the tag.splitting processing
         using (Proc compileProc = new Proc())
         {
            // The file is compiled from disk, not from the text read earlier, so unsaved editor
            // changes are not included.
            compileProc.ReadFile(sectionedProcedureUrl);
            if (!METCALProjectPackage.Instance.DoFullCompile(compileProc, sectionedProcedureUrl, project))
            {
               output.Activate();
               output.Error("Error(s) compiling procedure.");
               METCALProjectPackage.Instance.SetStatusBarText("Error(s) compiling procedure - abandoning building of procedure map...");
               return false;
            }
         }

         var newMap = new TagMap();
         // The split is on CRLF only; a file with only LF line endings becomes a single line, and
         // the line numbers in errors shift.
         string[] lines = regularProcedure.Split(new string[] { "\r\n" }, StringSplitOptions.None);
         try
         {

            // The name of the active project is used, not the project that was passed in; the two
            // can differ.
            newMap.LoadProcedureLines(METCALProjectPackage.Instance.ActiveMetcalProject.Name, project.PublishFileName, lines);
         }
         catch (Exception ex)
         {
            output.WriteLine(ex.Message);
            METCALProjectPackage.Instance.SetStatusBarText("Error building procedure map for split procedure.");
            output.WriteCompileError(string.Format(
               " LINE {0}: Error processing procedure tags: {1}",
               GetErrorLineNumber(newMap.StartingTagCommentLineInSource, ex.Message, lines),
               ex.Message),
               METCALProjectPackage.Instance.ActiveMetcalProject.Name,
               GetSectionedProcedureFullPath(METCALProjectPackage.Instance.ActiveMetcalProject));
            return false;
         }

         output.WriteLine("Procedure map validated.");
         METCALProjectPackage.Instance.SetStatusBarText("Procedure map validated.");

         if (newMap.SerializeToXmlFile(pmf))
         {
            output.WriteLine(pmf + " written.");
            METCALProjectPackage.Instance.SetStatusBarText(string.Format("{0} written.", pmf));
            return true;
         }

         output.WriteLine("Error writing " + pmf);
         METCALProjectPackage.Instance.SetStatusBarText(string.Format("Error writing {0}.", pmf));
         return false;
      }

      /// <summary>
      /// This gets the line number of the source code that caused the error
      /// </summary>
      private static int GetErrorLineNumber(int start, string errorMsg, string[] lines)
      {
         // The starting index is 0-based and becomes a 1-based line number, e.g. index 4 becomes
         // line 5.
         start += 1; // compensate for indexed based lists.

         // An index past the end is clamped to the last line, so the reported line is always
         // inside the file.
         if (start > lines.Length)
         {
            return lines.Length;
         }

         string strMsg = errorMsg.ToLower();
         // Errors that do not name a tag point at the start of the tag comment block.
         if (strMsg.Contains("tag.") == false)
         {
            return start;
         }

         string fieldName = string.Empty;

         HashSet<string> searchTags = new HashSet<string>();
         searchTags.Add("tag.name");
         searchTags.Add("tag.start");
         searchTags.Add("tag.end");
         searchTags.Add("tag.prerequisites");
         searchTags.Add("tag.description");
         searchTags.Add("tag.executiontimeinminutes");
         searchTags.Add("tag.notes");
         searchTags.Add("tag.hasoperatorprompts");
         searchTags.Add("tag.isrequired");

         foreach (string fld in searchTags)
         {
            if (strMsg.Contains(fld))
            {
               fieldName = fld;
               break;
            }
         }

         // The search covers only the comment block that starts at the tag: lines containing '#'
         // or blank lines, up to the first line of code.
         var block = lines.Skip(start - 1).TakeWhile((x) => { return x.Contains("#") || string.IsNullOrEmpty(x.Trim()); }).ToArray();

         // If no known tag name is in the message, fieldName stays empty, every line contains it,
         // and the block start is returned.
         for (int i = 0; i < block.Length; ++i)
         {
            // Tag names are checked in HashSet order, so with "tag.name" listed before "tag.notes"
            // the first substring match decides the field.
            if (block[i].ToLower().Contains(fieldName))
            {
               return start + i;
            }
         }

         return start;
      }

      /// <summary>
      /// Accesses the MPC string to be tested
      /// and also accesses the actual filename passed back to closer calling modules like BuildProcedureMap()
      /// </summary>
      private static string GetSectionedProcedureCode(McProjectNode project, out string SectionedUrl)
      {
            SectionedUrl = GetSectionedProcedureFullPath(project);

            if (string.IsNullOrEmpty(SectionedUrl))
            {
               return null;
            }

            // Null is returned when no file is found, and the caller treats that as no procedure
            // specified.
            return File.ReadAllText(SectionedUrl);
      }

      /// <summary>
      /// Gets the full path of the procedure marked as the sectioned procedure,
      /// or an empty string if there is none or the file does not exist.
      /// </summary>
      private static string GetSectionedProcedureFullPath(McProjectNode project)
      {
         // All procedure files of the project
         var sectionedProcedures = from McFileNode fn 
                                   in project.FileNodes
                                   where Path.GetExtension(fn.FileName) == ".mc"
                                   select fn;

         if (sectionedProcedures.Count() == 0)
            return string.Empty;

         // Procedures that have been checked as the 'sectioned procedure'
         IEnumerable<McFileNode> fileNodes = from proc in sectionedProcedures
                                       let nodeProperties = (MetcalSingleFileGeneratorNodeProperties)proc.NodeProperties
                                       where nodeProperties.SectionedProcedure
                                       select proc;

          if (fileNodes.Count() == 0)
          return string.Empty;

         // Single throws if more than one procedure is marked as sectioned.
         var selectedNode = fileNodes.Single();

         if (string.IsNullOrEmpty(selectedNode.Url))
            return string.Empty;

         if (!File.Exists(selectedNode.Url))
            return string.Empty;

         return selectedNode.Url;
      }

      /// <summary>
      /// Accesses the MPC string to be tested
      /// and also accesses the actual filename passed back to closer calling modules like BuildProcedureMap()
      /// </summary>
      private static string GetMainProcedureCode(McProjectNode project, out string mainUrl)
      {
         mainUrl = GetMainProcedureFullPath(project);

         if (string.IsNullOrEmpty(mainUrl))
         {
            return null;
         }

         return File.ReadAllText(mainUrl);
      }

      /// <summary>
      /// Gets the full path of the procedure marked as the main procedure in the active project,
      /// or an empty string if there is none or the file does not exist.
      /// </summary>
      private static string GetMainProcedureFullPath(McProjectNode project)
      {
         // All procedure files of the active project
         IEnumerable<McFileNode> mainProceduresFileNodes = from McFileNode fn
                                             in ((METCALProjectPackage)project.Package).ActiveMetcalProject.FileNodes
                                                           where Path.GetExtension(fn.FileName) == ".mc"
                                                           select fn;

         if (mainProceduresFileNodes.Count() == 0)
            return string.Empty;

         // Procedures that have been checked as the 'main procedure'
         IEnumerable<McFileNode> mainProceduresFileNodesSelected = from proc in mainProceduresFileNodes
                                             let nodeProperties = (MetcalSingleFileGeneratorNodeProperties)proc.NodeProperties
                                             where nodeProperties.MainProcedure
                                             select proc;

         if(mainProceduresFileNodesSelected.Count() == 0)
            return string.Empty;

         // Single throws if more than one procedure is marked as main.
         var selectedNode = mainProceduresFileNodesSelected.Single();

         if (string.IsNullOrEmpty(selectedNode.Url))
            return string.Empty;

         if (!File.Exists(selectedNode.Url))
            return string.Empty;

         return selectedNode.Url;
      }

      /// <summary>
      /// Copies Content items marked ExcludeFromPackage into the picture or procedure folder,
      /// chosen by file extension.
      /// </summary>
      private static void CopyExcludedContentFiles(McProjectNode project)
      {
         Microsoft.VisualStudio.Shell.Interop.IVsOutputWindowPane pane = METCALProjectPackage.Instance.OutputPaneMetcal;
         foreach (ProjectItem projectItem in project.BuildProject.Items)
         {
            if (projectItem.ItemType != "Content") continue;

            bool excludeFromPackage = false;

            var projectItemValue = projectItem.GetMetadata("ExcludeFromPackage");
            if (projectItemValue != null)
            {
               var excludeFromPackageValue = projectItemValue.EvaluatedValue;
               if (excludeFromPackageValue != null)
               {
                  bool.TryParse(excludeFromPackageValue, out excludeFromPackage);
               }
            }

            if (excludeFromPackage)
            {
               string contentFileName = Path.GetFileName(projectItem.EvaluatedInclude);

               // The extension checks ignore case, so .PNG and .png are treated the same.
               HashSet<string> imageExtensions = new HashSet<string>(Pic.Extensions, StringComparer.OrdinalIgnoreCase);
               HashSet<string> procedureExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { ".exe", ".com", ".bat", ".cmd", ".dll" };

               string ext = Path.GetExtension(contentFileName);

               if (imageExtensions.Contains(ext))
               {
                  if (Directory.Exists(MetcalConfigurationManager.Instance.PictureDirectory))
                  {
                     string destPath = Path.Combine(MetcalConfigurationManager.Instance.PictureDirectory, contentFileName);
                     // An existing file is never overwritten, so a changed picture or program in
                     // the project is not updated at the destination.
                     if (!File.Exists(destPath))
                     {
                        // The source path is the project folder plus the item's relative path, so
                        // items kept in subfolders are found.
                        File.Copy(Path.Combine(projectItem.Project.DirectoryPath, projectItem.EvaluatedInclude), destPath);
                        pane.WriteLine("File copied: " + destPath);
                     }
                     else
                     {
                        pane.WriteLine("File found: " + destPath);
                     }

                  }
                  else
                  {
                     pane.WriteLine("Pic directory not found: " + MetcalConfigurationManager.Instance.PictureDirectory);
                  }
               }
               else if (procedureExtensions.Contains(ext))
               {
                  if (Directory.Exists(MetcalConfigurationManager.Instance.ProcedureDirectory))
                  {

                     string destPath = Path.Combine(MetcalConfigurationManager.Instance.ProcedureDirectory, contentFileName);
                     if (!File.Exists(destPath))
                     {
                        File.Copy(Path.Combine(projectItem.Project.DirectoryPath, projectItem.EvaluatedInclude), destPath);
                        pane.WriteLine("File copied: " + destPath);
                     }
                     else
                     {
                        pane.WriteLine("File found: " + destPath);
                     }
                  }
                  else
                  {
                     pane.WriteLine("Proc directory not found: " + MetcalConfigurationManager.Instance.ProcedureDirectory);
                  }
               }
            }
         }
      }
      #endregion Auxiliary Methods
   }
}
