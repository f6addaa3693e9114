/*
 * Attribute carrying a port name, trimmed once when constructed and readable only within this
 * assembly.
 */
using System;
using System.Security.Cryptography;

namespace Selmetra.Calibration.Communications
{
    public class PortNameAttribute : Attribute
    {
        internal readonly string Value;

        internal PortNameAttribute(string value)
        {
            // A null value throws here.
            Value = value.Trim();
        }
    }
}
