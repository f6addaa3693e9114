/*
 * Adapts Caliburn.Micro's ILog interface to MCLogger, so that the framework's logging lands in the
 * application log. Exceptions go straight to MCLogger with its true flag. Info and Warn messages
 * are built with string.Format, prefixed with "Caliburn: " and logged at Detail verbosity, so
 * warnings look the same as info in the log.
 */
using System;
using Selmetra.Calibration.Metcal.Helpers;
using Caliburn.Micro;

namespace Selmetra.Calibration.Metcal
{
    internal class CaliburnLogger : ILog
    {
        private readonly Type _type;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CaliburnLogger( Type type )
        {
            _type = type;
        }

        public void Error( Exception ex )
        {
            MCLogger.Log( ex, true );
        }

        /// <summary>
        //  Log an informational message.
        /// </summary>
        public void Info( string format, params object[] args )
        {
            // The format string and args must match: a placeholder such as {1} with only one
            // argument makes string.Format throw before anything is logged.
            MCLogger.Log( "Caliburn: " + string.Format( format, args ), LogVerbosity.Detail );
        }

        /// <summary>
        //  Log a warning.
        /// </summary>
        public void Warn( string format, params object[] args )
        {
            MCLogger.Log( "Caliburn: " + string.Format( format, args ), LogVerbosity.Detail );
        }
    }
}
