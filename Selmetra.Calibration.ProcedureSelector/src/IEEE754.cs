/*
 * Turns a string into a double by encoding it and reading its first eight bytes.
 */
using System;
using System.Text;

namespace Selmetra.Calibration.ProcedureSelector
{
    internal static class IEEE754
    {
        internal static double RawByteDataToDouble(string rawData, Encoding e)
        {
            return BitConverter.ToDouble(e.GetBytes(rawData), 0);
        }
    }
}
