using System;

namespace Selmetra.Calibration.Metcal.Configuration.Exceptions
{
    /// <summary>Represents an exception that is thrown when an invalid input is provided for frequency range.</summary>
    public class FrequencyRangeInputException : Exception
    {
        /// <summary>Initializes a new instance of the <see cref="FrequencyRangeInputException"/> class.</summary>
        /// <param name="message">The error message.</param>
        public FrequencyRangeInputException(string message) : base(message)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="FrequencyRangeInputException"/> class.</summary>
        /// <param name="message">The error message.</param>
        /// <param name="ex">The inner exception.</param>
        public FrequencyRangeInputException(string message, Exception ex) : base(message, ex)
        {
        }
    }
}
