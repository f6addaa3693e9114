/*
 * String helpers for shortening paths, trimming at NUL characters, taking prefixes and
 * reformatting dash-separated dates, plus a lookup from a ListViewItem to its Procedure through
 * the index in its Tag. Most string helpers return their input unchanged when the pattern they
 * handle is absent or parsing fails.
 */
using System.Linq;
using System.Windows.Forms;

namespace Selmetra.Calibration.ProcedureSelector
{
    static class Extensions
    {
        /// <summary>
        /// Repeatedly replaces the longest folder segment (first one on ties, never the last
        /// segment) with "..." and merges adjacent "..." segments. Example, max 25:
        /// "C:\Procedures\Calibration\meter.pro" (35) becomes "C:\Procedures\...\meter.pro" (27),
        /// then "C:\...\...\meter.pro", merged to "C:\...\meter.pro" (16). Stops when a pass
        /// changes nothing, so a long file name can leave the result over maxLength.
        /// </summary>
        internal static string TruncatePathToLength( this string str, int maxLength )
        {
            while ( str.Contains( "\\" ) && str.Length > maxLength )
            {
                string[] parts = str.Split( '\\' );

                int longestStringLength = 0;
                int longestStringIndex = -1;

                for ( int i = 0; i < parts.Length - 1; i++ )
                {
                    if ( parts[ i ].Length > longestStringLength )
                    {
                        longestStringLength = parts[ i ].Length;
                        longestStringIndex = i;
                    }
                }

                if ( longestStringIndex < 0 )
                {
                    break;
                }

                parts[ longestStringIndex ] = "...";

                string truncated = string.Join( "\\", parts ).Replace( "\\...\\...", "\\..." );

                if ( truncated == str )
                {
                    break;
                }

                str = truncated;
            }

            return str;
        }

        /// <summary>
        /// Returns the text before the first NUL, which is empty when the string starts with one.
        /// </summary>
        internal static string LeftOfNull( this string str )
        {
            if ( str.Contains( '\0' ) )
            {
                return str.Substring( 0, str.IndexOf( '\0' ) );
            }

            return str;
        }

        /// <summary>
        /// Strips only leading NULs and always keeps at least one character: "\0\0abc" gives "abc",
        /// "\0\0" gives "\0", and "ab\0c" is returned unchanged.
        /// </summary>
        internal static string RightOfNull( this string str )
        {
            if ( str.Contains( '\0' ) )
            {
                while ( str[ 0 ] == '\0' && str.Length > 1 )
                {
                    str = str.Substring( 1 );
                }

                return str;
            }

            return str;
        }

        /// <summary>
        /// Returns the first numberOfCharacters characters, or the whole string when it is shorter;
        /// a negative count makes Substring throw.
        /// </summary>
        internal static string Left( this string str, int numberOfCharacters )
        {
            if ( str.Length >= numberOfCharacters )
            {
                return str.Substring( 0, numberOfCharacters );
            }

            return str;
        }

        /// <summary>
        /// Only strings with a dash are parsed: year-month-day, or with a colon year-month-day
        /// followed by one space and hour:minute:second. Any parse or range failure, such as two
        /// spaces before the time, returns the input unchanged; success is formatted with the
        /// current UI culture's general pattern.
        /// </summary>
        internal static string ToCurrentDateFormat( this string str )
        {
            if ( str.Contains( '-' ) )
            {
                try
                {
                    System.DateTime dateTime;
                    if ( !str.Contains( ':' ) )
                    {
                        var dateStrArray = str.Trim().Split( '-' );
                        dateTime = new System.DateTime( int.Parse( dateStrArray[ 0 ] ), int.Parse( dateStrArray[ 1 ] ), int.Parse( dateStrArray[ 2 ] ) );
                    }
                    else
                    {
                        var dateParts = str.Trim().Split( '-' );
                        var dd = dateParts[ 2 ].Split( ' ' );
                        var time = dd[ 1 ].Split( ':' );

                        dateTime = new System.DateTime( int.Parse( dateParts[ 0 ] ),
                                                int.Parse( dateParts[ 1 ] ),
                                                int.Parse( dd[ 0 ] ),
                                                int.Parse( time[ 0 ] ),
                                                int.Parse( time[ 1 ] ),
                                                int.Parse( time[ 2 ] ) );
                    }
                    return dateTime.ToString( System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat );
                }
                catch
                {
                    return str;
                }
            }

            return str;
        }

        internal static Procedure GetProcedure( this ListViewItem lvi )
        {
            if (! GetProcedureIndex( lvi, out int index ) )
            {
                return null;
            }

            return Procedures.Instance[ index ];
        }

        /// <summary>
        /// Succeeds only when the item and its Tag exist and the Tag's text parses as an int;
        /// otherwise index stays -1.
        /// </summary>
        private static bool GetProcedureIndex( ListViewItem lvi, out int index )
        {
            index = -1;

            if ( lvi == null )
            {
                return false;
            }

            if ( lvi.Tag == null )
            {
                return false;
            }

            int temp = -1;

            if ( !int.TryParse( lvi.Tag.ToString(), out temp ) )
            {
                return false;
            }

            index = temp;
            return true;
        }
    }
}
