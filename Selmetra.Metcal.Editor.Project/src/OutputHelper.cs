using Zaltevik;
using System;
using System.IO;

namespace Selmetra.Metcal.Editor.Project
{
  // create a class to send output to build window and and log file
  internal class OutputHelper : IDisposable
  {

    // and also keep the file here for custom log handler.
    private StreamWriter writer;

    // to know the file for custom log handler Only. and intitilize the log file
    public OutputHelper( string fileName)
    {
     
      // A null file name gives output to the package pane only, with no log file; every write
      // checks the writer for null.
      if (fileName != null)
      {
        writer = new StreamWriter( fileName );
        // AutoFlush keeps the log current after each line, so it holds what was written even if
        // Dispose is never reached.
        writer.AutoFlush = true;
      }
    }

    /// <summary>
    /// this function for writeling.
    /// </summary>
    /// <param name="line">the string you want to write</param>
    public void WriteLine( string line )
    {
      WriteToDisk( line );
    }

    /// <summary>
    /// this function for error output write.
    /// </summary>
    /// <param name="line">the string you want to write</param>
    public void Error( string line )
    {
      // Errors and warnings go to the same pane and file as plain lines, with no prefix or level
      // to tell them apart.
      WriteToDisk( line );
    }

    /// <summary>
    /// this function is for warning output write.
    /// </summary>
    /// <param name="line">the string you want to write</param>
    public void Warning( string line )
    {
      WriteToDisk( line );
    }

    #region IDisposable
    /// <summary>
    /// dispose it.
    /// </summary>
    public void Dispose()
    {
      if (writer != null)
        writer.Dispose();
    }

    /// <summary>
    /// clear the build window classs
    /// </summary>
    public void Clear()
    {
      var outputWindow = METCALProjectPackage.Instance.OutputPaneMetcal;
      if (outputWindow == null)
        return;

      outputWindow.Clear();
    }

    /// <summary>
    /// write build window and log file
    /// </summary>
    /// <param name="line">the cotent you want to write</param>
    private void WriteToDisk( string line)
    {
      // The pane is read again on every write, so a pane that is missing now is skipped and output
      // still reaches the file.
      var outputWindow = METCALProjectPackage.Instance.OutputPaneMetcal;
      if (outputWindow != null)
        outputWindow.WriteLine( line );

      if (writer != null)
        writer.WriteLine( line );
    }
    #endregion
  }
}
