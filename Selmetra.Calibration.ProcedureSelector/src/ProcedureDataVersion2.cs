/*
 * Same shape as the version 1 class, but its fixed-length lines begin at byte 3479, which the base
 * class uses for both the line count and each line's position.
 */
namespace Selmetra.Calibration.ProcedureSelector
{
    /// <summary>
    /// Gets a version 2 procedure object.
    /// </summary>
    class ProcedureDataVersion2 : ProcedureData
    {
        #region FIELDS

        const int FILE_OFFSET = 3479;

        #endregion

        #region CONSTRUCTORS

        internal ProcedureDataVersion2()
        {
        }

        internal ProcedureDataVersion2(string fileSpec)
            : base(fileSpec)
        {
        }

        #endregion
        #region METHODS

        internal override ProcedureData MemberwiseCopy()
        {
            // Original and copy share one byte array.
            var copy = (ProcedureDataVersion2)this.MemberwiseClone();
            copy.fileBytes = this.fileBytes;
            return copy;
        }

        internal override int GetHeaderSize()
        {
            return FILE_OFFSET;
        }
        #endregion
    }
}
