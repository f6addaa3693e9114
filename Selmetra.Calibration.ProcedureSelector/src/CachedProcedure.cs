/*
 * Holds one procedure's metadata as seventeen strings and converts it to and from a single
 * tab-separated line of the on-disk procedures cache. An instance is filled either from a
 * Procedure, taking the .pro file's last write time as its update stamp, or from a cache line
 * through DeSerialize. When built from a cache line with validateOnLoad set, VerifyCacheIsValid
 * checks the stamp, directory and file against the disk and can mark the entry stale. Serialize
 * and DeSerialize must keep the same column order, since fields are matched only by position.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace Selmetra.Calibration.ProcedureSelector
{
    /// <summary>
    /// Used to contain a single procedure's cache information
    /// </summary>
    internal class CachedProcedure
    {
        // offline cache
        string adjustmentThreshold;
        string configuration;
        string detailsProcedureProcedureList;
        string detailsProcedureStandardsList;
        string detailsProcedureSubProcedureList;
        string headerSize;
        string isCompiled;
        string isExecutable;
        string metCalVersion;
        string numberOfLines;
        string numberOfTests;
        string procedureAuthor;
        string procedureDate;
        string procedureRevision;
        string procedureVersion;
        string proFilePath;
        string updateDateTime;
        // runtime
        bool validateOnLoad;
        /// <summary>
        /// Starts false and is only ever set to true, by VerifyCacheIsValid, so an entry built from
        /// a Procedure or loaded without validation is never stale.
        /// </summary>
        bool isStale;

        /// <summary>
        /// A default initializer
        /// </summary>
        internal CachedProcedure()
        {
        }

        /// <summary>
        /// Initialize the instance based on a cache line
        /// </summary>
        /// <param name="cacheLine">A line from the cache</param>
        /// <param name="validateOnLoad">set true to do cache validation</param>
        internal CachedProcedure( string cacheLine, bool validateOnLoad )
            : this()
        {
            // Must be assigned before DeSerialize, which reads this flag to decide whether to
            // check the entry against the disk.
            this.validateOnLoad = validateOnLoad;

            // The bool result is discarded, so a malformed line still yields an instance: fields
            // assigned before the failure keep their values and the rest stay null.
            DeSerialize( cacheLine );
        }

        /// <summary>
        /// Initialize an instance based on a procedure
        /// </summary>
        /// <param name="proc">the MetCal procedure</param>
        internal CachedProcedure( Procedure proc )
            : this()
        {
            // The result is discarded. AdjustmentThreshold, IsCompiled, IsExecutable,
            // NumberOfLines and NumberOfTests are not filled here, so they stay null until set
            // through their properties.
            PopulateFromProcedure( proc );
        }

        internal string AdjustmentThreshold { get => adjustmentThreshold;
            set => adjustmentThreshold = value; }
        internal string Configuration { get => configuration;
            set => configuration = value; }
        internal string DetailsProcedureProcedureList { get => detailsProcedureProcedureList;
            set => detailsProcedureProcedureList = value; }
        internal string DetailsProcedureStandardsList { get => detailsProcedureStandardsList;
            set => detailsProcedureStandardsList = value; }
        internal string DetailsProcedureSubProcedureList { get => detailsProcedureSubProcedureList;
            set => detailsProcedureSubProcedureList = value; }
        internal string HeaderSize { get => headerSize;
            set => headerSize = value; }
        internal string IsCompiled { get => isCompiled;
            set => isCompiled = value; }
        internal string IsExecutable { get => isExecutable;
            set => isExecutable = value; }
        internal string MetCalVersion { get => metCalVersion;
            set => metCalVersion = value; }
        internal string NumberOfLines { get => numberOfLines;
            set => numberOfLines = value; }
        internal string NumberOfTests { get => numberOfTests;
            set => numberOfTests = value; }
        internal string ProcedureAuthor { get => procedureAuthor;
            set => procedureAuthor = value; }
        internal string ProcedureDate { get => procedureDate;
            set => procedureDate = value; }
        internal string ProcedureRevision { get => procedureRevision;
            set => procedureRevision = value; }
        internal string ProcedureVersion { get => procedureVersion;
            set => procedureVersion = value; }
        internal string ProFilePath { get => proFilePath;
            set => proFilePath = value; }
        internal string UpdateDateTime { get => updateDateTime;
            set => updateDateTime = value; }
        internal bool ValidateOnLoad { get => validateOnLoad;
            set => validateOnLoad = value; }
        internal bool IsStale { get => isStale; }

        /// <summary>
        /// Joins all seventeen fields with tabs, in the column order DeSerialize reads, with no
        /// trailing tab; a null field becomes an empty column, so a fresh instance serializes to
        /// sixteen tabs. A value that itself contains a tab would add a column and shift every
        /// later field on reading.
        /// </summary>
        internal string Serialize()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append( adjustmentThreshold );
            sb.Append( '\t' );
            sb.Append( configuration );
            sb.Append( '\t' );
            sb.Append( detailsProcedureProcedureList );
            sb.Append( '\t' );
            sb.Append( detailsProcedureStandardsList );
            sb.Append( '\t' );
            sb.Append( detailsProcedureSubProcedureList );
            sb.Append( '\t' );
            sb.Append( headerSize );
            sb.Append( '\t' );
            sb.Append( isCompiled );
            sb.Append( '\t' );
            sb.Append( isExecutable );
            sb.Append( '\t' );
            sb.Append( metCalVersion );
            sb.Append( '\t' );
            sb.Append( numberOfLines );
            sb.Append( '\t' );
            sb.Append( numberOfTests );
            sb.Append( '\t' );
            sb.Append( procedureAuthor );
            sb.Append( '\t' );
            sb.Append( procedureDate );
            sb.Append( '\t' );
            sb.Append( procedureRevision );
            sb.Append( '\t' );
            sb.Append( procedureVersion );
            sb.Append( '\t' );
            sb.Append( proFilePath );
            sb.Append( '\t' );
            sb.Append( updateDateTime );

            return sb.ToString();
        }

        /// <summary>
        /// Splits on tabs and assigns columns 0 to 16 by position, ignoring any extra columns. A
        /// line with fewer than seventeen columns throws at the first missing index after the
        /// earlier fields are already overwritten, and the catch turns that into false. Exceptions
        /// from validation end the same way.
        /// </summary>
        internal bool DeSerialize( string cacheLine )
        {
            try
            {
                var cacheValues = cacheLine.Split( '\t' );

                adjustmentThreshold = cacheValues[ 0 ];
                configuration = cacheValues[ 1 ];
                detailsProcedureProcedureList = cacheValues[ 2 ];
                detailsProcedureStandardsList = cacheValues[ 3 ];
                detailsProcedureSubProcedureList = cacheValues[ 4 ];
                headerSize = cacheValues[ 5 ];
                isCompiled = cacheValues[ 6 ];
                isExecutable = cacheValues[ 7 ];
                metCalVersion = cacheValues[ 8 ];
                numberOfLines = cacheValues[ 9 ];
                numberOfTests = cacheValues[ 10 ];
                procedureAuthor = cacheValues[ 11 ];
                procedureDate = cacheValues[ 12 ];
                procedureRevision = cacheValues[ 13 ];
                procedureVersion = cacheValues[ 14 ];
                proFilePath = cacheValues[ 15 ];
                updateDateTime = cacheValues[ 16 ];

                if (validateOnLoad )
                {
                    VerifyCacheIsValid();
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Marks the entry stale at the first failed check: the stamp does not parse as a date, the
        /// file's directory is not exactly the configured procedure directory (case-sensitive
        /// string comparison), the file no longer exists, or it was written more than one second
        /// after the stamp.
        /// </summary>
        private void VerifyCacheIsValid()
        {
            if ( !DateTime.TryParse( updateDateTime, out DateTime dt ) )
            {
                isStale = true;
                return;
            }

            string dir = Path.GetDirectoryName( proFilePath );

            if ( !dir.Equals( Config.Instance.ProcedureDirectory ) )
            {
                isStale = true;
                return;
            }

            FileInfo fi = new FileInfo( proFilePath );

            if (!fi.Exists )
            {
                isStale = true;
                return;
            }

            // The stamp went through DateTime.ToString and back, which drops fractions of a
            // second, so up to one second is tolerated. Example: stamp 10:00:00, file written
            // 10:00:00.7 gives 0.7 s and stays valid; written 10:00:02 gives 2 s and is stale. A
            // file older than its stamp gives a negative difference and stays valid.
            if ( ( fi.LastWriteTime - dt ).TotalSeconds > 1 )
            {
                isStale = true;
            }
        }
        

        private bool PopulateFromProcedure( Procedure proc )
        {
            try
            {
                configuration = proc.DetailsConfiguration;
                detailsProcedureProcedureList = proc.DetailsProcedureProcedureList;
                detailsProcedureStandardsList = proc.DetailsProcedureStandardsList;
                detailsProcedureSubProcedureList = proc.DetailsProcedureSubProcedureList;
                headerSize = proc.HeaderSize.ToString();
                metCalVersion = proc.MC;
                procedureAuthor = proc.DetailsProcedureAuthor;
                procedureDate = proc.DetailsProcedureDate;
                procedureRevision = proc.DetailsProcedureRevision;
                procedureVersion = proc.ProcVer;
                proFilePath = proc.FullFileName;
                FileInfo fi = new FileInfo( proc.FullFileName );
                // Formatted with the current culture, which DateTime.TryParse in
                // VerifyCacheIsValid also uses, so the stamp round-trips under one culture.
                updateDateTime = fi.LastWriteTime.ToString();

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
