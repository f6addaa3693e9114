/*
 * Carries one progress message, which Component raises through its ProcessComponent event while
 * working.
 */
using System;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    public class ProcessComponentEventArgs : EventArgs
    {
        public string Message { get; set; }

        public ProcessComponentEventArgs(string message)
        {
            Message = message;
        }
    }
}
