using System;
using Selmetra.Communications.Enumerations;
using Selmetra.Communications.Helpers;
using Selmetra.Communications.Interfaces;

namespace Selmetra.Communications
{
    /// <summary>
    /// This class contains the IO Query information.
    /// </summary>
    internal class IOQuery
    {
        /// <summary>
        /// Constructs an IO query instance with the specified information
        /// for the ASCII command to send, specifying the query type and
        /// a query tag.
        /// </summary>
        /// <param name="qtype">Type of query (IOQuery.QUERY, IOQuery.WRITE, or IOQuery.READ).</param>
        /// <param name="command">The ASCII string command to send to the port.</param>
        /// <param name="qtag">User defined tag for the query; may be used to identify the query when it completes.</param>
        internal IOQuery(int qtype, string command, int qtag)
        {
            // Exactly one of Command and CommandBytes is set; the other stays null so the port
            // knows whether to send text or bytes.
            Command = command;
            CommandBytes = null;
            CommandByteCount = 0;
            ResponseArray = null;
            Type = qtype;
            Tag = qtag;
            // DateTime.MinValue marks a time that has not been recorded yet; the port fills these
            // in as the query runs.
            TimeStart = DateTime.MinValue;
            TimeEnd = DateTime.MinValue;
            TimeCall = DateTime.MinValue;
            // The task is attached later by the port. Until then ResponseAsString, AbortRetry and
            // AbortAll would throw on the null Task.
            Task = null;
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Constructs an IO query instance with the specified information
        /// for the binary command to send, specifying the query type and
        /// a query tag.
        /// </summary>
        /// <param name="qtype">Type of query (IOQuery.QUERY, IOQuery.WRITE, or IOQuery.READ).</param>
        /// <param name="commandBytes">Byte array command to send to the port.</param>
        /// <param name="count">Number of bytes in the command to send.</param>
        /// <param name="qtag">User defined tag for the query; may be used to identify the query when it completes.</param>
        internal IOQuery(int qtype, byte[] commandBytes, int count, int qtag)
        {
            Command = null;
            CommandBytes = commandBytes;
            // The count may be smaller than the array length, so only the first count bytes are
            // meant to be sent.
            CommandByteCount = count;
            ResponseArray = null;
            Type = qtype;
            Tag = qtag;
            TimeStart = DateTime.MinValue;
            TimeEnd = DateTime.MinValue;
            TimeCall = DateTime.MinValue;
            Task = null;
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// The command to send to the port in string form.
        /// This will be null if a binary command is being sent.
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// The command to send to the port in byte array form.
        /// This will be null if an ASCII command string is being sent.
        /// </summary>
        public byte[] CommandBytes { get; set; }

        /// <summary>
        /// The number of bytes in the command (CommandBytes)
        /// to be sent to the port.
        /// </summary>
        public int CommandByteCount { get; set; }

        /// <summary>
        /// A user-specified tag attached to the query.
        /// The tag is not interpretted by the communication
        /// port framework.
        /// </summary>
        public int Tag { get; set; }

        /// <summary>
        /// Returns the port response to the query in string form.
        /// Only valid if the query has completed.
        /// </summary>
        public string ResponseAsString
        {
            // Valid only after the port has set Task and ResponseArray on completion.
            get
            {
                // This property makes a call to the parent port, because
                // it knows the terminator that must be stripped from the
                // end of the query response.
                return Task.Parent.ByteArrayToString(ResponseArray, Status == -3);
            }
        }

        /// <summary>
        /// Returns the port response to the query in byte array form.
        /// Only valid if the query has completed.
        /// </summary>
        public byte[] ResponseAsByteArray
        {
            get { return ResponseArray; }
        }

        /// <summary>
        /// Final status of the completed query.
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// An other date time for when the query was called.
        /// </summary>
        public DateTime TimeCall { get; set; }

        /// <summary>
        /// A date time for when communications with the port began.
        /// </summary>
        public DateTime TimeStart { get; set; }

        /// <summary>
        /// A date time for when communications with the port completed.
        /// </summary>
        public DateTime TimeEnd { get; set; }

        /// <summary>
        /// Query type: Send or query.
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// The byte response array from the query received from the response port.
        /// </summary>
        protected internal Byte[] ResponseArray;

        /// <summary>
        /// The task used for queries during this method call.
        /// </summary>
        internal CommunicationPort.IOTask Task;

        /// <summary>
        /// An error code returned from the communications instrument specific port hardware.
        /// </summary>
        public int ErrorCode;

        /// <summary>
        /// An error message returned from the communications instrument specific port hardware.
        /// </summary>
        public string ErrorMessage;

        /// <summary>
        /// Aborts the current port query, sets task Abort property true.
        /// The task will end.
        /// </summary>
        public void AbortRetry()
        {
            // This only sets a flag. The task stops at its next check of Abort, not at once.
            Task.Abort = true;
        }

        /// <summary>
        /// Aborts all requests of the parent port.
        /// </summary>
        public void AbortAll()
        {
            // This reaches every pending task of the owning port, not just this query.
            Task.Parent.AbortAllTasks();
        }
    }
}
