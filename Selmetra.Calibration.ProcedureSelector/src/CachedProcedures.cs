/*
 * Keeps the single in-memory procedures cache, a SortedList keyed by each entry's .pro file path,
 * and moves it to and from procedures.cache in the configured procedure directory. ReadCache
 * replaces the contents from the file, WriteCache rewrites the whole file from the contents in key
 * order, and AddProcedure and RemoveProcedure change entries and set IsDirty.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Linq;

namespace Selmetra.Calibration.ProcedureSelector
{
    internal class CachedProcedures: SortedList<string,CachedProcedure>
    {
        static readonly CachedProcedures instance = new CachedProcedures();
        // set whenever the cache content changes
        bool isDirty;

        /// <summary>
        /// An explicit static constructor keeps the runtime from creating instance before the class
        /// is first used.
        /// </summary>
        static CachedProcedures() { }

        private CachedProcedures() { }
        
        internal static CachedProcedures Instance
        {
            get => instance;
        }

        internal void DeleteCache()
        {
            try
            {
                File.Delete( Path.Combine( Config.Instance.ProcedureDirectory, "procedures.cache" ) );
            }
            catch
            {
            }
        }

        internal void ReadCache( bool validateOnLoad )
        {
            Clear();

            string fileSpec = Path.Combine( Config.Instance.ProcedureDirectory, "procedures.cache" );

            if (!ValidateProcDir.IsValidFile( fileSpec, true ) )
            {
                return;
            }

            var cacheStringArray = File.ReadAllLines( fileSpec );

            foreach( string line in cacheStringArray )
            {
                // Lines with fewer than 17 tab-separated fields are incomplete and are skipped.
                if ( line.Split( '\t' ).Length < 17 )
                {
                    continue;
                }

                CachedProcedure cp = new CachedProcedure( line, validateOnLoad );
                
                // SortedList.Add throws on a repeated key, so only the first line for a path is
                // kept; stale entries are dropped here and so are left out of the file at the next
                // WriteCache.
                if ( FindProcedureCache( cp.ProFilePath ) == null && !cp.IsStale )
                {
                    Add( cp.ProFilePath, cp );
                }

                // Lets the UI process pending messages between lines while a large cache loads.
                Application.DoEvents();
            }
        }

        internal bool WriteCache()
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                foreach( var kvp in this )
                {
                    sb.AppendLine( kvp.Value.Serialize() );
                }

                File.WriteAllText( Path.Combine( Config.Instance.ProcedureDirectory, "procedures.cache" ), sb.ToString() );

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Scans every value linearly with exact, case-sensitive comparison of ProFilePath and
        /// returns the first match or null.
        /// </summary>
        internal CachedProcedure FindProcedureCache( string fullFileName )
        {
            if ( Count == 0 )
            {
                return null;
            }

            var query = from c in Values
                        where c.ProFilePath == fullFileName
                        select c;

            if ( query.Count() == 0 )
            {
                return null;
            }

            return query.First();
        }

        internal void AddProcedure(CachedProcedure cp)
        {
            // SortedList.Add throws ArgumentException if this path is already cached.
            Add( cp.ProFilePath, cp );
            IsDirty = true;
        }

        internal void RemoveProcedure( string profilePath )
        {
            // Removing a path that is not present does nothing, yet IsDirty is still set.
            Remove( profilePath );
            IsDirty = true;
        }

        internal bool IsDirty { get => isDirty; private set => isDirty = value; }
    }
}
