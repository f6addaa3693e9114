namespace Selmetra.Calibration.Logger
{
    using System;

    /// <summary>
    /// Interface ISelmetraLogger
    /// </summary>
    public interface ISelmetraLogger
    {        
        /// <summary>
        /// Gets or sets a value indicating whether to use UTC time. This setting will change the timestamp for the log entries.
        /// </summary>
        /// <value><c>true</c> if use UTC; otherwise, <c>false</c>.</value>
        bool UseUTC { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating the log entries' flush interval in milliseconds.
        /// </summary>
        /// <remarks>The smallest value is 100 milliseconds. Values less than 100 will be set to 100.</remarks>
        /// <value>The flush interval in milliseconds.</value>
        int FlushInterval { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether logging is enabled.
        /// </summary>
        /// <value><c>true</c> if the logger is enabled; otherwise, <c>false</c>.</value>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the verbosity.
        /// </summary>
        /// <value>The verbosity.</value>
        /// <remarks>Default value is LogMessageVerbosity.Normal.</remarks>
        /// <seealso cref="LogMessageVerbosity">. </seealso>
        LogMessageVerbosity Verbosity { get; set; }
        
        /// <summary>
        /// Gets or sets the age of the log files.
        /// </summary>
        /// <value>The maximum number of days.</value>
        /// <remarks>The default value is 7 days.</remarks>
        int MaximumDays { get; set; }
        
        /// <summary>
        /// Gets the log directory.
        /// </summary>
        /// <value>The log directory.</value>
        string LogDirectory { get; }

        /// <summary>
        /// Flushes this instance.
        /// </summary>
        void Flush();

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="loggingLevel">The verbosity of the log message. Default value is LogMessageVerbosity.Normal.</param>
        void Log(string message, LogMessageVerbosity loggingLevel = LogMessageVerbosity.Normal);
               
        /// <summary>
        /// Logs the specified exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="logStackTrace">if set to <c>true</c> the stack trace will be logged. Default value is true.</param>
        void Log(Exception ex, bool logStackTrace = true);
        
        /// <summary>
        /// Sets the directory where the log file will be saved. This path will be pu into
        /// the log directory property;
        /// </summary>
        /// <param name="path">The directory path as a string.</param>
        void SetLogDirectory(string path);
        
        /// <summary>
        /// Sets the name of the log file.
        /// </summary>
        /// <param name="name">The log's name.</param>
        void SetLogName(string name);
        
        /// <summary>
        /// Sets the log identifier.
        /// </summary>
        /// <param name="id">The log identifier.</param>
        void SetLogId(string id);

        /// <summary>
        /// Clear out the logs that are older than the maximum log age.
        /// </summary>
        /// <param name="clearAllFiles">if set to <c>true</c> then all files in the log directory will be cleared; otherwise, logs matching pattern "name_*.log." will be cleared.</param>
        /// <remarks>Default value for clearAllFiles is false.</remarks>
        void ClearLogs(bool clearAllFiles = false);

        /// <summary>
        /// Gets or sets the maximum size in bytes that the log file can grow to before a new suffixed log file will be created.
        /// </summary>
        /// <value>The size limit in bytes.</value>
        int LogFileSizeLimitBytes { get; set; }


    }
}
