using Selmetra.Calibration.Metcal.Configuration;
using Selmetra.Calibration.Encryption;
using Selmetra.Calibration.Metcal.Helpers;
using Zaltevik;
using Metcal.i18n;
using SharpHook.Native;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace Selmetra.Metcal.Editor.Project
{
  public static class CommonUtils
  {


    /// <summary>
    /// Characters invalid for the PUII to use when naming pxe files and folders.
    /// </summary>
    public static readonly char[] additionalInvalidFileNameChars = new char[] { '%', '&', '#' };
    /// <summary>
    /// Fields in this class are shared by every caller; these two are not readonly and can be
    /// changed at run time.
    /// </summary>
    public static int validFilenameLength = 255;
    public const string delim = "=============================================================================";
    /// <summary>
    /// This function is used to update the progress window.
    /// </summary>
    /// <param name="cancelWindow"> Cancel window. </param>
    /// <param name="winInfo"> Progress info. </param>
    public static void UpdateBuildStatus(CancelWindow cancelWindow, ProgressWinInfo winInfo)
    {
      EditorLogger.Log("UpdateBuildStatus: 1: " + winInfo.Progress1_Text + " 2: " + winInfo.Progress2_Text);
      // Does nothing once the window has been cancelled; the status is posted to the window's own
      // thread because it may run on a different thread from the caller.
      if (!cancelWindow.IsWindowCancelled)
      {
        cancelWindow.Dispatcher.Invoke(delegate { 
          cancelWindow.UpdateStatus(winInfo); 
        });
      }
    }


    /// <summary>
    /// This function is used to get the current date and time.
    /// </summary> 
    /// <returns> current date and time </returns>
    public static string CurrentDateTime()
    {
      return DateTime.Now.ToString( "yyyyMMdd_HHmmss" ); //underscore added between date and time.
    }

    //--------------------------------------------------------------------------
    // This function will upload the config files to the architecture's database, after the finish current build activity.
    //--------------------------------------------------------------------------
    public static void UploadConfigFilesToDB()
    {
      if (
        McEditor.PersistConfigFiles( Environment.MachineName,
          MetcalConfigurationManager.Instance.WorkstationId, CommonTools.WorkstationNotes ) != 1 )
      {
        System.Windows.MessageBox.Show( L.Instance.__( "FAILED_TOSAVE_CONFIG" ),
          L.Instance.__( "ERROR" ), MessageBoxButton.OK, MessageBoxImage.Hand );
      }
    }
    //--------------------------------------------------------------------------

    //--------------------------------------------------------------------------
    // This method checks if the directory is not a system directory like desktop etc.
    // and whether it is empty or not
    //--------------------------------------------------------------------------
    public static bool CheckDirectorySpecialOrEmptyDelete( string directoryPath )
    {
      try
      {
        // Returns true when the user cancels or anything throws, which tells the caller to stop.
        // Once the user agrees, everything in the folder is deleted for good.
        if (Directory.Exists( directoryPath ) && Directory.GetFileSystemEntries( directoryPath ).GetLength( 0 ) > 0)
        {
          if (
            System.Windows.Forms.MessageBox.Show(
              String.Format( "'{0}' is not empty, contents will be deleted if you proceed. Proceed with build?",
                directoryPath ), "MET/CAL Editor", System.Windows.Forms.MessageBoxButtons.OKCancel )
            == System.Windows.Forms.DialogResult.Cancel )
          {
            return true;
          }
          else
          {
            DeleteOutputFolder( directoryPath );
          }
        }

        // If the chosen folder does not exist yet, create it.
        while (!Directory.Exists( directoryPath ))
        {
          Directory.CreateDirectory( directoryPath );
        }
      }
      catch (Exception ex)
      {
        System.Windows.Forms.MessageBox.Show( ex.ToString() );
        return true;
      }

      return false;
    }

    //------------------------------------------------------------------------------
    // The function checks if the folder is a special folder and returns false if the
    // folder is not a special folder
    //------------------------------------------------------------------------------
    public static bool IsSpecialFolder( string folderPath )
    {
      // Compares exact paths without case, so a folder inside a special folder, or one given with
      // a trailing slash, does not count as special.
      foreach (Environment.SpecialFolder s in Enum.GetValues( typeof( Environment.SpecialFolder ) ))
      {
        if (Environment.GetFolderPath( s ).Equals( folderPath, StringComparison.InvariantCultureIgnoreCase ))
        {
          return true;
        }
      }
      return false;
    }

    //--------------------------------------------------------------------------
    public static bool checkRootDirectoryExists( string pathName )
    {
      // GetPathRoot gives an empty string for a relative path, and Directory.Exists is false for
      // it, so relative paths return false.
      string checkDirectoryPath = Path.GetPathRoot( pathName );
      // If the root drive does not exist or is not selected while entering a folder path. Make sure it is not null.
      if (!Directory.Exists( checkDirectoryPath ))
      {
        return false;
      }

      // The root drive exists. Proceed with building the project.
      return true;
    }
    //--------------------------------------------------------------------------

    //--------------------------------------------------------------------------
    public static void DeleteOutputFolder( string directoryPath )
    {
      foreach (string subfilePath in Directory.GetFileSystemEntries( directoryPath ))
      {
        if ((File.GetAttributes( (string)subfilePath ) & FileAttributes.Directory) == FileAttributes.Directory)
          Directory.Delete( subfilePath, true );
        else
          File.Delete( subfilePath );
      }
    }
    //--------------------------------------------------------------------------

    //--------------------------------------------------------------------------
    public static string ModifyLongFolderNames( string folderName, int lengthToBeStripped )
    {
      //remove the given number of trailing characters and trim the result.
      folderName = (folderName.Remove( folderName.ToString().Length - lengthToBeStripped )).Trim();
      return folderName;
    }

    public static string IncrementFolderNameIfAlreadyExist( string folderName )
    {
      //If the folder already exists then add the increment value in it.
      int increment = 0;
      string origFolder = folderName;
      // Tries name_1, name_2 and so on until one is free; for example with Out and Out_1 present
      // it returns Out_2.
      while (Directory.Exists( folderName ))
      {
        increment += 1;
        folderName = string.Format( "{0}_{1}", origFolder, increment );
      }
      return folderName;
    }

    // Add multiple items to List<T>
    public static void AddMultiple<T>(this List<T> list, params T[] elements)
    {
        list.AddRange(elements);
    }

    public static string IncrementFileNameIfAlreadyExist( string fileName )
    {
      //If the file already exists then add the increment value in it.
      int increment = 0;
      string origFile = fileName;
      string fileExtension = Path.GetExtension( fileName );
      string fileSubPath = Path.GetDirectoryName(fileName);
      while (File.Exists( fileName ))
      {
        increment += 1;
        // The suffix goes before the extension in the same folder; for example a.pxe with a.pxe
        // present gives a_1.pxe.
        fileName = string.Format( "{0}_{1}", Path.GetFileNameWithoutExtension(origFile), increment  );
        fileName += fileExtension;
        fileName = Path.Combine (fileSubPath,fileName);
      }
      return fileName;
    }

    public static string NormalizePath( string path )
    {
      // The path goes through Uri, so it must be absolute; the result is upper case with no
      // trailing separator, for comparing only.
      return Path.GetFullPath( new Uri( path ).LocalPath )
             .TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar )
             .ToUpperInvariant();
    }

    public static bool checkMD5(string filename1, string filename2)
    {
      using (FileStream fs = new FileStream(filename1, FileMode.Open, FileAccess.Read))
        using (FileStream fs2 = new FileStream(filename2, FileMode.Open, FileAccess.Read))
        {
          // The hashes are compared byte by byte over the first one's length; this assumes both
          // strings encode to the same length.
          var md5file1= System.Text.Encoding.Default.GetBytes(Encryption.ComputeMD5FromStream(fs));
          var md5file2=System.Text.Encoding.Default.GetBytes(Encryption.ComputeMD5FromStream(fs2));
          int i = 0;
          for (i = 0; i < md5file1.Length; i++)
          {
            if (md5file1[i]!= md5file2[i])
              break;
          }
          return (i == md5file1.Length);
      }
    }


  }
}
