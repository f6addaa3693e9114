/*
 * Keeps a list of run records and stores it in an XML file. RunHistoryWriter collects
 * RunHistoryItem objects in memory and writes them as RunHistory elements under a RunHistories
 * root. RunHistoryReader loads that same layout back into a fresh RunHistoryDocument, optionally
 * sorted newest first. Both are singletons that use the path rule in Utils.SetPathToUse, which
 * puts a default path under ProgramData in place of an empty FileName. Failures in either
 * direction are caught and reported only as a false return.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Selmetra.Calibration.Metcal.Implementations;
using Zaltevik;
using Metcal.i18n;

namespace Selmetra.Calibration.Metcal
{
    /// <summary>
    /// Groups run items under a Date string; the Members property cannot be reassigned, but the
    /// collection itself can be changed and raises change notifications.
    /// </summary>
    public class RunHistory
    {
        public string Date { get; set; }
        readonly ObservableCollection<RunHistoryItem> _members = new ObservableCollection<RunHistoryItem>();
        public ObservableCollection<RunHistoryItem> Members => _members;
        public override string ToString()
        {
            // Three members render as "(3 items)" after the Date text.
            return "Date:" + Date + " (" + Members.Count.ToString() + " items)";
        }

    }// eoc  RunHistory

    /// <summary>
    /// One recorded run. The plain properties are what the reader and writer copy to and from XML;
    /// the other getters derive display text from them.
    /// </summary>
    public class RunHistoryItem
    {
        private DateTime _dateTime;
        private int _sectionsChosen;
        private int _totalSections;
        private string _uutAssetNumber;
        private string _procedure;
        private string _instrument;
        private string _tpdUid;

        /// <summary>
        /// The instrument column is shown only when RunTime.UseVellaVan is set.
        /// </summary>
        public Visibility InstrumentVisibility
        {
            get
            {
                var visibility = Visibility.Collapsed;
                if (RunTime.UseVellaVan)
                {
                    visibility = Visibility.Visible;
                }
                return visibility;
            }
        }

        public string TimeOnly
        {
            // Uses the current culture's short time format, so the text differs between locales.
            get { return _dateTime.ToShortTimeString(); }
        }

        /// <summary>
        /// Strips the directory, e.g. a procedure stored with a path ending in \Procs\Volt.prc
        /// shows as Volt.prc; a null or empty procedure gives an empty string.
        /// </summary>
        public string ProcedureNoPath
        {
            get
            {
                string procNoPath = string.Empty;
                if (!string.IsNullOrEmpty(_procedure))
                {
                    procNoPath = Path.GetFileName(_procedure);
                }

                return procNoPath;
            }
        }

        public string Procedure
        {
            get { return _procedure; }
            set { _procedure = value; }
        }

        public string TpdUid
        {
            get { return _tpdUid; }
            set { _tpdUid = value; }
        }

        public string UUTAssetNumber
        {
            get { return _uutAssetNumber; }
            set { _uutAssetNumber = value; }
        }

        public DateTime DateTimeItem
        {
            get { return _dateTime; }
            set { _dateTime = value; }
        }

        public int SectionsChosen
        {
            get { return _sectionsChosen; }
            set { _sectionsChosen = value; }
        }

        public int TotalSections
        {
            get { return _totalSections; }
            set { _totalSections = value; }
        }

        public string SectionText
        {
            get
            {
                // A TotalSections of 0 shows the localized "N/A" whatever SectionsChosen holds;
                // otherwise 3 chosen of 5 shows "3 of 5", with "of" localized.
                string retVal = string.Empty;
                if (_totalSections == 0)
                {
                    retVal = L.Instance.__("N/A");
                }
                else
                {
                    retVal = _sectionsChosen.ToString() + " " + L.Instance.__("of") + " " + _totalSections.ToString();
                }

                return retVal;
            }
        }

        public string Instrument
        {
            get { return _instrument; }
            set { _instrument = value; }
        }

        public override string ToString()
        {
            return "Asset:" + UUTAssetNumber + "  Procedure:" + Procedure;
        }

    }// eoc  RunHistoryItem


    /// <summary>
    /// In-memory list used as the working data by both the reader and the writer.
    /// </summary>
    public class RunHistoryDocument
    {
        List<RunHistoryItem> _lstRunHistoryItems = new List<RunHistoryItem>();

        internal List<RunHistoryItem> RunHistoryItems => _lstRunHistoryItems;

        /// <summary>
        /// Returns null instead of throwing when the index is negative or past the end.
        /// </summary>
        internal RunHistoryItem GetRunHistory(int index)
        {
            RunHistoryItem item = null;
            if (index < _lstRunHistoryItems.Count && index >= 0)
            {
                item = _lstRunHistoryItems[index];
            }
            return item;
        }

    }// eoc   RunHistoryDocument



    /// <summary>
    /// The private constructor and the static instance mean all callers share one loaded document
    /// and one FileName.
    /// </summary>
    public sealed class RunHistoryReader
    {
        static readonly RunHistoryReader _instance = new RunHistoryReader();
        RunHistoryReader() { }
        public static RunHistoryReader Instance => _instance;

        /// <summary>
        /// Stays 0 until a read has created a document.
        /// </summary>
        public int HistoryNodesCount
        {
            get
            {
                var retVal = 0;
                if (null != _runHistoryDoc)
                {
                    retVal = _runHistoryDoc.RunHistoryItems.Count;
                }

                return retVal;
            }
        }

        /// <summary>
        /// Empty by default. ReadRunHistoryFile passes the field by ref to SetPathToUse, so after a
        /// read an empty name has become the default path.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        // private data
        RunHistoryDocument _runHistoryDoc;
        XmlDocument _xmlDoc;
        string _fileName = string.Empty;

        public RunHistoryItem GetHistoryItem(int index)
        {
            RunHistoryItem item = null;
            if (null != _runHistoryDoc)
            {
                item = _runHistoryDoc.GetRunHistory(index);
            }
            return item;
        }

        /// <summary>
        /// Read a run history file If the _fileName is empty it will be defaulted
        /// </summary>
        /// <returns>success</returns>
        public bool ReadRunHistoryFile(bool sortList, IXMLSerializable serializer = null)
        {
            // A null serializer falls back to SelmetraXMLSerializer.
            serializer = serializer ?? new SelmetraXMLSerializer();
            bool retVal = false;
            try
            {
                if (Utils.SetPathToUse(ref _fileName))
                {
                    // The previous document is replaced before loading, so a read that fails after
                    // this point leaves only the items parsed before the failure. If the path
                    // check fails, the earlier document is kept.
                    _runHistoryDoc = new RunHistoryDocument();
                    _xmlDoc = new XmlDocument();

                    // will throw if not found
                    serializer.Load(_xmlDoc, _fileName);

                    // Pump it into the run History doc.

                    // this is the root
                    foreach (XmlElement root in _xmlDoc["RunHistories"])
                    {
                        // If the XML has no RunHistories root, the indexer returns null and the
                        // foreach throws, which ends in a false return; children with other names
                        // are skipped.
                        if (root.Name.Equals("RunHistory"))
                        {
                            RunHistoryItem item = new RunHistoryItem();
                            foreach (XmlElement historyItemChild in root)
                            {
                                // Unknown child elements are ignored and missing ones keep their
                                // defaults, e.g. a record without TotalSections shows "N/A" as its
                                // SectionText.
                                switch (historyItemChild.Name)
                                {
                                    case "DateTime":
                                        // Convert.ToDateTime and Convert.ToInt32 throw on
                                        // malformed text, which stops the whole read instead of
                                        // skipping that record.
                                        item.DateTimeItem = Convert.ToDateTime(historyItemChild.InnerText);
                                        break;
                                    case "UUT_Asset":
                                        item.UUTAssetNumber = historyItemChild.InnerText;
                                        break;
                                    case "Procedure":
                                        item.Procedure = historyItemChild.InnerText;
                                        break;
                                    case "TpdUid":
                                        item.TpdUid = historyItemChild.InnerText;
                                        break;
                                    case "Instrument":
                                        item.Instrument = historyItemChild.InnerText;
                                        break;
                                    case "SectionsChosen":
                                        item.SectionsChosen = Convert.ToInt32(historyItemChild.InnerText);
                                        break;
                                    case "TotalSections":
                                        item.TotalSections = Convert.ToInt32(historyItemChild.InnerText);
                                        break;
                                    default:
                                        break;
                                }
                            }// eofor   child
                            _runHistoryDoc.RunHistoryItems.Add(item);
                        }//eoif
                    }
                    // The comparison puts y before x, so the list runs newest first: a 10:00 run
                    // comes before a 09:00 run on the same day.
                    if (sortList)
                    {
                        // we are loading this list so that we can save these....  in a better order so that we don't warn about having the save the wrong ones later. 
                        // For example,  one might choose to save all the OTHER procedures and if these are out of whack...  then the new list will get saved out OUT OF ORDER
                        _runHistoryDoc.RunHistoryItems.Sort((x, y) => y.DateTimeItem.CompareTo(x.DateTimeItem));
                    }
                    retVal = true;
                }
            }// eotry
            catch (Exception)
            {
                // dropping a MessageBox in here could actually be quite ANNOYING!  ignore it here.
                retVal = false;
            }
            return retVal;
        }// eof  ReadRunHistoryFile  


    }// eoc  RunHistoryReader



    internal class Utils
    {
        /// <summary>
        /// An empty name is replaced, in the caller's variable, with the default path. Only the
        /// directory is checked, not the file. A bare file name has an empty directory part, so
        /// Directory.Exists fails and the path is rejected.
        /// </summary>
        public static bool SetPathToUse(ref string fileName)
        {
            var isPathValid = false;
            if (fileName.Length == 0)
            {
                fileName = GetRunHistoryDefaultPath();
            }

            // Check that the path exists
            if (Directory.Exists(Path.GetDirectoryName(fileName)))
            {
                isPathValid = true;
            }


            return isPathValid;
        }

        public static string GetRunHistoryDefaultPath()
        {
            // Example: with PROGRAMDATA set to C:\ProgramData, this gives
            // C:\ProgramData\Selmetra\RunHistory.xml.
            return Environment.ExpandEnvironmentVariables("%PROGRAMDATA%\\Selmetra") + @"\RunHistory.xml";
        }

    }

    /// <summary>
    /// Serializes  RunHistory
    /// </summary>
    public sealed class RunHistoryWriter
    {
        /// <summary>
        /// Rebuilt on each write, so every save produces a complete document from the current item
        /// list.
        /// </summary>
        XmlDocument _xmlDoc;
        /// <summary>
        /// Incremented for each item added and reset by ClearData.
        /// </summary>
        int _count;

        static readonly RunHistoryWriter _instance = new RunHistoryWriter();
        string _fileName = string.Empty;
        /// <summary>
        /// Items build up across add calls and across writes until ClearData starts a new document.
        /// </summary>
        RunHistoryDocument _runHistDoc = new RunHistoryDocument();

        public static RunHistoryWriter Instance => _instance;

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// A 24-hour format with seconds and no fractions, e.g. 2:05:30 PM is written as 14:05:30
        /// in the time part; the reader parses it back with Convert.ToDateTime.
        /// </summary>
        private string historyDateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        RunHistoryWriter() { }

        public void ClearData()
        {
            _runHistDoc = new RunHistoryDocument();
            _count = 0;
        }

        public void AddRunHistory(RunHistoryItem runHistItem)
        {
            if (null != runHistItem)
            {
                _runHistDoc.RunHistoryItems.Add(runHistItem); _count++;
            }
        }


        /// <summary>
        /// Adds items without checking each one for null; null entries are skipped later, when
        /// writing.
        /// </summary>
        public void AddRunHistoryList(List<RunHistoryItem> runHistItems)
        {
            if (null != runHistItems)
            {
                foreach (RunHistoryItem item in runHistItems)
                {
                    _runHistDoc.RunHistoryItems.Add(item); _count++;
                }
            }
        }

        /// <summary>
        /// Write a run history To the XML file. If the _fileName is empty it will be defaulted
        /// </summary>
        /// <returns>success</returns>
        public bool WriteRunHistoryFile(IXMLSerializable serializer = null)
        {
            serializer = serializer ?? new SelmetraXMLSerializer();
            bool retVal = false;
            _xmlDoc = new XmlDocument();
            try
            {
                XmlNode histories = _xmlDoc.CreateElement("RunHistories");
                _xmlDoc.AppendChild(histories);

                // Items are written in list order, so callers that want newest first must add them
                // in that order. The element names match the cases the reader's switch expects.
                foreach (RunHistoryItem item in _runHistDoc.RunHistoryItems)
                {
                    if (null != item)
                    {
                        XmlNode history = _xmlDoc.CreateElement("RunHistory");
                        histories.AppendChild(history);

                        XmlNode prop = _xmlDoc.CreateElement("DateTime");
                        prop.InnerText = item.DateTimeItem.ToString(historyDateTimeFormat);
                        history.AppendChild(prop);

                        prop = _xmlDoc.CreateElement("UUT_Asset");
                        prop.InnerText = item.UUTAssetNumber;
                        history.AppendChild(prop);

                        prop = _xmlDoc.CreateElement("Procedure");
                        prop.InnerText = item.Procedure;
                        history.AppendChild(prop);

                        prop = _xmlDoc.CreateElement("TpdUid");
                        prop.InnerText = item.TpdUid;
                        history.AppendChild(prop);

                        prop = _xmlDoc.CreateElement("Instrument");
                        prop.InnerText = item.Instrument;
                        history.AppendChild(prop);

                        prop = _xmlDoc.CreateElement("SectionsChosen");
                        prop.InnerText = item.SectionsChosen.ToString();
                        history.AppendChild(prop);

                        prop = _xmlDoc.CreateElement("TotalSections");
                        prop.InnerText = item.TotalSections.ToString();
                        history.AppendChild(prop);

                    } // eoif
                } // eofor each RunHistoryItem

                // The path is checked only after the XML is built; if the directory is missing,
                // nothing is saved and the method returns false.
                if (Utils.SetPathToUse(ref _fileName))
                {
                    serializer.Save(_xmlDoc, _fileName);
                    retVal = true;
                }

            }// eotry
            catch (Exception)
            {
                // Serializer exceptions are caught here, so a false return is the only sign that a
                // save failed.
                retVal = false;
            }

            return retVal;

        }

    }// eoc  RunHistoryWriter
}// eon Selmetra.Calibration.Metcal
