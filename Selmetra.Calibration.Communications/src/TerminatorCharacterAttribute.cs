/*
 * Attribute carrying a terminator string, trimmed once when constructed and readable only within
 * this assembly.
 */
using System;

namespace Selmetra.Calibration.Communications
{
    public class TerminatorCharacterAttribute : Attribute
    {
        internal readonly string Value;

        internal TerminatorCharacterAttribute(string value)
        {
            // Trim removes carriage returns and line feeds too, so a terminator of only those
            // becomes empty.
            Value = value.Trim();
        }
    }
}
