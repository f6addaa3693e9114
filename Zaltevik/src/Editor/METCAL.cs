using System;
using Selmetra.Calibration.Metcal;

namespace Zaltevik
{
    /// <summary>
    /// Plain stand-in for the native engine's compiler, as the procedure editor uses it: a whole procedure or the buffer
    /// around one line is compiled, and errors go to McRegistry.ErrorTracker.
    /// </summary>
    public class METCAL : IDisposable
    {
        /// <summary>True once the engine has checked this build's licence; a new build resets it. This stand-in checks none, so it stays false.</summary>
        public bool LicenseChecked { get; private set; }

        public void ResetLicenseCheckFlag() => LicenseChecked = false;

        /// <summary>Compiles the procedure; false (with the errors reported) when it does not compile.</summary>
        public bool CompileProcedure(Proc proc)
        {
            if (proc == null)
            {
                return false;
            }

            if (proc.Compile(false))
            {
                return true;
            }

            McRegistry.ReportError("Procedure has no INSTRUMENT line.");
            return false;
        }

        /// <summary>Compiles the text the line belongs to; the compiled procedure, or null when it does not compile.</summary>
        public Proc CompileSingleLine(string procText, int lineNumber)
        {
            var proc = new Proc();
            proc.ReadString(procText ?? string.Empty);
            return CompileProcedure(proc) ? proc : null;
        }

        public void Dispose()
        {
        }
    }
}
