/*
 * Warns when the procedure about to be opened covers instrument lines that already appear in the
 * project's Compile items. Each such file is read from disk and scanned for lines containing
 * "instrument:" in any letter case. The trimmed text after that marker is matched against the
 * proxy's instrument lines, and a warning is written for each match. It only writes to the output
 * pane and never blocks the open.
 */
using Microsoft.Build.Evaluation;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.IO;
using System.Linq;

namespace Selmetra.Metcal.Editor.Project
{
    static class OpenProcedureChecker
    {
        #region Execution

        internal static void Run(METCALProjectPackage package, McProjectNode project, IVsOutputWindowPane output, Selmetra.Calibration.ProcedureSelector.ProcedureProxy proxy)
        {
            // With no project the method returns before touching the pane, so earlier output stays
            // visible.
            if (project == null)
                return;
            output.Clear();
            output.ClearErrors();
            output.WriteLine("Checking instrument lines...");
            foreach (ProjectItem item in project.BuildProject.Items
                                .Where(i => i.ItemType == "Compile"))
            {
                // Each Compile item is read from disk relative to the project directory; a
                // missing file is reported as a warning and skipped.
                var path = Path.Combine(item.Project.DirectoryPath, item.EvaluatedInclude);
                if (!File.Exists(path))
                {
                    output.Warning("File not found: " + path);
                    continue;
                }
                foreach (var line in File.ReadAllLines(path)
                                         .Where(l => l.ToLower().Contains("instrument:")))
                {
                    // Replace removes the marker but keeps any text in front of it, e.g. ";
                    // Instrument: X" lowercases to "; instrument: x" and becomes "; x".
                    var opened = line.ToLower().Replace("instrument:", string.Empty).Trim();
                    if (opened.Length > 0)
                    {
                        // This is a case-insensitive substring test, so a short entry such as "45"
                        // matches any instrument line containing "45".
                        if (proxy.InstrumentLines.ToLower().Contains(opened))
                            output.Warning("Instrument line: " + opened + " already part of current project");
                    }
                }
            }
            output.WriteLine("Check complete.");
        }

        #endregion
    }
}
