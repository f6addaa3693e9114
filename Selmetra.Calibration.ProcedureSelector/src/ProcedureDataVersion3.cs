/*
 * Reads version 3 procedures, whose lines vary in length instead of using the fixed LineLength of
 * earlier versions. The base constructor loads the bytes and picks the encoding. This constructor
 * then reads a table of two-byte lengths, one per line, at byte 21, or at byte 3479 when the
 * executable flag is set. The line data follows straight after that table. ProcedureEntry cuts
 * each line by position and length, and Token, Header and Entry slice the result at a 24-character
 * header.
 */
using System;
using Selmetra.Calibration.Metcal;

namespace Selmetra.Calibration.ProcedureSelector
{
    class ProcedureDataVersion3 :ProcedureData
    {
        #region FIELDS

        int[] procedurePositions;
        int[] procedureLengths;

        const int FILE_OFFSET_EXEC = 3479;
        const int FILE_OFFSET_NONEXEC = 21;
        /// <summary>
        /// Used only by this class's overrides; base members such as LineHeaderLength still use the
        /// base's own 12.
        /// </summary>
        const int HEADER_LENGTH = 24;

        #endregion

        #region CONSTRUCTORS

        internal ProcedureDataVersion3()
        {
        }

        internal ProcedureDataVersion3(string fileSpec)
            : base(fileSpec)
        {
            this.PopulateProcedureArrays();
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets number of statements in procedure.
        /// </summary>
        internal int NumberOfStatements
        {
            get
            {
                // Little-endian 16-bit count: byte 17 = 5 and byte 18 = 1 give 256 + 5 = 261.
                return 256 * fileBytes[18] + fileBytes[17];
            }
        }

        /// <summary>
        /// Gets number of comments in procedure.
        /// </summary>
        internal int NumberOfComments
        {
            get
            {
                return 256 * fileBytes[20] + fileBytes[19];
            }
        }

        /// <summary>
        /// Gets the number of lines in the procedure.
        /// </summary>
        internal override int NumberOfLines
        {
            get
            {
                return (this.NumberOfStatements + this.NumberOfComments);
            }
        }

        #endregion

        #region METHODS

        private int GetFileOffset()
        {
            if (this.IsExecutable)
            {
                return FILE_OFFSET_EXEC;
            }
            else
            {
                return FILE_OFFSET_NONEXEC;
            }
        }

        private void PopulateProcedureArrays()
        {
            try
            {
                // Any exception below is swallowed, and entries not reached keep position and
                // length zero.
                this.procedurePositions = new int[this.NumberOfLines];
                this.procedureLengths = new int[this.NumberOfLines];

                // Lines are packed back to back from the end of the length table; a non-executable
                // file with 3 lines starts at 21 + 6 = 27, and lengths 30 and 40 put the lines at
                // 27, 57 and 97.
                int procPositionNext = this.GetHeaderSize();
                int thisLength = 0;
                int fileOffset = this.GetFileOffset();

                for (int i = 0; i < this.NumberOfLines; i++)
                {
                    procedurePositions[i] = procPositionNext;
                    thisLength = 256 * fileBytes[fileOffset + 1] + fileBytes[fileOffset];
                    procedureLengths[i] = thisLength;

                    procPositionNext += thisLength;
                    fileOffset += 2;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets a deep copy of the procedure.
        /// </summary>
        internal override ProcedureData MemberwiseCopy()
        {
            var copy = (ProcedureDataVersion3)this.MemberwiseClone();
            // Unlike the version 1 and 2 copies, the bytes and both arrays are cloned, so copy and
            // original share none of them.
            copy.fileBytes = (byte[])this.fileBytes.Clone();
            copy.procedurePositions = (int[])this.procedurePositions.Clone();
            copy.procedureLengths = (int[])this.procedureLengths.Clone();
            return copy;
        }

        /// <summary>
        /// Gets size of header.
        /// </summary>
        internal override int GetHeaderSize()
        {
            // Two bytes per line of length table after the fixed offset chosen by the executable
            // flag.
            return (this.NumberOfLines * 2 + this.GetFileOffset());
        }

        /// <summary>
        /// Returns procedure statement at specified line.
        /// </summary>
        /// <param name="index">line to return</param>
        internal override string ProcedureEntry(int index)
        {
            try
            {
                // No range check here; a bad index throws, and the catch reports it and returns
                // empty.
                var bytes = new byte[procedureLengths[index]];
                Buffer.BlockCopy(fileBytes, procedurePositions[index], bytes, 0, procedureLengths[index]);
                return this.encoding.GetString(bytes);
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
        internal override char Token(int index)
        {
            // Neither the base range check nor a catch is repeated, so callers pass an index whose
            // entry is not empty.
            return this.ProcedureEntry(index)[0];
        }

        /// <summary>
        /// Gets the header at the specified index.
        /// </summary>
        /// <param name="index">index</param>
        internal override string Header(int index)
        {
            return this.ProcedureEntry(index).Left(HEADER_LENGTH).LeftOfNull();
        }

        /// <summary>
        /// Gets the actionDetails.Procedure entry at the specified index.
        /// </summary>
        /// <param name="index">index</param>
        internal override string Entry(int index)
        {
            try
            {
                // The test counts bytes while Substring counts decoded characters; if multi-byte
                // characters leave fewer than 24, Substring throws and the catch returns empty.
                if (procedureLengths[index] <= HEADER_LENGTH)
                {
                    return string.Empty;
                }

                return this.ProcedureEntry(index).Substring(HEADER_LENGTH).LeftOfNull();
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
