/*
 * Exposes one Procedure from the loaded list as read-only IProcedure properties, together with the
 * instrument line that found it. Every property except SelectedInstrumentLine reads straight
 * through to the wrapped Procedure on each call, so it reflects that object's current state.
 */
using System.Collections.Generic;


namespace Selmetra.Calibration.ProcedureSelector
{
    public class ProcedureProxy : IProcedure
    {
        /// <summary>
        /// Null after the parameterless constructor, and every forwarding property then throws
        /// NullReferenceException.
        /// </summary>
        Procedure p;

        public ProcedureProxy()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcedureProxy"/> class.
        /// </summary>
        /// <param name="selectedInstrumentLine">The selected instrument line.</param>
        /// <param name="p">The procedure.</param>
        public ProcedureProxy(string selectedInstrumentLine, Procedure p)
            : this()
        {
            // Kept as passed; FindProFile compares case-insensitively, so its case may differ from
            // the procedure's own line.
            this.selectedInstrumentLine = selectedInstrumentLine;
            this.p = p;
        }

        /// <summary>
        /// Instrument tag name.
        /// </summary>
        public string Instrument
        {
            get
            {
                return p.InstrumentLine1;
            }
        }

        /// <summary>
        /// Procedure name.
        /// </summary>
        public string Pro
        {
            get
            {
                return p.FileName;
            }
        }

        /// <summary>
        /// List of references.
        /// </summary>
        public string References
        {
            get
            {
                return p.PipedReferences;
            }
        }

        /// <summary>
        /// Procedure author.
        /// </summary>
        public string Author
        {
            get
            {
                return p.DetailsProcedureAuthor;
            }
        }

        /// <summary>
        /// Procedure revision.
        /// </summary>
        public string Rev
        {
            get
            {
                return p.DetailsProcedureRevision;
            }
        }

        public string Date
        {
            get
            {
                return p.DetailsProcedureDate;
            }
        }

        public string MC
        {
            get
            {
                return p.MetCalVersion;
            }
        }

        public string ProcVer
        {
            get
            {
                return p.DetailsProcedureVersion;
            }
        }

        public string InstrumentLines
        {
            get
            {
                // Pipe-joined lines of the procedure; for child items without children,
                // LoadProcedures copies these from the parent.
                return p.PipedInstrumentLines;
            }

        }

        public bool Hidden
        {
            get
            {
                return (p.IsStateHidden);
            }
        }

        public string FullFileName
        {
            get
            {
                return p.FullFileName;
            }
        }

        public string SelectedInstrumentLine
        {
            get
            {
                return this.selectedInstrumentLine;
            }
        }
        /// <summary>
        /// Empty unless set by the two-argument constructor.
        /// </summary>
        string selectedInstrumentLine = string.Empty;
    }
}
