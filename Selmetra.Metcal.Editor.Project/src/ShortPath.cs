namespace Selmetra.Metcal.Editor.Project
{
   using System;
   using System.Runtime.InteropServices;
   using System.Text;

   /// <summary>
   /// Contains helper methods to deal with short paths    
   /// </summary>
   public static class ShortPath
   {
      [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
      private static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)] string path, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder shortPath, int shortPathLength);

      /// <summary>
      /// Convert a long path to the 8.3 alias version 
      /// </summary>
      public static string GetShortPath(string path)
      {
         // The buffer holds 255 characters. If the short path is longer, or the path does not
         // exist, the call fails and an empty string is returned.
         StringBuilder shortPath = new StringBuilder(255);
         GetShortPathName(path, shortPath, shortPath.Capacity);
         return shortPath.ToString();
      }
   }
}
