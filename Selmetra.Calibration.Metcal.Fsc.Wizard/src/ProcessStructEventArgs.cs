/*
 * Carries one settable text message as event data for the ProcessStruct event handler type in
 * Struct.
 */
using System;
using System.Windows.Forms;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard
{
    public class ProcessStructEventArgs : EventArgs
    {
        public ProcessStructEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; set; }

    }
}
