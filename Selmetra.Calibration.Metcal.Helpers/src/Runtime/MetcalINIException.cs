using System;

namespace Selmetra.Calibration.Metcal.Exceptions
{
    /// <summary>Thrown when metcal.ini cannot be used; the program then shuts down quietly.</summary>
    public class MetcalINIException : Exception
    {
        public MetcalINIException() : base("The Metcal configuration file (metcal.ini) could not be used.") { }
        public MetcalINIException(string message) : base(message) { }
        public MetcalINIException(string message, Exception inner) : base(message, inner) { }
    }
}
