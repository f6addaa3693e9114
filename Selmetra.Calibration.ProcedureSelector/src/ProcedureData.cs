using System;
using System.IO;
using Selmetra.Calibration.Metcal;
using System.Text;

namespace Selmetra.Calibration.ProcedureSelector
{
    /// <summary>
    /// Base for the three procedure file formats. Subclasses supply the offset of the first line,
    /// and version 3 also supplies per-line positions and lengths.
    /// </summary>
    abstract class ProcedureData
    {
        #region FIELDS

        /// <summary>
        /// Fixed line widths in bytes. The long width applies only to files whose recorded version
        /// is at least 8.2 and where the legacy width is not forced.
        /// </summary>
        const int LINE_LENGTH_LEGACY = 92;
        const int LINE_LENGTH_LONG = 270;
        const int HEADER_LENGTH = 12;

        protected byte[] fileBytes;
        private Version metcalVersion;
        private bool forceLegacy = false;

        protected Encoding encoding = Encoding.UTF8;

        #endregion

        #region CONSTRUCTORS

        internal ProcedureData()
        {
        }

        internal ProcedureData(string fileSpec)
            : this()
        {
            // The whole file stays in memory, and every line accessor slices this array. A file
            // shorter than 12 bytes makes the BlockCopy below throw.
            fileBytes = File.ReadAllBytes(fileSpec);
            byte[] bytes = new byte[8];

            Buffer.BlockCopy(fileBytes, 4, bytes, 0, 8);
            
            // The first byte of the version field picks UTF-8 or the system ANSI code page.
            // Version 3 entries are later decoded with this same choice.
            encoding = (bytes[0] == 0x08) ? Encoding.UTF8 : Encoding.Default;
            string mcversion = encoding.GetString(bytes); 

            if (mcversion != null)
            {
                // The version text ends at the first null. If it does not parse, the property
                // below reports Config.MISSING.
                this.metcalVersion = VersionUtilites.ParseVersion(mcversion.LeftOfNull());
            }
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets the number of bytes in a procedure line header.
        /// </summary>
        internal int LineHeaderLength
        {
            get
            {
                return HEADER_LENGTH;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the legacy line length is forced.
        /// </summary>
        internal bool ForceLegacy
        {
            get
            {
                return this.forceLegacy;
            }
            set
            {
                this.forceLegacy = value;
            }
        }

        /// <summary>
        /// Gets the line length.
        /// </summary>
        internal int LineLength
        {
            get
            {
                // With no version the width falls back to the legacy length, so NumberOfLines is
                // still computable.
                if (metcalVersion == null)
                {
                    return LINE_LENGTH_LEGACY;
                }
                else if (this.metcalVersion >= new Version("8.2.0.0"))
                {
                    if (this.forceLegacy)
                    {
                        return LINE_LENGTH_LEGACY;
                    }
                    else
                    {
                        return LINE_LENGTH_LONG;
                    }
                }
                else
                {
                    return LINE_LENGTH_LEGACY;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the actionDetails.Procedure is executable or not.
        /// </summary>
        internal virtual bool IsExecutable
        {
            // Flags come from the byte at offset 13: bit 0x10 marks executable and bit 0x02 marks
            // compiled.
            get { return (fileBytes[13] & 0x10) != 0; }
        }

        /// <summary>
        /// Gets a value indicating whether the procedure is compiled or not.
        /// </summary>
        internal virtual bool IsCompiled
        {
            get { return (fileBytes[13] & 0x02) != 0; }
        }

        /// <summary>
        /// Gets the number of lines in the procedure. In the case of Procedure Version 3,
        /// that'd be the number of statements + the number of comments.
        /// </summary>
        internal virtual int NumberOfLines
        {
            // Trailing bytes shorter than a full line are dropped by the integer division. For
            // example, with a 182-byte header, a legacy width of 92 and a 1000-byte file,
            // (1000-182)/92 = 8 lines.
            get { return (fileBytes.Length - GetHeaderSize()) / LineLength; }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Gets a deep copy of the procedure.
        /// </summary>
        /// <returns></returns>
        internal virtual ProcedureData MemberwiseCopy()
        {
            // The base class returns null. Only the subclasses produce a real copy.
            return null;
        }

        /// <summary>
        /// Gets Metcal version of action procedure.
        /// </summary>
        internal virtual string MetCalVersion
        {
            get
            {
                if (metcalVersion == null)
                {
                    return Config.MISSING;
                }
                else
                {
                    return this.metcalVersion.ToString();
                }
            }
        }

        /// <summary>
        /// Appended to file offset to get to the first line.
        /// </summary>
        /// <returns></returns>
        internal virtual int GetHeaderSize()
        {
            return 0;
        }

        /// <summary>
        /// Gets actionDetails.Procedure entry.
        /// </summary>
        /// <param name="index"></param>
        internal virtual string ProcedureEntry(int index)
        {
            // An out-of-range index yields an empty string instead of throwing, so callers can
            // probe past the end.
            if (index < 0 || index > NumberOfLines - 1)
            {
                return string.Empty;
            }

            try
            {
                var bytes = new byte[this.LineLength];
                Buffer.BlockCopy(fileBytes, this.GetHeaderSize() + index * this.LineLength, bytes, 0, this.LineLength);
                var utf8 = Encoding.UTF8.GetString(bytes);
                // The line is decoded as UTF-8 first. If that produces U+FFFD replacement
                // characters, the same bytes are decoded with the ANSI code page instead.
                if (utf8.Contains("�"))
                {
                    return Encoding.Default.GetString(bytes);
                }
                else 
                {
                    return utf8;
                }
            }
            catch (Exception e)
            {
                ShowMessage.Error(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the token at the specified index.
        /// </summary>
        /// <param name="index">index</param>
        internal virtual char Token(int index)
        {
            if (index < 0 || index > NumberOfLines - 1)
            {
                return ' ';
            }

            try
            {
                // An empty decoded line throws here, and the catch returns a space.
                return this.ProcedureEntry(index)[0];
            }
            catch (Exception e)
            {
                ShowMessage.Error(e);
                return ' ';
            }
        }

        /// <summary>
        /// Gets the header at the specified index.
        /// </summary>
        /// <param name="index">index</param>
        internal virtual string Header(int index)
        {
            if (index < 0 || index > NumberOfLines - 1)
            {
                return string.Empty;
            }

            try
            {
                // A line shorter than 12 characters throws in Substring, and the catch then
                // reports an error and returns empty.
                return this.ProcedureEntry(index).Substring(0, HEADER_LENGTH).LeftOfNull();
            }
            catch (Exception e)
            {
                ShowMessage.Error(e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the actionDetails.Procedure entry at the specified index.
        /// </summary>
        /// <param name="index">index</param>
        internal virtual string Entry(int index)
        {
            if (index < 0 || index > NumberOfLines - 1)
            {
                return string.Empty;
            }

            // Only text up to the first null is kept, because the fixed-width lines are padded.
            return (this.EntryRaw(index)).LeftOfNull();
        }

        /// <summary>
        /// Gets the actionDetails.Procedure entry at the specified index, limited to 56 characters after the header.
        /// </summary>
        /// <param name="index">index</param>
        internal virtual string EntryRaw(int index)
        {
            try
            {
                var ret = this.ProcedureEntry(index);
                // A line holding only its header has no entry text.
                if (ret.Length <= HEADER_LENGTH)
                {
                    return string.Empty;
                }

                string s = ret.Substring(HEADER_LENGTH);
                // The entry text is capped at 56 characters after the header, whatever the line
                // width.
                if (s.Length > 56)
                {
                    s = s.Substring(0, 56);
                }
                return s;
            }
            catch (Exception e)
            {
                ShowMessage.Error(e);
                return string.Empty;
            }
        }
        #endregion
    }
}
