/*
 * Converts between the program's LogVerbosity and the logger library's LogMessageVerbosity,
 * matching Minimum, Normal and Detailed by name.
 */
using Selmetra.Calibration.Logger;

namespace Selmetra.Calibration.Metcal.Helpers
{
    public static class VerbosityExtensions
    {
        public static LogMessageVerbosity ToLogMessageVerbosity(this LogVerbosity verbosity)
        {
            switch (verbosity)
            {
                case LogVerbosity.Minimum:
                    return LogMessageVerbosity.Minimum;
                case LogVerbosity.Normal:
                    return LogMessageVerbosity.Normal;
                case LogVerbosity.Detailed:
                    return LogMessageVerbosity.Detailed;
            }

            // Any other value, such as an undefined number cast to the enum, maps to Normal.
            return LogMessageVerbosity.Normal;
        }

        public static LogVerbosity ToLogVerbosity(this LogMessageVerbosity verbosity)
        {
            switch (verbosity)
            {
                case LogMessageVerbosity.Minimum:
                    return LogVerbosity.Minimum;
                case LogMessageVerbosity.Normal:
                    return LogVerbosity.Normal;
                case LogMessageVerbosity.Detailed:
                    return LogVerbosity.Detailed;
            }

            // Unmatched values also fall back to Normal in this direction.
            return LogVerbosity.Normal;
        }
    }
}
