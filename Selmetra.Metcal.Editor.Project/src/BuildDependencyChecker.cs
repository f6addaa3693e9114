using Selmetra.Metcal.Editor.PackageUtilities;
using Zaltevik;
using Microsoft.Build.Evaluation;
using Microsoft.VisualStudio.Shell.Interop;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Selmetra.Metcal.Editor.Project
{
  internal class BuildDependencyChecker
  {
    private McProjectNode project;
    private IVsOutputWindowPane output;

    internal BuildDependencyChecker( McProjectNode project, IVsOutputWindowPane output )
    {
      this.project = project;
      this.output = output;
    }

    /// <summary>
    /// Runs the checks in order and stops at the first that fails, so later checks (and their
    /// output) don't run once one has failed.
    /// </summary>
    internal bool Check()
    {
      if (!CheckCalls())
      {
        return false;
      }

      if (!CheckForMain())
      {
        return false;
      }

      if (!CheckPictures())
      {
        return false;
      }

      ProjectPropertiesChecker checker = new ProjectPropertiesChecker( project );
      if (!checker.ValidateProjectProperties( ProjectPropertiesChecker.ValidationType.Build ))
        return false;

      return true;
    }

    private bool CheckCalls()
    {
      bool result = false;

      output.WriteLine( "checking CALL statements" );

      // make sure every CALL has a destination
      HashSet<string> procDests = new HashSet<string>( StringComparer.OrdinalIgnoreCase );
      // Names are compared without case; a name given by two procedures is an error, and it stays
      // a valid CALL target.
      foreach (Proc proc in project.CompiledMap.Values)
      {
        foreach (string name in proc.Names)
        {
          if (!procDests.Add( name ))
          {
            result = true;
            output.Error( "found duplicate procedures for: " + name );
          }
        }
      }

      foreach (string id in project.CompiledMap.Keys)
      {
        // Walk all EKS and look for CALLs and see if they
        // make sense, i.e. an EK has a procedure
        // for all the CALL statements.

        foreach (string value in project.CompiledMap[id].SubNames())
        {
          if (!procDests.Contains( value ))
          {
            result = true;
            output.Error( "checking: " + id + ", cannot find: " + value );
          }
        }
      }

      return !result;
    }

    private bool CheckForMain()
    {
      bool result = false;

      // check for a main proc in the root folder
      int count = 0;
      string found = string.Empty;
      foreach (McFileNode fileNode in project.FileNodes)
      {
        if (fileNode.IsMain)
        {
          count++;
          found = fileNode.FullPath;

          if (fileNode.IsExcluded())
          {
            result = true;
            output.Error( "a main procedure may not be excluded: " + project.GetRelativePath( fileNode.FullPath ) );
          }
        }
      }

      // Only exactly one main file is accepted; an excluded main is reported but its instrument
      // lines are still copied.
      if (count == 1)
      {
        // read the INSTRUMENT_LIST
        var mcinfo = new McFileInfo( found );
        
        int idx = 1;
        foreach (string line in mcinfo.InstrumentLines)
        {
          // At most ten instrument lines are kept in InstrumentLine1 to 10; the leftover slots are
          // set to null so values from an earlier run are removed.
          if (idx <= 10)
          {
            project.SetProjectProperty(string.Format("InstrumentLine{0}", idx), line);
            idx++;
          }
        }

        for (int i = idx; i <= 10; ++i)
        {
          project.SetProjectProperty( string.Format( "InstrumentLine{0}", i ), null );
        }

        output.WriteLine( "Main procedure file: " + project.GetRelativePath( found ) );
      }
      else
      {
        result = true;
        if (count < 1)
        {
          output.Error( "There are no procedures marked as \"main\" in the project." );
        }
        else if (count > 1)
        {
          output.Error( string.Format( "There are too many procedures ({0}) marked as \"main\" in the project.", count ) );
        }
      }

      return !result;
    }

    private bool CheckPictures()
    {
      output.WriteLine( "Checking PIC/PICE pictures" );

      // Build a set of the items in the project. We're flexible about the use of file name extensions,
      // and store both with and without.

      HashSet<string> projectImages = new HashSet<string>( StringComparer.OrdinalIgnoreCase );
      HashSet<string> picExtensions = new HashSet<string>( Selmetra.Calibration.Metcal.Pic.Extensions, StringComparer.OrdinalIgnoreCase );
      foreach (ProjectItem item in project.BuildProject.Items)
      {
        if (item.ItemType != "Content")
          continue;
        string value = item.EvaluatedInclude;
        string extension = Path.GetExtension( value );
        if (!picExtensions.Contains( extension ))
          continue;
        // Each picture is stored with and without its extension, so PIC "logo" and "logo.png" both
        // match the item logo.png.
        projectImages.Add( Path.GetFileName( value ) );
        projectImages.Add( Path.GetFileNameWithoutExtension( value ) );
      }

      // Now check usage in code

      bool piceError = false;
      foreach (Proc proc in project.CompiledMap.Values)
      {
        List<Statement> pics = proc.Statements().Where( s => s.Number == StatementNumbers.PIC || s.Number == StatementNumbers.PICE ).ToList();
        foreach (Statement statement in pics)
        {
          FscPic fscPic = new FscPic( statement, proc.IsUtf8 );

          // Caution: We do not check missing or unsupported file format here, only that the file is present if it is the .mcr/.pxe supported projectized version.

          if (fscPic.HasPath && !fscPic.HasExpression)  // If it has an expression we could not validate it here.
          {
            var path = fscPic.Path;
            // Rooted paths and paths built from expressions are not checked; relative paths are
            // matched against file names only, so a subfolder part will not match.
            if (!Path.IsPathRooted( path ) && !projectImages.Contains( path ))
            {
              piceError = true;
              output.Error( "picture not found in project: " + path );
            }
          }
        }
      }

      return !piceError;

    }
  }
}
