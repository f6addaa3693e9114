/*
 * Collects the files a METCAL procedure file depends on, and checks that a project's package
 * properties are filled in. GetDependencies reads a .pro file and resolves its instrument lines to
 * other procedure files. It follows the file's SubNames() references recursively and gathers
 * picture and external-program files named by its statements. Results pile up in four lists on the
 * checker instance and are read back through its properties, so repeated calls on one instance add
 * to the same lists. Bare picture and program names resolve against the temporary path when one
 * was given, otherwise against configured directories. ProjectPropertiesChecker warns about
 * package properties the MSBuild project leaves unset or blank.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell.Interop;
using System.IO;
using Microsoft.Build.Evaluation;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using Selmetra.Calibration.ProcedureSelector;
using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Configuration;
using DTEProject = EnvDTE.Project;

namespace Selmetra.Metcal.Editor.Project
{
    // -----------------------------------------------------------------------
    // ProDependencyChecker : Checks the dependencies for a .pro file
    // -----------------------------------------------------------------------
    internal class ProDependencyChecker
    {
        /// <summary>
        /// Doubles as the "not found" result of ProFileNameFromInstrumentLine and as the prefix of
        /// entries in missingInstrumentLines; for example, an unresolved line "X" is recorded as
        /// "cannot find: X".
        /// </summary>
        const string MISSING_INSTRUMENT_LINE = "cannot find: ";
        McProjectNode   project                 = null;
        OutputHelper    output                  = null;
        /// <summary>
        /// Kept free of duplicates by FileName, so the first instrument line that resolved to a
        /// file is the one stored with it.
        /// </summary>
        List<DependentProFile> proFilesReferencedEx = new List<DependentProFile>();
        List<string>    picturesReferenced      = new List<string>();
        List<string>    externalProgramsReferenced = new List<string>();
        List<string>    missingInstrumentLines  = new List<string>();
        /// <summary>
        /// When not blank, bare picture and program names are looked up here instead of in the
        /// configured picture or user program directory.
        /// </summary>
        private string  tempPath                = String.Empty;
        
        // -------------------------------------------------------------------
        // ctor
        // -------------------------------------------------------------------
        internal ProDependencyChecker(McProjectNode project, OutputHelper output, string tempPath)
        {
            this.project    = project;    
            this.output     = output;
            this.tempPath   = tempPath;
        }

        // ---------------------------------------------------------------------
        // GetDependencies() : Recursively checks dependencies for instrument lines (brought in by ExecP)
        //                      and INCLUDE statements.
        //                      Runs some checks for external programs and pictures brought in by DOS commands and
        //                      DLDPIC command.
        // ---------------------------------------------------------------------
        internal bool GetDependencies(string fileName, string instrumentLine)
        {
            METCALProjectPackage    package = METCALProjectPackage.Instance;
            // A blank name returns false before any file is opened, and a completed pass returns
            // true. False therefore never means a dependency was missing; those are reported
            // through MissingInstrumentLines.
            if (fileName.Trim().Length == 0)
                return false;

            using (global::Zaltevik.Proc proFile = new global::Zaltevik.Proc())
            {
                global::Zaltevik.ProcExt.ReadFile(proFile, fileName);
                output.WriteLine(string.Format("Getting dependencies for {0}...", fileName));
                // When the requested instrument line is itself an entry of proFile.Names, only
                // that line is resolved; otherwise every entry of Names is resolved. Either way
                // these files are recorded but not recursed into.
                if (proFile.Names.Where(p => p == instrumentLine).Count() > 0)
                {
                    string pName = ProFileNameFromInstrumentLine(instrumentLine);
                    if (pName == MISSING_INSTRUMENT_LINE)
                    {
                        missingInstrumentLines.Add(MISSING_INSTRUMENT_LINE + instrumentLine);
                    }
                    else
                    {
                        if (proFilesReferencedEx.Where(p => p.FileName == pName).Count() == 0)
                            proFilesReferencedEx.Add(new DependentProFile(pName, instrumentLine));
                    }
                }
                else
                {
                    foreach (string s in proFile.Names)
                    {
                        string pName = ProFileNameFromInstrumentLine(s);
                        if (pName == MISSING_INSTRUMENT_LINE)
                        {
                            missingInstrumentLines.Add(MISSING_INSTRUMENT_LINE + s);
                        }                            
                        else
                        {
                            if (proFilesReferencedEx.Where(p => p.FileName == pName).Count() == 0)
                                proFilesReferencedEx.Add(new DependentProFile(pName, s));
                        }
                    }
                }

                // Entries of SubNames() are the ones followed recursively. Recursion is entered
                // only for a file not yet in proFilesReferencedEx, and the file is added before
                // the call. A procedure reached twice, or one referring back to an ancestor, is
                // therefore not read again, and cycles end.
                foreach (string s in proFile.SubNames())
                {
                    string pName = ProFileNameFromInstrumentLine(s);
                    if (pName == MISSING_INSTRUMENT_LINE)
                    {
                        missingInstrumentLines.Add(MISSING_INSTRUMENT_LINE + s);
                    }                        
                    else
                    {
                        if (proFilesReferencedEx.Where(p => p.FileName == pName).Count() == 0)
                        {
                            if (proFilesReferencedEx.Where(p => p.FileName == pName).Count() == 0)
                                proFilesReferencedEx.Add(new DependentProFile(pName, s));
                            // The referencing line is passed on as instrumentLine, so in the child
                            // file the Names check above selects just that line if it appears
                            // there.
                            GetDependencies(pName, s);
                        }
                    }
                }

                // The statement text may hold several space-separated words, and each word is
                // tried as a file until one resolves. pic is updated by ref, so after a hit it
                // holds the full resolved path that gets recorded.
                foreach (global::Zaltevik.Statement s in proFile.Statements().Where(s => s.Number == global::Zaltevik.StatementNumbers.DLDPIC || s.Number == global::Zaltevik.StatementNumbers.PROMPTPIC))
                {
                    bool excludeFromPackage = false;
                    bool validPic = false;
                    global::Zaltevik.FscPic fscPic = new global::Zaltevik.FscPic(s, proFile.IsUtf8);
                    string pic = fscPic.Line.Trim();
                    if (pic.Contains(" "))
                    {
                        string[] parts = pic.Split(new char[] { ' ' });
                        foreach (string part in parts)
                        {
                            pic = part;
                            if (FindAValidPic(ref pic, out excludeFromPackage, tempPath))
                            {
                                validPic = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        validPic = FindAValidPic(ref pic, out excludeFromPackage, tempPath);
                    }

                    // A picture is recorded only if it resolved to an existing file, was not
                    // flagged for exclusion, the statement has no expression, and the same path is
                    // not already in the list.
                    if (validPic && !excludeFromPackage && !fscPic.HasExpression && !picturesReferenced.Contains(pic))
                        picturesReferenced.Add(pic);
                }

                // External commands are cleaned up first, then split and tried token by token, as
                // pictures are.
                foreach (global::Zaltevik.Statement s in proFile.Statements().Where(s => s.Number == global::Zaltevik.StatementNumbers.DOS || s.Number == global::Zaltevik.StatementNumbers.EXT))
                {
                    // An exception while handling one statement drops just that statement, and the
                    // loop carries on with the next.
                    try
                    {
                        bool excludeFromPackage = false;
                        string cmdLine = Selmetra.Calibration.ProcedureSelector.FscLineCleanUp.CleanUpExternalCommand(new global::Zaltevik.FscDos(s, proFile.IsUtf8).Line.Trim());
                        if (cmdLine.Contains(" "))
                        {
                            string[] parts = cmdLine.Split(new char[] { ' ' });
                            foreach (string part in parts)
                            {
                                cmdLine = part;
                                if (FindAValidProg(ref cmdLine, out excludeFromPackage, tempPath))
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            FindAValidProg(ref cmdLine, out excludeFromPackage, tempPath);
                        }

                        // Unlike pictures, the value is recorded whether or not a file was found.
                        // After a hit it is the resolved path. Otherwise it is the last token
                        // tried, already joined to the search directory if it had no backslash.
                        if (!excludeFromPackage && !externalProgramsReferenced.Contains(cmdLine))
                            externalProgramsReferenced.Add(cmdLine);
                    }
                    catch { }
                }

                return true;
            }
        }

        // ---------------------------------------------------------------------
        // Properties
        // ---------------------------------------------------------------------
        internal List<DependentProFile> ProFilesReferencedEx
        {
            // Each property hands out the live list, so callers see everything gathered by every
            // GetDependencies call on this instance and can change it.
            get { return proFilesReferencedEx; }
        }

        internal List<string> PicturesReferenced
        {
            get { return picturesReferenced; }
        }

        internal List<string> ExternalProgramsReferenced
        {
            get { return externalProgramsReferenced; }
        }

        internal List<string> MissingInstrumentLines
        {
            get { return missingInstrumentLines; }
        }

        // ---------------------------------------------------------------------
        // GetPictureDirectory() : Returns Mc92 picture directory.
        // ---------------------------------------------------------------------
        private static string GetPictureDirectory()
        {
            return MetcalConfigurationManager.Instance.PictureDirectory;
        }

        // ---------------------------------------------------------------------
        // GetUserProgramDirectory() : Returns the (any) user program directory.
        // ---------------------------------------------------------------------
        private static string GetUserProgramDirectory()
        {
            return MetcalConfigurationManager.Instance.UserProgramDirectory;
        }

        // ---------------------------------------------------------------------
        // FindAValidPic() : utility function to try to find picture files that
        //                   are called out without a path or an extension.
        // ---------------------------------------------------------------------
        private bool FindAValidPic(ref string pic, out bool excludeFromPackage, string tempPath = "")
        {
            excludeFromPackage = false;
            char[] invalid = Path.GetInvalidPathChars();
            string temp = pic;
            // A name with characters that are invalid in paths is rejected before
            // Path.Combine, which could otherwise throw on some of them. Note that the backslash
            // is not in this set on Windows, so full paths still pass.
            if (invalid.Where(c => temp.Contains(c)).Count() > 0)
                return false;
            // Only names without a backslash get a directory. With tempPath "C:\t" and pic "logo",
            // the candidate becomes "C:\t\logo", while "D:\pics\logo" is kept as is.
            if (!pic.Contains("\\"))
            {
                if (tempPath.Trim().Length > 0)
                    pic = Path.Combine(tempPath, pic);
                else
                    pic = Path.Combine(GetPictureDirectory(), pic);
            }
            // A name that exists exactly as given is accepted before any extension is tried.
            if (File.Exists(pic))
                return true;
            // Path.ChangeExtension replaces any existing extension rather than appending one, so
            // "logo.old" is tried as "logo" with each picture extension in turn. The first match
            // that exists replaces pic and ends the search.
            foreach (string extension in Selmetra.Calibration.Metcal.Pic.Extensions)
            {
                string newPic = Path.ChangeExtension(pic, extension);
                if (File.Exists(newPic))
                {
                    pic = newPic;
                    return true;
                }
            }

            return false;
        }

        // ---------------------------------------------------------------------
        // FindAValidProg() : utility function to try to find executables that are called out without a path
        // or an extension.
        // ---------------------------------------------------------------------
        private bool FindAValidProg(ref string prog, out bool excludeFromPackage, string tempPath = "")
        {
            excludeFromPackage = false;
            char[] invalid = Path.GetInvalidPathChars();
            string temp = prog;
            if (invalid.Where(c => temp.Contains(c)).Count() > 0)
                return false;

            // Same directory rule as for pictures, but bare names fall back to the user program
            // directory.
            if (!prog.Contains("\\"))
            {
                if (tempPath.Trim().Length > 0)
                    prog = Path.Combine(tempPath, prog);
                else
                    prog = Path.Combine(GetUserProgramDirectory(), prog);
            }
            if (File.Exists(prog))
                return true;
            HashSet<string> progExtensions = new HashSet<string>();
            progExtensions.Add("exe");
            progExtensions.Add("com");
            progExtensions.Add("bat");
            progExtensions.Add("cmd");
            foreach (string extension in progExtensions)
            {
                // Extensions are appended, not swapped: "run" is tried as "run.exe", "run.com" and
                // so on, and "tool.v2" as "tool.v2.exe". A HashSet does not promise an enumeration
                // order, so if two of these files exist, which one wins is not fixed.
                string newProg = prog + "." + extension.ToString();
                if (File.Exists(newProg))
                {
                    prog = newProg;
                    return true;
                }
            }

            return false;
        }

        // ---------------------------------------------------------------------
        // ProFileNameFromInstrumentLine() : Uses the new search to generate the full pro file name or returns
        // MISSING_INSTRUMENT_LINE if no procedure is found.
        // ---------------------------------------------------------------------
        private static string ProFileNameFromInstrumentLine(string instrumentLine)
        {
            // The lookup is reduced to a plain string: the full path of the found procedure, or
            // the sentinel constant when nothing matched, which callers compare against.
            ProcedureProxy proc = ProcedureFileFinder.FindProFile(instrumentLine);
            return (proc == null) ? MISSING_INSTRUMENT_LINE : proc.FullFileName;
        }
    }

    // -----------------------------------------------------------------------
    // DependentProFile : Holds a pro file and instrument line with which its mapped.
    // -----------------------------------------------------------------------
    internal class DependentProFile
    {
        string fileName         = string.Empty;
        string instrumentLine   = string.Empty;

        /// <summary>
        /// Pairs the resolved procedure path with the instrument line that led to it; there are no
        /// setters, so the pair is fixed once built.
        /// </summary>
        internal DependentProFile(string fileName, string instrumentLine)
        {
            this.fileName       = fileName;
            this.instrumentLine = instrumentLine;
        }
        internal string FileName
        {
            get { return fileName; }
        }
        internal string InstrumentLine
        {
            get { return instrumentLine; }
        }
    }

    // -----------------------------------------------------------------------
    // ProjectPropertiesChecker : Checks the project properties for a .metcalproj
    // -----------------------------------------------------------------------
    internal class ProjectPropertiesChecker
    {
        internal enum ValidationType { Build = 0, Publish = 1 };
        McProjectNode   project         = null;
        IVsOutputWindowPane output         = null;

        // -------------------------------------------------------------------
        // ctor
        // -------------------------------------------------------------------
        internal ProjectPropertiesChecker()
        {
        }

        /// <summary>
        /// Only this constructor sets project and output, and ValidateProjectProperties uses both.
        /// </summary>
        internal ProjectPropertiesChecker(McProjectNode project) : this()
        {
            this.project    = project;    
            this.output     = METCALProjectPackage.Instance.OutputPaneMetcal;
        }

        /// <summary>
        /// Returns false only when the check throws; missing properties produce warnings but the
        /// method still returns true.
        /// </summary>
        internal bool ValidateProjectProperties(ValidationType validationType)
        {
            METCALProjectPackage package = METCALProjectPackage.Instance;
            try
            {
                output.WriteLine("Checking project properties...");
                PropertyInfo[] fields = typeof(PackagePropertyPage).GetProperties();
                Microsoft.Build.Evaluation.Project buildProject = project.BuildProject;
                // The candidates are the writable public properties of PackagePropertyPage,
                // matched to MSBuild properties by exact name. A property is reported when the
                // project has no property of that name, or has one whose evaluated value is empty
                // or whitespace.
                foreach (PropertyInfo f in fields.Where(f => f.CanWrite && (buildProject.Properties.Where(p => p.Name == f.Name).Count() == 0 || buildProject.Properties.Where(p => p.EvaluatedValue.Trim().Length == 0 && p.Name == f.Name).Count() > 0)))
                {
                    // Takes the first DisplayNameAttribute declared on the property itself. A
                    // property without one makes the indexing throw, which lands in the catch and
                    // returns false.
                    string fieldName = ((DisplayNameAttribute)((f.GetCustomAttributes(typeof(DisplayNameAttribute), false))[0])).DisplayName;
                    // Display names containing "Comment" are never warned about; the match is
                    // case-sensitive, so "comment" in lower case would still be reported.
                    if (!fieldName.Contains("Comment"))
                        output.Warning("Project property missing: " + fieldName);
                }
            }
            catch (Exception e)
            {
                output.WriteLine("Error checking project properties\r\n" + e.Message);
                return false;
            }
            return true;
        }
    }
}
