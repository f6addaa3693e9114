/*
 * Defines an event-argument type that adds no data to EventArgs.
 */
using System;

namespace Selmetra.Calibration.Metcal.Instruments
{
    class UploadConfigFilesEventArgs : EventArgs
    {
    }
}
