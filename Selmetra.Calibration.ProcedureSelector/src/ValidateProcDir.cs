using System.IO;
using System.Linq;

namespace Selmetra.Calibration.ProcedureSelector
{
    /// <summary>
    /// Checks of the procedure directory and of the file names built from it.
    /// </summary>
    internal class ValidateProcDir
    {
        /// <summary>
        /// Checks that the procedure directory now set in Config exists, telling the user when it
        /// does not.
        /// </summary>
        internal bool Validate()
        {
            if (Directory.Exists(Config.Instance.ProcedureDirectory))
            {
                return true;
            }

            ShowMessage.Error("Procedure directory not found:\r\n" + Config.Instance.ProcedureDirectory);
            return false;
        }

        /// <summary>
        /// A file spec is valid when it is a rooted path without characters that paths may not
        /// hold; with mustExist the file must also be there.
        /// </summary>
        internal static bool IsValidFile(string fileSpec, bool mustExist)
        {
            if (string.IsNullOrWhiteSpace(fileSpec) || fileSpec.Any(c => Path.GetInvalidPathChars().Contains(c)))
            {
                return false;
            }

            if (!Path.IsPathRooted(fileSpec))
            {
                return false;
            }

            return !mustExist || File.Exists(fileSpec);
        }
    }
}
