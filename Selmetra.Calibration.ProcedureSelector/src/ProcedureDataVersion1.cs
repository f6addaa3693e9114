/*
 * Supplies the version 1 layout to the base class, which reads the file and cuts its fixed-length
 * lines; only the offset of the first line and the copying differ here.
 */
namespace Selmetra.Calibration.ProcedureSelector
{
    /// <summary>
    /// Gets a version 1 procedure object.
    /// </summary>
    class ProcedureDataVersion1 : ProcedureData
    {
        #region FIELDS

        const int FILE_OFFSET = 182; //16 + 166 to get to first procedure line.

        #endregion

        #region CONSTRUCTORS

        internal ProcedureDataVersion1()
        {
        }

        internal ProcedureDataVersion1(string fileSpec)
            : base(fileSpec)
        {
        }

        #endregion
        #region METHODS

        internal override ProcedureData MemberwiseCopy()
        {
            // The copy refers to the same byte array as the original.
            var copy = (ProcedureDataVersion1)this.MemberwiseClone();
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
