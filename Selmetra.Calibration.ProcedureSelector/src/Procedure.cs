/*
 * Models one entry of a procedure directory listing and the details read from its procedure file.
 * The constructor parses a fixed-column directory line, and ProcedureDirectoryFileEntry writes the
 * same layout back. LoadProcedureFile chooses a parser from a header byte, fills the detail fields
 * through ProcessTokenData, then stores them with WriteCache; ReadCache restores the same fields
 * from the cache instead. The Added, Status and DirtyUpdated events report found standards and
 * sub-procedures, progress and edits to listeners. A three-character flags string holds the
 * visibility state and group position, which Hide, Unhide and UpdateFlags rewrite.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace Selmetra.Calibration.ProcedureSelector
{
    public class Procedure : IProcedure
    {
        #region event handling

        /// <summary>
        /// Tells listeners of Added which kind of item was found.
        /// </summary>
        internal enum Category
        {
            External = 0,
            Standard = 1,
            SubProcedure = 2
        }
        /// <summary>
        /// Carries the kind of item, its text and the Index of the procedure that reported it.
        /// </summary>
        internal delegate void ItemAddedEvent(Category category, string itemAdded, int indexToAdd);
        internal delegate void DirtyUpdatedEvent();
        internal delegate void StatusEvent(string status);
        internal event ItemAddedEvent Added;
        /// <summary>
        /// Each raiser checks for subscribers first, because invoking an event with no handlers
        /// throws a null reference exception.
        /// </summary>
        private void OnAdded(Category category, string itemAdded, int indexToAdd)
        {
            if (Added != null)
            {
                Added(category, itemAdded, indexToAdd);
            }
        }
        /// <summary>
        /// Raised on every IsDirty assignment, including one that sets the same value again.
        /// </summary>
        internal event DirtyUpdatedEvent DirtyUpdated;
        private void OnDirtyUpdated()
        {
            if (DirtyUpdated != null)
            {
                DirtyUpdated();
            }
        }
        /// <summary>
        /// Carries progress text; WriteCache raises it with the file being cached.
        /// </summary>
        internal event StatusEvent Status;
        private void OnStatus(string status)
        {
            if (Status != null)
            {
                Status(status);
            }
        }
        #endregion

        #region constructors

        internal Procedure()
            : base()
        {
        }
        /// <summary>
        /// Parses a directory line by fixed columns: column 0 is the key, 1-3 the flags, 5-16 the
        /// file name and 18 onward the title; columns 4 and 17 are skipped as separators. A line
        /// shorter than 18 characters makes Substring throw.
        /// </summary>
        internal Procedure(string data)
            : this()
        {
            // Kept as the raw one-character key, which IgnoreEntry tests for x or d.
            ignoreEntryCheck = data.Substring(0, 1);
            flags = data.Substring(1, 3);
            // Trimmed, so a padded name such as "ABC.PRO     " is stored as "ABC.PRO".
            fileName = data.Substring(5, 12).Trim();
            title = data.Substring(18).Trim();
        }
        /// <summary>
        /// Also checks the directory line against a list of files already found on disk, so no disk
        /// access is needed per entry.
        /// </summary>
        internal Procedure(string data, FileInfo[] proFiles)
            : this(data)
        {
            // Matches on the exact full path that FullFileName builds; FullFileName throws if the
            // name fails validation, and that propagates out of the constructor.
            IEnumerable<FileInfo> proFile = proFiles.Where(proc => proc.FullName == FullFileName);
            // A file not found in the list counts as both missing and empty, so LoadProcedureFile
            // stops at its first check.
            if (proFile.Any() == false)
            {
                isFileMissing = true;
                isFileEmpty = true;
            }
            else
            {
                // A zero-length file is kept as not missing but empty, which makes IsFileCorrupted
                // true.
                isFileEmpty = proFile.First().Length == 0;
            }
        }
        #endregion

        #region fields, enumerated

        /// <summary>
        /// Used to read text procedure files; the MetCalVersion setter switches it.
        /// </summary>
        private Encoding encoding = Encoding.UTF8;
        private bool dirty = false;
        private bool isFileMissing = false;
        private bool isExecutable = false;
        private bool isCompiled = false;
        private bool isFileEmpty = false;
        private string ignoreEntryCheck = string.Empty;
        private string flags = string.Empty;
        private string fileName = string.Empty;
        private string title = string.Empty;
        /// <summary>
        /// -1 means the procedure has not yet been given a position.
        /// </summary>
        private int index = -1;
        /// <summary>
        /// -1 marks a top-level procedure; IsSortable is true only in that case.
        /// </summary>
        private int parentIndex = -1;
        private int headerSize;
        private string procedureVersion;
        /// <summary>
        /// Shown in the grid until a load or a cache read replaces it.
        /// </summary>
        private string metCalVersion = "N/A";
        private string procedureDate;
        private string procedureAuthor;
        private string procedureRevision;
        private string numberOfTests;
        private string numberOfLines;
        private string configuration;
        /// <summary>
        /// Default shown when no adjustment threshold entry is found.
        /// </summary>
        private string adjustmentThreshold = "70%";
        /// <summary>
        /// Lines of a text procedure file; set only by the text parsing path and searched by
        /// GetUncompiledData.
        /// </summary>
        private string[] uncompiledProcedureData;
        /// <summary>
        /// The three lists hold separator-joined entries and stay null until the first matching
        /// entry is found; the Details properties then turn null into Config.MISSING.
        /// </summary>
        private StringBuilder procedureProcedureList;
        private StringBuilder procedureStandardsList;
        private StringBuilder procedureSubProcedureList;
        /// <summary>
        /// Extra instrument lines added by AddChild; only the first five appear as InstrumentLine2
        /// to InstrumentLine6.
        /// </summary>
        private List<string> Children = new List<string>();
        /// <summary>
        /// Built by PopulatePipedInstrumentLines and null until that method runs.
        /// </summary>
        private string pipedInstrumentLines;

        #endregion

        #region procedure details primary properties

        internal string IgnoreEntryCheck
        {
            get { return ignoreEntryCheck; }
            set { ignoreEntryCheck = value; }
        }
        internal string Flags
        {
            get { return flags; }
            set { flags = value; }
        }
        internal string Title
        {
            get { return title; }
            set { title = value; }
        }
        internal int Index
        {
            get { return index; }
            set { index = value; }
        }
        internal int ParentIndex
        {
            get { return parentIndex; }
            set { parentIndex = value; }
        }
        internal bool IsExecutable
        {
            get { return isExecutable; }
            set { isExecutable = value; }
        }
        internal bool IsCompiled
        {
            get { return isCompiled; }
            set { isCompiled = value; }
        }
        internal int HeaderSize
        {
            get { return headerSize; }
            set { headerSize = value; }
        }
        /// <summary>
        /// The setter also selects the encoding used when a text procedure file is read: UTF-8 when
        /// the value starts with '8', otherwise Encoding.Default. An empty value leaves the
        /// encoding unchanged.
        /// </summary>
        internal string MetCalVersion
        {
            get { return metCalVersion; }
            set
            {
                metCalVersion = value;
                if (metCalVersion.Length > 0)
                {
                    encoding = metCalVersion[0] == '8' ? Encoding.UTF8 : Encoding.Default;
                }
            }
        }

        #endregion

        #region dataGrid columns

        /// <summary>
        /// The public properties in this region are the grid's columns; each one forwards to an
        /// internal property that does the work.
        /// </summary>
        public string Instrument
        {
            get { return InstrumentLine1; }
        }
        public string Pro
        {
            get { return FileName; }
        }
        public string References
        {
            get { return PipedReferences; }
        }
        public string Author
        {
            get { return DetailsProcedureAuthor; }
        }
        public string Rev
        {
            get { return DetailsProcedureRevision; }
        }
        public string Date
        {
            get { return DetailsProcedureDate; }
        }
        public string MC
        {
            get { return MetCalVersion; }
        }
        public string ProcVer
        {
            get { return DetailsProcedureVersion; }
        }
        public string InstrumentLines
        {
            get { return PipedInstrumentLines; }
        }
        /// <summary>
        /// True when the first flag character is H.
        /// </summary>
        public bool Hidden
        {
            get { return IsStateHidden; }
        }

        #endregion

        #region derived properties
        internal string InstrumentLine1
        {
            get { return Title; }
        }
        /// <summary>
        /// Each of the five extra lines returns an empty string instead of throwing when too few
        /// children were added.
        /// </summary>
        internal string InstrumentLine2
        {
            get { return Children.Count > 0 ? Children[0] : string.Empty; }
        }
        internal string InstrumentLine3
        {
            get { return Children.Count > 1 ? Children[1] : string.Empty; }
        }
        internal string InstrumentLine4
        {
            get { return Children.Count > 2 ? Children[2] : string.Empty; }
        }
        internal string InstrumentLine5
        {
            get { return Children.Count > 3 ? Children[3] : string.Empty; }
        }
        internal string InstrumentLine6
        {
            get { return Children.Count > 4 ? Children[4] : string.Empty; }
        }
        internal string PipedInstrumentLines
        {
            get { return pipedInstrumentLines; }
            set { pipedInstrumentLines = value; }
        }
        /// <summary>
        /// Returns the standards joined with " || " for display, or an empty string when there are
        /// none or the list holds only the missing marker.
        /// </summary>
        internal string PipedReferences
        {
            get
            {
                if (procedureStandardsList == null)
                {
                    return string.Empty;
                }
                else
                {
                    if (procedureStandardsList.ToString() == Config.MISSING)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        // The replacement widens each separator from one character to four.
                        string references = procedureStandardsList.ToString().Replace(Config.SEPARATOR.ToString(), " || ");
                        // Longer text is cut to 127 characters and "..." is appended, so the
                        // result is at most 130 characters long.
                        if (references.Length > 127)
                        {
                            references = references.Substring(0, 127) + "...";
                        }
                        return references;
                    }
                }
            }
        }
        /// <summary>
        /// Lowercases the whole full path and replaces every ".pro" in it, so a file "X.PRO" gives
        /// "x.cache" in the same, lowercased, folder.
        /// </summary>
        internal string CacheFileSpec
        {
            get { return FullFileName.ToLower().Replace(".pro", ".cache"); }
        }
        /// <summary>
        /// Key letters x and d, in either case, mark an entry to ignore.
        /// </summary>
        internal bool IgnoreEntry
        {
            get { return (ignoreEntryCheck.ToLower() == "x" || ignoreEntryCheck.ToLower() == "d"); }
        }
        internal string FileName
        {
            get { return fileName; }
        }
        /// <summary>
        /// Rebuilds the fixed-column directory line that the one-string constructor parses: key,
        /// flags, a space, the name padded to 12, a space and the title padded to 55, for 73
        /// characters in all.
        /// </summary>
        internal string ProcedureDirectoryFileEntry
        {
            get
            {
                const int spacesLength = 2;
                const int keyLength = 1;
                const int flagsLength = 3;
                const int procedureLength = 12;
                const int titleLength = 55;
                // 2 + 1 + 3 + 12 + 55 = 73; the two spaces are counted in spacesLength.
                const int totalLength = spacesLength + keyLength + flagsLength + procedureLength + titleLength;

                StringBuilder dataEntry = new StringBuilder(totalLength);
                dataEntry.Append(IgnoreEntryCheck);
                dataEntry.Append(Flags);
                dataEntry.Append(" ");
                dataEntry.Append(FileName);
                // A name longer than 12 characters, or a title longer than 55, makes the pad count
                // negative, and the string constructor throws before the length check runs.
                dataEntry.Append(new string(' ', procedureLength - FileName.Length));
                dataEntry.Append(" ");
                dataEntry.Append(Title);
                dataEntry.Append(new string(' ', titleLength - Title.Length));

                // Catches a key or flags string that is not exactly one and three characters long.
                if (dataEntry.ToString().Length != totalLength)
                {
                    throw new Exception("Invalid File Entry\r\n" + dataEntry.ToString());
                }

                return dataEntry.ToString();
            }
        }
        /// <summary>
        /// The group properties read flag characters 1 and 2: "F " starts a group, " L" ends it,
        /// two spaces sit inside it, "FL" stands alone and "XX" marks an item being regrouped.
        /// </summary>
        internal bool IsGroupStart
        {
            get { return flags.Substring(1, 2) == "F "; }
        }
        internal bool IsGroupEnd
        {
            get { return flags.Substring(1, 2) == " L"; }
        }
        internal bool IsMiddleGroupItem
        {
            get { return flags.Substring(1, 2).Trim().Length == 0; }
        }
        internal bool IsStandaloneItem
        {
            get { return flags.Substring(1, 2) == "FL"; }
        }
        /// <summary>
        /// The state properties read flag character 0: H is hidden, E is the default state and a
        /// space means uncompiled.
        /// </summary>
        internal bool IsStateHidden
        {
            get { return flags.Substring(0, 1) == "H"; }
        }
        internal bool IsStateDefault
        {
            get { return flags.Substring(0, 1) == "E"; }
        }
        internal bool IsStateUncompiled
        {
            get { return flags.Substring(0, 1) == " "; }
        }
        internal bool IsBeingRebuilt
        {
            get { return flags.Substring(1, 2) == "XX"; }
        }
        internal bool IsSortable
        {
            get { return ParentIndex == -1 ? true : false; }
        }
        /// <summary>
        /// Only items at the head of a group, standalone items and items being regrouped can be
        /// moved.
        /// </summary>
        internal bool IsMovable
        {
            get { return (IsStandaloneItem || IsGroupStart || IsBeingRebuilt); }
        }
        internal bool IsFileMissing
        {
            get { return isFileMissing; }
        }
        /// <summary>
        /// A title replaced by Config.MISSING, as LoadProcedureFile does for an unknown header
        /// byte, or a zero-length file counts as corrupted.
        /// </summary>
        internal bool IsFileCorrupted
        {
            get { return title == Config.MISSING || IsFileEmpty; }
        }
        internal bool IsFileEmpty
        {
            get { return isFileEmpty; }
        }
        /// <summary>
        /// Combines the file name with the configured folder and checks it; an invalid name throws
        /// ApplicationException, which also affects every property that uses it, such as IsCached
        /// and FileStatus.
        /// </summary>
        internal string FullFileName
        {
            get
            {
                if (ValidateProcDir.IsValidFile(Config.Instance.PathCombine(FileName), true))
                {
                    return Config.Instance.PathCombine(FileName);
                }
                else
                {
                    throw new ApplicationException(string.Format("Invalid file: {0}", FileName));
                }
            }
        }
        /// <summary>
        /// Builds a status-bar line such as "v2 &lt;full path&gt; (1234 bytes)  EFL", or "MISSING:
        /// &lt;full path&gt; EFL" when the file is absent.
        /// </summary>
        internal string FileStatus
        {
            get
            {
                StringBuilder fileStatus = new StringBuilder();

                if (IsFileMissing)
                {
                    fileStatus.Append("MISSING: ");
                    fileStatus.Append(FullFileName);
                    fileStatus.Append(" ");
                }
                else
                {
                    // Reads the current size from disk each time instead of using the lengths
                    // found at construction.
                    FileInfo info = new FileInfo(FullFileName);
                    if (IsStateUncompiled)
                    {
                        // An uncompiled file of version 3 is reported as non-executable; other
                        // uncompiled files are reported as uncompiled.
                        if (DetailsProcedureVersion == "3")
                        {
                            fileStatus.Append("Non-executable: ");
                        }
                        else
                        {
                            fileStatus.Append("Uncompiled: ");
                        }
                    }
                    else
                    {
                        fileStatus.Append("v");
                        fileStatus.Append(DetailsProcedureVersion);
                        fileStatus.Append(" ");
                    }
                    fileStatus.Append(info.FullName);
                    fileStatus.Append(" (");
                    // Long.ToString with a format provider uses the general format, so the size
                    // shows no group separators.
                    fileStatus.Append(info.Length.ToString(CultureInfo.CurrentUICulture.NumberFormat));
                    fileStatus.Append(" bytes");
                    fileStatus.Append(")  ");
                }
                fileStatus.Append(Flags);
                return fileStatus.ToString();
            }
        }
        /// <summary>
        /// A title starting with "sub " or "&gt;sub", in any case, marks a sub-procedure; titles
        /// shorter than four characters never do.
        /// </summary>
        internal bool IsSubProcedure
        {
            get
            {
                if (title.Length < 4)
                {
                    return false;
                }
                string heading = title.Substring(0, 4).ToLower();
                return (heading == "sub " || heading == ">sub");
            }
        }
        /// <summary>
        /// Every assignment raises DirtyUpdated, even when the value is unchanged.
        /// </summary>
        internal bool IsDirty
        {
            get { return dirty; }
            set
            {
                dirty = value;
                OnDirtyUpdated();
            }
        }
        /// <summary>
        /// Joins title and file name with a pipe, so two entries with the same title but different
        /// files get different keys.
        /// </summary>
        internal string CollectionKey
        {
            get { return Title + "|" + FileName; }
        }
        /// <summary>
        /// A missing file always reports "N/A", whatever a cache or load set earlier.
        /// </summary>
        internal string DetailsProcedureVersion
        {
            get
            {
                return IsFileMissing ? "N/A" : procedureVersion;
            }
        }
        internal string DetailsProcedureProcedureList
        {
            get
            {
                return IsFileMissing ? Config.MISSING : procedureProcedureList == null ? Config.MISSING : procedureProcedureList.ToString();
            }
        }
        /// <summary>
        /// Returns the date as yyyy-MM-dd when Convert.ToDateTime can parse it under the current
        /// culture, otherwise the raw text.
        /// </summary>
        internal string DetailsProcedureDate
        {
            get
            {
                if (IsFileMissing)
                {
                    return Config.MISSING;
                }
                else
                {
                    if (procedureDate == null)
                    {
                        return Config.MISSING;
                    }
                    try
                    {
                        // For example, a raw "3/4/2001" becomes "2001-03-04" under a month-first
                        // culture; text that cannot be parsed comes back unchanged.
                        DateTime date = Convert.ToDateTime(procedureDate);
                        return date.ToString("yyyy-MM-dd");
                    }
                    catch
                    {
                        return procedureDate;
                    }
                }
            }
        }
        internal string DetailsProcedureAuthor
        {
            get { return IsFileMissing ? Config.MISSING : (procedureAuthor == null ? Config.MISSING : procedureAuthor); }
        }
        internal string DetailsProcedureRevision
        {
            get { return IsFileMissing ? Config.MISSING : (procedureRevision == null ? Config.MISSING : procedureRevision); }
        }
        internal string DetailsAdjustmentThreshold
        {
            get { return IsFileMissing ? Config.MISSING : (adjustmentThreshold == null ? Config.MISSING : adjustmentThreshold); }
        }
        internal string DetailsNumberOfTests
        {
            get
            {
                return IsFileMissing ? Config.MISSING : (numberOfTests == null ? Config.MISSING : numberOfTests.ToString());
            }
        }
        internal string DetailsNumberOfLines
        {
            get
            {
                return IsFileMissing ? Config.MISSING : (numberOfLines == null ? Config.MISSING : numberOfLines.ToString());
            }
        }
        /// <summary>
        /// Unlike the other details, a missing configuration shows Config.NA rather than
        /// Config.MISSING.
        /// </summary>
        internal string DetailsConfiguration
        {
            get { return IsFileMissing ? Config.MISSING : (configuration == null ? Config.NA : configuration); }
        }
        internal string DetailsProcedureStandardsList
        {
            get { return IsFileMissing ? Config.MISSING : (procedureStandardsList == null ? Config.MISSING : procedureStandardsList.ToString()); }
        }
        internal string DetailsProcedureSubProcedureList
        {
            get { return IsFileMissing ? Config.MISSING : (procedureSubProcedureList == null ? Config.MISSING : procedureSubProcedureList.ToString()); }
        }
        /// <summary>
        /// Looks the procedure up in the shared cache by full path, so it can throw when
        /// FullFileName does.
        /// </summary>
        internal bool IsCached
        {
            get
            {
                return CachedProcedures.Instance.FindProcedureCache(FullFileName) != null;
            }
        }

        #endregion

        #region functions

        /// <summary>
        /// Returns true only when the state actually changed; an entry that is already hidden, or
        /// flags shorter than three characters (caught), give false.
        /// </summary>
        internal bool Hide()
        {
            try
            {
                if (Flags[0] == 'H') { return false; }
                // Keeps the two group characters and replaces only the state character.
                Flags = "H" + Flags.Substring(1, 2);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns false for an entry that is not hidden and for flags that are too short;
        /// otherwise it restores a state that matches what was loaded.
        /// </summary>
        internal bool Unhide()
        {
            try
            {
                if (Flags[0] == 'E' || Flags[0] == ' ') { return false; }
                // if essential details are missing force uncompiled status
                if (!IsCompiled || !IsExecutable)
                {
                    // An entry lacking either compiled or executable status goes back to the
                    // uncompiled state rather than E.
                    Flags = " " + Flags.Substring(1, 2);
                }
                else
                {
                    Flags = "E" + Flags.Substring(1, 2);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Joins the title and any non-empty extra lines with four spaces, for example "Meter" and
        /// "Probe" give "Meter    Probe". Call it after the AddChild calls, because the
        /// InstrumentLines column reads only the stored result.
        /// </summary>
        internal void PopulatePipedInstrumentLines()
        {
            StringBuilder lines = new StringBuilder();
            lines.Append(Title);
            if (InstrumentLine2.Length > 0)
            {
                lines.Append("    ");
                lines.Append(InstrumentLine2);
            }
            if (InstrumentLine3.Length > 0)
            {
                lines.Append("    ");
                lines.Append(InstrumentLine3);
            }
            if (InstrumentLine4.Length > 0)
            {
                lines.Append("    ");
                lines.Append(InstrumentLine4);
            }
            if (InstrumentLine5.Length > 0)
            {
                lines.Append("    ");
                lines.Append(InstrumentLine5);
            }
            if (InstrumentLine6.Length > 0)
            {
                lines.Append("    ");
                lines.Append(InstrumentLine6);
            }
            PipedInstrumentLines = lines.ToString();
        }
        internal void AddChild(string Title)
        {
            Children.Add(Title);
        }
        /// <summary>
        /// Replaces this procedure's cache entry with a snapshot of its current fields; errors are
        /// shown to the user and give false.
        /// </summary>
        internal bool WriteCache()
        {
            try
            {
                // Removing first keeps one cache entry per full path.
                CachedProcedures.Instance.RemoveProcedure(FullFileName);

                OnStatus(string.Format("Caching {0}", fileName));
                // the CachedProcedure constructor copies the data from the current procedure
                CachedProcedure cachedProcedure = new CachedProcedure(this);
                CachedProcedures.Instance.AddProcedure(cachedProcedure);

                return true;
            }
            catch (Exception e)
            {
                ShowMessage.Error(e);
                return false;
            }
        }
        /// <summary>
        /// Restores the detail fields from the shared cache and returns false when there is no
        /// entry. Errors are shown only when fromProcedureUI is true and give false either way.
        /// </summary>
        internal bool ReadCache(bool fromProcedureUI)
        {
            try
            {
                CachedProcedure cachedProcedure = CachedProcedures.Instance.FindProcedureCache(FullFileName);

                if (cachedProcedure == null)
                {
                    return false;
                }

                procedureVersion = cachedProcedure.ProcedureVersion;
                procedureDate = cachedProcedure.ProcedureDate;
                procedureAuthor = cachedProcedure.ProcedureAuthor;
                procedureRevision = cachedProcedure.ProcedureRevision;
                adjustmentThreshold = cachedProcedure.AdjustmentThreshold;
                numberOfTests = cachedProcedure.NumberOfTests;
                numberOfLines = cachedProcedure.NumberOfLines;
                configuration = cachedProcedure.Configuration;
                // Cached booleans are strings; only text equal to "true", in any case, counts as
                // true, and anything else counts as false.
                isExecutable = cachedProcedure.IsExecutable.ToLower().Equals(bool.TrueString.ToLower()) ? true : false;
                isCompiled = cachedProcedure.IsCompiled.ToLower().Equals(bool.TrueString.ToLower()) ? true : false;
                int hs = 0;
                // A header size that cannot be parsed leaves hs at 0.
                int.TryParse(cachedProcedure.HeaderSize, out hs);
                headerSize = hs;
                // Writes the field rather than the property, so the file-reading encoding keeps
                // its current value.
                metCalVersion = cachedProcedure.MetCalVersion;

                // The lists are rebuilt from the cached text, so a list cached as the missing
                // marker comes back holding that marker instead of null.
                procedureProcedureList = new StringBuilder(cachedProcedure.DetailsProcedureProcedureList);
                procedureStandardsList = new StringBuilder(cachedProcedure.DetailsProcedureStandardsList);
                procedureSubProcedureList = new StringBuilder(cachedProcedure.DetailsProcedureSubProcedureList);

                return true;
            }
            catch (Exception e)
            {
                if (fromProcedureUI)
                {
                    ShowMessage.Error(e);
                }
                return false;
            }
        }
        /// <summary>
        /// Raises Added again for every stored standard and sub-procedure, so listeners learn about
        /// a copied procedure without reloading its file. A list holding the missing marker is
        /// skipped.
        /// </summary>
        internal void FireAddedEventsForClonedProcedure()
        {
            if (!DetailsProcedureStandardsList.Contains(Config.MISSING))
            {
                string[] standards = DetailsProcedureStandardsList.Split(Config.SEPARATOR);
                foreach (string item in standards)
                {
                    OnAdded(Procedure.Category.Standard, item, Index);
                }
                // Lets the message loop process the handlers' UI work before the next list is
                // sent.
                Application.DoEvents();
            }
            if (!DetailsProcedureSubProcedureList.Contains(Config.MISSING))
            {
                string[] subProcedures = DetailsProcedureSubProcedureList.Split(Config.SEPARATOR);
                foreach (string item in subProcedures)
                {
                    OnAdded(Procedure.Category.SubProcedure, item, Index);
                }
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Builds a detached copy by parsing this entry's directory line and copying the details;
        /// on failure it shows the error and returns null.
        /// </summary>
        internal Procedure MemberwiseCopy()
        {
            try
            {
                // Parsing the rebuilt line trims name and title and throws for over-long ones.
                // Children, the joined instrument lines, the missing and empty flags, the dirty
                // flag and the encoding are not copied, and both indices are reset to -1.
                return new Procedure(ProcedureDirectoryFileEntry)
                {
                    procedureVersion = this.procedureVersion,
                    isCompiled = this.IsCompiled,
                    isExecutable = this.IsExecutable,
                    headerSize = this.HeaderSize,
                    metCalVersion = this.MetCalVersion,
                    index = -1,
                    parentIndex = -1,
                    procedureDate = this.procedureDate,
                    procedureAuthor = this.procedureAuthor,
                    procedureRevision = this.procedureRevision,
                    adjustmentThreshold = this.adjustmentThreshold,
                    numberOfTests = this.numberOfTests,
                    numberOfLines = this.numberOfLines,
                    configuration = this.configuration,
                    procedureProcedureList = new StringBuilder(this.DetailsProcedureProcedureList),
                    procedureStandardsList = new StringBuilder(this.DetailsProcedureStandardsList),
                    procedureSubProcedureList = new StringBuilder(this.DetailsProcedureSubProcedureList)
                };
            }
            catch (Exception e)
            {
                ShowMessage.Error(FullFileName, e);
                return null;
            }
        }
        /// <summary>
        /// Sets the group flags of an item being regrouped from its position in a run of count
        /// items; other items are left unchanged.
        /// </summary>
        internal void UpdateFlags(int numberInSequence, int count)
        {
            // only move certain items
            if (!IsBeingRebuilt) { return; }

            // A compiled item gets state E and any other gets a space, so a hidden item being
            // regrouped loses its H.
            string key = " ";
            if (IsCompiled) { key = "E"; }

            // For count 3, positions 0, 1 and 2 get "F ", "  " and " L"; for count 1 the single
            // item gets "FL".
            if (count == 1)
            {
                Flags = key + "FL";
            }
            else
            {
                if (numberInSequence == 0)
                {
                    Flags = key + "F ";
                }
                else if (numberInSequence == count - 1)
                {
                    Flags = key + " L";
                }
                else
                {
                    Flags = key + "  ";
                }
            }
        }
        /// <summary>
        /// Wrapping both the list and the value in separators matches whole entries only. With the
        /// separator written as |, the list "A|AB" becomes "|A|AB|", so "AB" is found and "B" is
        /// not. A missing list is searched as the missing marker text.
        /// </summary>
        internal bool UsesStandard(string standard)
        {
            return
                (
                    string.Concat(Config.SEPARATOR, DetailsProcedureStandardsList, Config.SEPARATOR).Contains(
                    string.Concat(Config.SEPARATOR, standard, Config.SEPARATOR))
                );
        }
        internal bool UsesSubProcedure(string subProcedure)
        {
            return
                (
                    string.Concat(Config.SEPARATOR, DetailsProcedureSubProcedureList, Config.SEPARATOR).Contains(
                    string.Concat(Config.SEPARATOR, subProcedure, Config.SEPARATOR))
                );
        }
        #endregion

        #region method handlers

        /// <summary>
        /// Reads the procedure file and fills the details, then writes the cache unless an entry
        /// exists and forceLegacy is false. Missing, empty, unreadable or corrupted files return
        /// false.
        /// </summary>
        internal bool LoadProcedureFile(bool forceLegacy = false)
        {
            if (IsFileMissing)
            {
                return false;
            }

            if (IsFileEmpty)
            {
                return false;
            }

            try
            {
                using (BinaryReader reader = new BinaryReader(new FileStream(FullFileName, FileMode.Open, FileAccess.Read)))
                {
                    // The 13th byte of the file selects the format.
                    reader.ReadBytes(12); // skip leading 12 bytes
                    // Bytes 8, 9 and 10 give versions 1, 2 and 3, and byte 32 gives "N/A"; the
                    // versions choose the parser class below.
                    switch (reader.ReadByte())
                    {
                        case 8: procedureVersion = "1"; break;
                        case 9: procedureVersion = "2"; break;
                        case 10: procedureVersion = "3"; break;
                        case 32: procedureVersion = "N/A"; break;
                        // An unknown byte replaces the title with the missing marker, which makes
                        // IsFileCorrupted true, and the version stays unset so no parser is chosen
                        // below.
                        default:
                            Title = Config.MISSING;
                            break;
                    }
                }
            }
            catch
            {
                return false;
            }

            ProcedureData procedureData = null;
            // Uses the Details property rather than the field; the missing-file case already
            // returned above.
            switch (DetailsProcedureVersion)
            {
                case "1":
                    procedureData = new ProcedureDataVersion1(FullFileName);
                    break;
                case "2":
                    procedureData = new ProcedureDataVersion2(FullFileName);
                    break;
                case "3":
                    procedureData = new ProcedureDataVersion3(FullFileName);
                    break;
                // "N/A" files are parsed as text and return at once, so they are never written to
                // the cache here.
                case "N/A":
                    return PopulateProcedureDetails(FullFileName);
            }
            // Lets the UI repaint after the parser has been created.
            Application.DoEvents();
            // set the class attribute that determines if user wants to use dat files or parse the .pro
            if (procedureData != null) { procedureData.ForceLegacy = forceLegacy; }

            // Checked after the parser switch so an unknown header byte, which set the title to
            // the missing marker, stops here.
            if (IsFileCorrupted)
            {
                return false;
            }

            if (PopulateProcedureDetails(procedureData) == false)
            {
                return false;
            }

            // suppress caching informational 
            if (IsCached == true && forceLegacy == false)
            {
                // An existing cache entry is kept as is; forceLegacy true always rewrites it.
                return true;
            }

            return WriteCache();
        }
        /// <summary>
        /// Sets the state flag to a space unless it already is one; errors from flags that are too
        /// short are ignored.
        /// </summary>
        private void SetUncompiled()
        {
            try
            {
                if (Flags[0] == ' ') { return; }
                Flags = " " + Flags.Substring(1, 2);
            }
            catch
            { }
        }
        /// <summary>
        /// Parses a text procedure file: marks the entry uncompiled, reads every line with the
        /// current encoding, then feeds each labelled value through ProcessTokenData.
        /// </summary>
        private bool PopulateProcedureDetails(string fileSpec)
        {
            SetUncompiled();
            // READ THE PRO FILE FROM DISK
            uncompiledProcedureData = File.ReadAllLines(fileSpec, encoding);

            // Each token number selects one label in GetUncompiledData; the same numbers are used
            // by ProcessTokenData.
            int[] tokens = { 5, 6, 7, 8, 9, 10, 11, 12, 84 };

            // Tokens are processed label by label, so all INSTRUMENT lines are handled before any
            // DATE line, whatever their order in the file.
            for (int t = 0; t < tokens.Length; t++)
            {
                string[] rawData = GetUncompiledData(tokens[t]);
                for (int d = 0; d < rawData.Length; d++)
                {
                    ProcessTokenData(tokens[t], rawData[d]);
                }
            }
            return true;
        }
        /// <summary>
        /// Fills the details from a parsed binary procedure, one entry at a time; errors are shown
        /// with the file name and give false.
        /// </summary>
        private bool PopulateProcedureDetails(ProcedureData procedureData)
        {
            try
            {
                #region scrape the data
                // Entries with empty text are skipped before their token is read.
                for (int i = 0; i < procedureData.NumberOfLines; i++)
                {
                    string entry = procedureData.Entry(i);
                    if (entry.Length > 0)
                    {
                        int token = procedureData.Token(i);
                        if (token == 9)
                        {
                            // The adjustment threshold is stored as an 8-byte IEEE 754 double in
                            // the raw entry; it is converted and printed with up to 12 significant
                            // digits plus a percent sign, so a stored 70 shows as "70%".
                            adjustmentThreshold = (IEEE754.RawByteDataToDouble(((string)procedureData.EntryRaw(i)).Substring(0, 8), encoding)).ToString("G12") + "%";
                        }
                        else
                        {
                            ProcessTokenData(token, entry);
                        }
                    }
                    // Called for every entry so the UI stays responsive while a long file is
                    // scanned.
                    Application.DoEvents();
                }
                // These values come from the parser itself, not from entries.
                isExecutable = procedureData.IsExecutable;
                isCompiled = procedureData.IsCompiled;
                headerSize = procedureData.GetHeaderSize();
                // Writes the field rather than the property, so the file-reading encoding is not
                // switched here.
                metCalVersion = procedureData.MetCalVersion;
                numberOfLines = procedureData.NumberOfLines.ToString();
                #endregion
                return true;
            }
            catch (Exception e)
            {
                ShowMessage.Error(FullFileName, e);
                return false;
            }
        }
        /// <summary>
        /// Stores one tokenized value. Instrument entries (5) and sub-procedures (30) build
        /// separator-joined lists, and standards (84) and configuration (12) build the standards
        /// list; unknown tokens are ignored.
        /// </summary>
        private void ProcessTokenData(int token, string entry)
        {
            switch (token)
            {
                // Instrument entries are appended in order without a duplicate check.
                case 5:
                    if (this.procedureProcedureList == null)
                    {
                        this.procedureProcedureList = new StringBuilder();
                    }
                    else
                    {
                        this.procedureProcedureList.Append(Config.SEPARATOR);
                    }
                    this.procedureProcedureList.Append(entry);
                    break;
                // The first date wins; later date entries are ignored.
                case 6:
                    if (this.procedureDate == null)
                    {
                        this.procedureDate = entry;
                    }
                    break;
                // Only fills an author that is still missing or blank, so the first non-blank
                // author wins.
                case 7:
                    if (this.DetailsProcedureAuthor == Config.MISSING || this.DetailsProcedureAuthor.Trim().Length == 0)
                    {
                        this.procedureAuthor = entry;
                    }
                    break;
                // Revision, threshold and test count keep the last value found.
                case 8:
                    this.procedureRevision = entry;
                    break;
                case 9:
                    this.adjustmentThreshold = entry;
                    break;
                case 10:
                    this.numberOfTests = entry;
                    break;
                // Values under three characters after trimming are skipped, and a configuration
                // entry is also listed as a standard.
                case 12:
                case 84:
                    if (entry.Trim().Length >= 3)
                    {
                        if (token == 12)
                        {
                            configuration = entry;
                        }

                        // The first entry starts the list; later entries are appended only if not
                        // already present as a whole entry.
                        if (procedureStandardsList == null)
                        {
                            procedureStandardsList = new StringBuilder();
                            procedureStandardsList.Append(entry);
                        }
                        else
                        {
                            if (UsesStandard(entry) == false)
                            {
                                procedureStandardsList.Append(Config.SEPARATOR);
                                procedureStandardsList.Append(entry);
                            }
                        }
                        // Raised for every accepted entry, duplicates included, with this
                        // procedure's Index.
                        OnAdded(Category.Standard, entry, Index);
                    }
                    break;
                // Sub-procedures are handled like standards: the list is kept free of duplicates
                // but every entry is reported.
                case 30:
                    if (procedureSubProcedureList == null)
                    {
                        procedureSubProcedureList = new StringBuilder();
                        procedureSubProcedureList.Append(entry);
                    }
                    else
                    {
                        if (UsesSubProcedure(entry) == false)
                        {
                            procedureSubProcedureList.Append(Config.SEPARATOR);
                            procedureSubProcedureList.Append(entry);
                        }
                    }
                    OnAdded(Category.SubProcedure, entry, Index);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Returns the values of every line in the text file that starts with the label for the
        /// token, or an empty array for an unknown token or when nothing matches.
        /// </summary>
        private string[] GetUncompiledData(int token)
        {
            var queryable = uncompiledProcedureData.AsQueryable();
            string searchString = string.Empty;
            switch (token)
            {
                case 5: searchString = "INSTRUMENT:"; break;
                case 6: searchString = "DATE:"; break;
                case 7: searchString = "AUTHOR:"; break;
                case 8: searchString = "REVISION:"; break;
                case 9: searchString = "ADJUSTMENT THRESHOLD:"; break;
                case 10: searchString = "NUMBER OF TESTS:"; break;
                case 11: searchString = "NUMBER OF LINES:"; break;
                case 12: searchString = "CONFIGURATION:"; break;
                case 84: searchString = "STANDARD:"; break;
                default: return new string[0];
            }
            // Values start at column 23, so only lines longer than 23 characters count; for a line
            // of "DATE:" padded to column 23 followed by a date, the date text is returned. The
            // match is case-sensitive.
            var filtered = queryable.Where(s => s.Length > 23 && s.StartsWith(searchString)).Select(s => s.Substring(23));
            if (filtered.Count() == 0)
            {
                return new string[0];
            }
            else
            {
                return filtered.ToArray();
            }
        }

        #endregion

        #region sort methods
        /// <summary>
        /// Comparison delegates for grid column sorting; each Desc variant swaps the arguments. Except
        /// for the version comparisons, a null property value on the first argument throws.
        /// </summary>
        public static int CompareProceduresTitle(Procedure p1, Procedure p2)
        {
            return p1.Title.CompareTo(p2.Title);
        }
        public static int CompareProceduresTitleDesc(Procedure p1, Procedure p2)
        {
            return p2.Title.CompareTo(p1.Title);
        }
        public static int CompareProceduresReferences(Procedure p1, Procedure p2)
        {
            return p1.PipedReferences.CompareTo(p2.PipedReferences);
        }
        public static int CompareProceduresReferencesDesc(Procedure p1, Procedure p2)
        {
            return p2.PipedReferences.CompareTo(p1.PipedReferences);
        }
        public static int CompareProceduresAuthor(Procedure p1, Procedure p2)
        {
            return p1.Author.CompareTo(p2.Author);
        }
        public static int CompareProceduresAuthorDesc(Procedure p1, Procedure p2)
        {
            return p2.Author.CompareTo(p1.Author);
        }
        public static int CompareProceduresRev(Procedure p1, Procedure p2)
        {
            return p1.Rev.CompareTo(p2.Rev);
        }
        public static int CompareProceduresRevDesc(Procedure p1, Procedure p2)
        {
            return p2.Rev.CompareTo(p1.Rev);
        }
        public static int CompareProceduresDate(Procedure p1, Procedure p2)
        {
            // Dates that parsed are in yyyy-MM-dd form, so they sort chronologically; unparsed raw
            // dates and the missing marker sort among them as plain text.
            return p1.Date.CompareTo(p2.Date);
        }
        public static int CompareProceduresDateDesc(Procedure p1, Procedure p2)
        {
            return p2.Date.CompareTo(p1.Date);
        }
        public static int CompareProceduresMC(Procedure p1, Procedure p2)
        {
            return p1.MC.CompareTo(p2.MC);
        }
        public static int CompareProceduresMCDesc(Procedure p1, Procedure p2)
        {
            return p2.MC.CompareTo(p1.MC);
        }
        /// <summary>
        /// ProcVer can be null when no version was read, so string.Compare is used, which orders
        /// null before any string.
        /// </summary>
        public static int CompareProceduresProcVer(Procedure p1, Procedure p2)
        {
            return string.Compare(p1.ProcVer, p2.ProcVer);
        }
        public static int CompareProceduresProcVerDesc(Procedure p1, Procedure p2)
        {
            return string.Compare(p2.ProcVer, p1.ProcVer);
        }
        public static int CompareProceduresFileName(Procedure p1, Procedure p2)
        {
            return p1.FileName.CompareTo(p2.FileName);
        }
        public static int CompareProceduresFileNameDesc(Procedure p1, Procedure p2)
        {
            return p2.FileName.CompareTo(p1.FileName);
        }
        public static int CompareProceduresInstrumentLines(Procedure p1, Procedure p2)
        {
            return p1.InstrumentLines.CompareTo(p2.InstrumentLines);
        }
        public static int CompareProceduresInstrumentLinesDesc(Procedure p1, Procedure p2)
        {
            return p2.InstrumentLines.CompareTo(p1.InstrumentLines);
        }
        #endregion

    }
}
