/*
 * Collects timestamped text and objects in memory, then writes them in one pass to a timestamped
 * log file and tells the user where it went. AddHeader and AddObject only append to a shared list.
 * DumpData then appends the exception text, writes strings as they are and serializes other
 * entries to JSON, and finally shows a dialog. The list stays filled after DumpData, so a later
 * call writes earlier entries again. LogError works on its own, writing one exception report to a
 * separate file and ignoring any failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;

using Selmetra.Calibration.Metcal;
using Selmetra.Calibration.Metcal.Dialogs;

namespace MetConnect.Storage
{
    public class ObjectDumper
    {
        private const string dumpFileName = "caldump";
        /// <summary>
        /// Keeps entries in the order they were added; DumpData writes strings raw and serializes
        /// everything else to JSON.
        /// </summary>
        private List<Object> DumpList = new List<Object>();
        /// <summary>
        /// The two trailing line breaks leave a blank line between the header and the content after
        /// it.
        /// </summary>
        private string headerTemplate = "================= {0} =================" + System.Environment.NewLine + System.Environment.NewLine;

        public void AddHeader( string headerString )
        {
            string dateString = System.Environment.NewLine + System.Environment.NewLine + System.DateTime.Now.ToShortDateString( ) + " " + System.DateTime.Now.ToLongTimeString( ) + System.Environment.NewLine;

            DumpList.Add( dateString + string.Format( headerTemplate, headerString ) );
        }

        public void AddObject( object obj )
        {
            string dateString = System.DateTime.Now.ToShortDateString( ) + " " + System.DateTime.Now.ToLongTimeString( ) + System.Environment.NewLine;

            DumpList.Add( dateString );
            // A null object is still added here, but DumpData skips it, so only its date line
            // appears.
            DumpList.Add( obj );
        }

        public void DumpData( Exception e, bool error )
        {
            string stringData = string.Empty;
            string dirPath    = MetcalPath.LogFilesPath( );

            // The name is precise to the second, so two dumps within one second target the same
            // file and the later write replaces the earlier.
            string timeStamp = "_" + System.DateTime.Now.ToString( "yyyyMMdd__HHmmss" );
            FileInfo dumpFile = new FileInfo( Path.Combine( dirPath , dumpFileName + timeStamp + ".log" ));

            if( !Directory.Exists( dirPath ) )
            {
                Directory.CreateDirectory( dirPath );
            }

            // With a null exception, only a line break is added after the date line.
            AddObject( e?.ToString( ) + System.Environment.NewLine );

            foreach( var obj in DumpList )
            {
                if( obj != null )
                {
                    // The exact type check means only System.String entries are written verbatim,
                    // with no separator added.
                    if( obj.GetType( ) == typeof( string ) )
                    {
                        stringData += obj?.ToString( );
                    }
                    else
                    {
                        JavaScriptSerializer serializer = new JavaScriptSerializer( );

                        // Raised to the maximum so that large objects don't fail the serializer's
                        // default length limit.
                        serializer.MaxJsonLength = Int32.MaxValue;
                        stringData                += serializer.Serialize( obj ) + System.Environment.NewLine;
                    }
                }
            }

            File.WriteAllText( dumpFile.FullName , stringData );

            if( error == true )
            {
                MCMessageBox.ShowErrorDialog( string.Format( Zaltevik.i18n.L.Instance.__( "FAILED_SAVING_CAL_DATA" )
                                                           , dumpFile.FullName ) );
            }
            else
            {
                MCMessageBox.ShowDialog( string.Format( Zaltevik.i18n.L.Instance.__( "DATA_WRITTEN_TO_FILE" ), dumpFile.FullName ) );
            }
        }

        public void LogError( Exception ex, string reason )
        {
            // Any failure here, including a null ex, is caught and ignored, so no file or dialog
            // appears.
            try
            {
                string dirPath = MetcalPath.LogFilesPath( );

                string timeStamp = "_" + System.DateTime.Now.ToString( "yyyyMMdd__HHmmss" );
                FileInfo logFile = new FileInfo( Path.Combine( dirPath, "metcalruntime" + timeStamp + "_exceptions.log" ) );

                string errorString = reason + System.Environment.NewLine;

                errorString += ex.Message + System.Environment.NewLine;

                if( ex.InnerException != null)
                {
                    errorString += ex.InnerException.Message + System.Environment.NewLine;
                }

                if( ex.StackTrace != null )
                {
                    errorString += ex.StackTrace + System.Environment.NewLine;
                }

                File.WriteAllText( logFile.FullName, errorString );

                MCMessageBox.ShowErrorDialog( string.Format( Zaltevik.i18n.L.Instance.__( "ERROR_WRITTEN_TO_FILE" )
                                                           , logFile.FullName ) );
            }
            catch
            {
            }
        }
    }
}
