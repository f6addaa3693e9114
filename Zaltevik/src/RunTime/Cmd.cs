using System;
using System.Linq;

namespace Zaltevik
{
    /// <summary>
    /// The runtime's command line: <c>-n &lt;asset&gt;</c>, <c>-p &lt;pxe file&gt;</c>,
    /// <c>-w &lt;work order&gt;</c>, <c>-t &lt;procedure type UID&gt;</c> and the logon
    /// <c>/@LA&lt;user&gt;:&lt;password&gt;</c> (read by RunTime.DbOn). Read once from the process's
    /// arguments; Clear forgets the run request (a new user logs in), Parse replaces it. The Trace
    /// switches are set by the editor before it runs a procedure.
    /// </summary>
    public static partial class Cmd
    {
        static Cmd()
        {
            Parse(Environment.GetCommandLineArgs().Skip(1).ToArray());
        }

        public static string Asset { get; private set; }
        public static string Pxe { get; private set; }
        public static string WorkOrder { get; private set; }
        public static string TypeProcedureDefaultUID { get; private set; }

        public static bool TraceAcc { get; set; }
        public static bool TraceIeee { get; set; }
        public static bool TraceSerial { get; set; }
        public static bool TraceVisa { get; set; }
        public static bool TraceSrq { get; set; }
        public static bool TraceClear { get; set; }
        public static bool TraceReset { get; set; }
        public static bool TracePostTest { get; set; }
        public static bool TraceRun { get; set; }

        /// <summary>Reads the switches of args; a switch without a value, or an unknown one, is skipped.</summary>
        public static void Parse(string[] args)
        {
            Clear();
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i].ToLowerInvariant())
                {
                    case "-n": Asset = value; i++; break;
                    case "-p": Pxe = value; i++; break;
                    case "-w": WorkOrder = value; i++; break;
                    case "-t": TypeProcedureDefaultUID = value; i++; break;
                }
            }
        }

        /// <summary>Forgets the asset, procedure and work order asked for on the command line.</summary>
        public static void Clear()
        {
            Asset = null;
            Pxe = null;
            WorkOrder = null;
            TypeProcedureDefaultUID = null;
        }
    }
}
