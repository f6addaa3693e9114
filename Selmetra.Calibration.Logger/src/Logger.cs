namespace Selmetra.Calibration.Logger
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Timers;

    /// <summary>
    /// A logging class that logs to a specified directory.
    /// </summary>
    /// <seealso cref="ISelmetraLogger" />
    public class Logger : ISelmetraLogger
    {
        /// <summary>
        /// The default directory
        /// </summary>
        private string _logDirectory;
        
        /// <summary>
        /// The default filename
        /// </summary>
        private const string DEFAULT_FILENAME = "log";

        /// <summary>
        /// The file ext
        /// </summary>
        private const string FILE_EXT = "log";
        
        /// <summary>
        /// The log file maximum age days
        /// </summary>
        private const int LOG_FILE_MAX_AGE_DAYS = 7;
        
        /// <summary>
        /// The log file size limit in bytes
        /// 104857600 bytes / 1MB = 100MB
        /// </summary>
        private const int LOG_FILE_SIZE_LIMIT_BYTES = 104857600;

        /// <summary>
        /// The current file specifier.
        /// </summary>
        private string _currentFileSpec = string.Empty;

        /// <summary>
        /// The log file suffix.
        /// </summary>
        private int _logFileSuffix = 0;

        /// <summary>
        /// The log entries
        /// </summary>
        private readonly List<string> _logEntries = new List<string>();
        
        /// <summary>
        /// The log timer
        /// </summary>
        private Timer _timer;

        /// <summary>
        /// The maximum age timer
        /// </summary>
        private Timer _maxAgeTimer;

        /// <summary>
        /// The interval in milliseconds that the log entries will be written to the log file.
        ///   <br />
        /// Default value is 1000 milliseconds.
        /// </summary>
        private int _flushIntervalmSecs = 1000;

        /// <summary>
        /// Determines whether logging is enabled.
        /// Default value is false.
        /// </summary>
        private bool _enabled = false;

        /// <summary>
        /// The log name.
        /// Default value is "log".
        /// </summary>
        private string _logName = DEFAULT_FILENAME;
        
        /// <summary>
        /// The log identifier combined with the log name to make the complete log file name.
        /// Default value is an empty string.
        /// </summary>
        private string _logId = string.Empty;
        
        /// <summary>
        /// The interval in seconds when the log file clean up will be executed.
        /// </summary>
        private readonly int _maxAgeIntervalSecs = 60 * 60;
       
        /// <summary>
        /// Lock object for writing to a log file.
        /// </summary>
        private readonly object _logFileLock = new object();

        /// <summary>
        /// Gets or sets the verbosity of the logging.
        /// </summary>
        /// <value>The verbosity.</value>
        /// <remarks>Default value is LogMessageVerbosity.Normal.</remarks>
        /// <seealso cref="LogMessageVerbosity" />
        public LogMessageVerbosity Verbosity { get; set; } = LogMessageVerbosity.Normal;

        /// <summary>
        /// Gets or sets the maximum age of the log files measured in number of days.
        /// </summary>
        /// <remarks>Default value is 7 days.</remarks>
        /// <value>The maximum number of days.</value>
        public int MaximumDays { get; set; } = LOG_FILE_MAX_AGE_DAYS;

        /// <summary>
        /// Gets or sets the maximum size in bytes that the log file can grow to before a new suffixed log file will be created.
        /// </summary>
        /// <value>The size limit in bytes.</value>
        public int LogFileSizeLimitBytes { get; set; } = LOG_FILE_SIZE_LIMIT_BYTES;

        /// <summary>
        /// Initializes a new instance of the <see cref="Logger"/> class.
        /// </summary>
        public Logger()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use UTC time. This setting will change the timestamp for the logs.
        /// </summary>
        /// <value><c>true</c> if use UTC; otherwise, <c>false</c>.</value>
        public bool UseUTC { get; set; }

        /// <summary>
        /// Gets or sets the flush interval. This controls when the log information will be updated.
        /// </summary>
        /// <value>
        /// The flush interval.
        /// </value>
        public int FlushInterval
        {
            get => _flushIntervalmSecs;
            // Values below 100 ms are raised to 100. The interval is read only when the flush
            // timer is created, so a change has no effect on a timer that is already running.
            set => _flushIntervalmSecs = value < 100 ? 100 : value;
        }

        /// <summary>
        /// Gets or sets a value determining whether the logger will log.
        /// </summary>
        public bool Enabled
        {
            get => _enabled;

            set
            {
                // Enabling starts both timers, and SetupTimer and SetupMaxAgeTimer return early if
                // a timer already exists.
                _enabled = value;
                if (_enabled)
                {
                    SetupTimer();
                    SetupMaxAgeTimer();
                }
                else
                {
                    _timer?.Dispose();
                    _timer = null;
                    _maxAgeTimer?.Dispose();
                    _maxAgeTimer = null;
                }
            }
        }

        public string LogDirectory
        {
            get
            {
                // Falls back to the temp-folder default when no directory has been set, and caches
                // the result.
                if (string.IsNullOrEmpty(_logDirectory))
                {
                    _logDirectory = GetDefaultLogDirectory();
                }
                return _logDirectory;
            }
        }

        /// <summary>
        /// Flushes this instance.
        /// </summary>
        public void Flush()
        {
            // While disabled nothing is written, and entries already buffered remain in the list.
            if (_logEntries.Count == 0 || !Enabled)
            {
                return;
            }

            try
            {
                lock (_logFileLock)
                {
                    // Entries are cleared only after the append returns. If the write throws, the
                    // buffered lines stay and are retried on the next timer tick.
                    File.AppendAllLines(GetCurrentLogFileFullName(), _logEntries, Encoding.UTF8);
                    _logEntries.Clear();
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine($"Log file exception: {ex.Message}");
            }
        }

        /// <summary>
        /// Logs the specified message.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="loggingLevel">The logging level.</param>
        public void Log(string message, LogMessageVerbosity loggingLevel = LogMessageVerbosity.Normal)
        {
            // The enum order is Detailed < Normal < Minimum. A message is kept only when its level
            // is at or above Verbosity, so Minimum messages always pass the filter.
            if (!Enabled || loggingLevel < Verbosity)
            {
                return;
            }            

            lock (_logFileLock)
            {
                // Starts the flush and cleanup timers on first use if they are not running yet.
                if (_timer == null)
                {
                    SetupTimer();
                    SetupMaxAgeTimer();
                }

                // Continuation lines are indented with tabs so multi-line messages stay visually
                // under the message column rather than the timestamp.
                var msg = message.Replace("\r\n", "\r\n\t\t\t\t");
                _logEntries.Add(GetDateTimeAsString() + "\t\t" + msg);
            }
        }

        /// <summary>
        /// Logs the specified exception.
        /// </summary>
        /// <param name="ex">Exception object.</param>
        /// <param name="logStackTrace">if set to <c>true</c> [log stack trace].</param>
        public void Log(Exception ex, bool logStackTrace = true)
        {
            // An exception with a blank message is skipped entirely, including its stack trace and
            // inner exceptions.
            if (string.IsNullOrWhiteSpace(ex.Message))
            {
                return;
            }

            // Exception text is logged at Minimum so it is recorded whatever Verbosity is set to.
            Log(ex.Message, LogMessageVerbosity.Minimum);

            if (logStackTrace && !string.IsNullOrWhiteSpace(ex.StackTrace))
            {
                    Log(ex.StackTrace, LogMessageVerbosity.Minimum);
            }

            if (!string.IsNullOrWhiteSpace(ex.InnerException?.Message))
            {
                // Recurses through the inner-exception chain. Inner exceptions are logged without
                // their stack traces.
                Log(ex.InnerException, false);
            }
        }

        /// <summary>
        /// Sets the log directory.
        /// </summary>
        /// <param name="path">The path.</param>
        public void SetLogDirectory(string path)
        {
            try
            {
                // The directory is created before it is stored, so a path that cannot be created
                // is never assigned.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                _logDirectory = path;
                _currentFileSpec = string.Empty;
            }
            catch (Exception ex)
            {
                // Any I/O or path error is rethrown wrapped, with the original exception as its
                // inner exception.
                throw new Exception("Unable to set the log directory.", ex);
            }
        }

        /// <summary>
        /// Sets the name of the log file.
        /// </summary>
        /// <param name="name">The log name.</param>
        public void SetLogName(string name)
        {
            _logName = name;
            _currentFileSpec = string.Empty;
        }

        /// <summary>
        /// Sets the log identifier.
        /// The log id is appended to the log name. This can be useful with a production run to determine which unit a log session is referencing.
        /// </summary>
        /// <param name="id">The log identifier.</param>
        public void SetLogId(string id)
        {
            _logId = id;
            _currentFileSpec = string.Empty;
        }

        /// <summary>
        /// Clears the logs.
        /// <br />
        /// Clean up older log files in the log directory with pattern "name_*.log."
        /// Older log files will have a date part in the filename and will be cleaned up if they have exceeded the maximum allowable age (7 days).
        /// </summary>
        public void ClearLogs(bool clearAllFiles = false)
        {
            Log("ClearLogs()", LogMessageVerbosity.Detailed);

            if (!string.IsNullOrEmpty(LogDirectory) && !string.IsNullOrEmpty(_logName))
            {
                // With clearAllFiles every file in the directory matches the pattern, but the age
                // test below still applies to each one.
                string search_pattern = clearAllFiles ? $"*.*" : $"{_logName}_*.log";
                var log_files = Directory.GetFiles(LogDirectory, search_pattern, SearchOption.TopDirectoryOnly);

                if (log_files != null && log_files.Length == 0)
                {
                    Log("No log files to clean up", LogMessageVerbosity.Detailed);
                    return;
                }

                int num_deleted = 0;
                foreach (var file in log_files)
                {
                    var fi = new FileInfo(file);
                    // The age test uses local time and the file's last write time, independent of
                    // UseUTC. With MaximumDays at 7, a file last written more than seven days ago
                    // is deleted.
                    if (fi.LastWriteTime < DateTime.Now.AddDays(-MaximumDays))
                    {
                        try
                        {
                            // These messages are only buffered. They reach disk on the next flush.
                            Log($"Deleting {fi.FullName}", LogMessageVerbosity.Detailed);
                            fi.Delete();
                            num_deleted++;
                        }
                        catch (Exception ex)
                        {
                            // A failed delete is reported and counted as not deleted, and the loop
                            // continues with the remaining files.
                            Console.WriteLine(ex);
                            Log($"Exception deleting {fi.FullName}: {ex.Message}", LogMessageVerbosity.Detailed);
                        }
                    }
                }

                if (num_deleted == 0)
                {
                    Log("No log files met the criteria for clean up", LogMessageVerbosity.Detailed);
                }
            }
        }

        /// <summary>
        /// Gets the default log directory. It is a selmetra folder within the machine's temp folder.
        /// </summary>
        /// <returns>System.String.</returns>
        private string GetDefaultLogDirectory()
        {
            // The default is an Selmetra folder under the user's temp path, created on demand.
            var appCompanyPath = Path.Combine(Path.GetTempPath(), "Selmetra");

            if (!Directory.Exists(appCompanyPath))
            {
                Directory.CreateDirectory(appCompanyPath);
            }

            return appCompanyPath;
        }

        /// <summary>
        /// Gets the current log file full name.
        /// </summary>
        /// <returns>System.String.</returns>
        private string GetCurrentLogFileFullName()
        {
            // The id segment is added only when an id was set, so an empty id adds no stray
            // underscore.
            var id = string.IsNullOrEmpty(_logId) ? string.Empty : $"_{_logId}";
            var datestr = GetDateAsString();
            bool needsSetup = true;
            
            if (!_currentFileSpec.Equals(string.Empty))
            {
                // A new file is chosen when the cached path lacks today's date segment, so the day
                // rolls over, or when the cached file has reached LogFileSizeLimitBytes.
                needsSetup = !_currentFileSpec.Contains($"_{datestr}") || (File.Exists(_currentFileSpec) && new FileInfo(_currentFileSpec).Length >= LogFileSizeLimitBytes);
            }

            if (needsSetup)
            {
                // The base name has no number: name, optional _id, then _yyyyMMdd and .log.
                _currentFileSpec = Path.Combine(LogDirectory, $"{_logName}{id}_{datestr}.{FILE_EXT}");
                _logFileSuffix = 0;
                string fileSpec;
                // Probes the numbered names _1, _2, … until one is missing. For example, if the
                // base file, _1 and _2 exist, the loop ends with _currentFileSpec at _2,
                // _logFileSuffix at 2 and fileSpec at the free _3.
                while (true)
                {
                    fileSpec = Path.Combine(LogDirectory, string.Format("{0}{1}_{2}_{3}.{4}", _logName, id, datestr, _logFileSuffix + 1, FILE_EXT));
                    if (!File.Exists(fileSpec))
                    {
                        break;
                    }

                    _logFileSuffix++;
                    _currentFileSpec = fileSpec;
                }

                // Logs can get large. If the first file is too big, rollover to the numbered suffixed files. 
                if (File.Exists(_currentFileSpec) && new FileInfo(_currentFileSpec).Length >= LogFileSizeLimitBytes)
                {
                    _logFileSuffix++;
                    _currentFileSpec = fileSpec;
                }
            }

            if (!File.Exists(_currentFileSpec))
            {
                // Creates the file empty so later existence and size checks find it before the
                // first append.
                File.WriteAllText(_currentFileSpec, string.Empty, Encoding.UTF8);
            }
            return _currentFileSpec;
        }

        /// <summary>
        /// Gets the date time.
        /// This function provides the date and time either in UTC or local time. The timezone offset is not provided in local time. 
        /// The default is local time.
        /// </summary>
        /// <returns>System.DateTime.</returns>
        private DateTime GetDateTime()
        {
            return UseUTC ? DateTime.UtcNow : DateTime.Now;
        }
        
        /// <summary>
        /// Gets the date time as string.
        /// </summary>
        /// <returns>System.String.</returns>
        private string GetDateTimeAsString()
        {
            // In UTC mode the timestamp carries a trailing "UTC" marker. Local timestamps carry no
            // offset.
            return !UseUTC ? GetDateTime().ToString("yyyy-MM-dd HH:mm:ss fff") : GetDateTime().ToString("yyyy-MM-dd HH:mm:ss fff UTC");
        }

        /// <summary>
        /// Gets the date as string.
        /// </summary>
        /// <returns>System.String.</returns>
        private string GetDateAsString()
        {
            // This date string names the daily file. With UseUTC set, the daily rollover happens
            // at UTC midnight rather than local midnight.
            return GetDateTime().ToString("yyyyMMdd");
        }

        /// <summary>
        /// Setups the timer.
        /// </summary>
        private void SetupTimer()
        {
            if (_timer != null)
            {
                return;
            }

            _timer = new Timer
            {
                Interval = _flushIntervalmSecs,
                Enabled = true
            };

            // Elapsed is raised on a thread-pool thread. Flush takes _logFileLock so it does not
            // interleave with Log adding entries.
            _timer.Elapsed += delegate { Flush(); };
            _timer.Start();
        }

        /// <summary>
        /// Setups the maximum age timer.
        /// </summary>
        private void SetupMaxAgeTimer()
        {
            if (_maxAgeTimer != null)
            {
                return;
            }

            _maxAgeTimer = new Timer
            {
                Interval = _maxAgeIntervalSecs * 1000,
                Enabled = true
            };

            _maxAgeTimer.Elapsed += delegate { ClearLogs(); };
            // Runs one cleanup immediately so old files are removed without waiting an hour for
            // the first tick.
            ClearLogs();
            _maxAgeTimer.Start();
        }
    }
}
