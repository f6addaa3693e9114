/*
 * Packs and unpacks GPIB addresses as text. GetFullAddress builds either a two-digit primary
 * ("05") or a single integer with the secondary in the high byte. ParseGpibAddress reverses this
 * for strings such as "GPIB0::5" or "0:25093" and returns the board and addresses as out values.
 * GpibSettings uses both: parsing in its string constructor and formatting in GetName.
 */
using NationalInstruments.NI4882;
using System;

namespace Selmetra.Communications.Helpers
{
    public static class GpibHelper
    {
        #region Methods
        public static string GetFullAddress(Address address)
        {
            var primaryAddress = address.PrimaryAddress;
            // A secondary of 0 is treated as absent here, so it never reaches the packed form.
            var secondaryAddress = address.SecondaryAddress > 0 ? address.SecondaryAddress : CommunicationConstants.GPIB_ADDRESS_NONE;

            return GetFullAddress(primaryAddress, secondaryAddress);
        }

        public static string GetFullAddress(int primaryAddress, int secondaryAddress = CommunicationConstants.GPIB_ADDRESS_NONE)
        {
            // Primary 0 is rejected even though GPIB_ADDRESS_MIN is 0, so valid primaries are 1 to
            // 30.
            if (primaryAddress <= 0 || primaryAddress > CommunicationConstants.GPIB_ADDRESS_MAX) throw new Exception($"Primary address out of range: {primaryAddress}");

            if (secondaryAddress != CommunicationConstants.GPIB_ADDRESS_NONE)
            {
                // Accepts the secondary raw or with 96 added: 98 becomes 2, and 2 stays 2.
                int sa = secondaryAddress < CommunicationConstants.GPIB_SECONDARY_ADDRESS_OFFSET ? secondaryAddress : secondaryAddress - CommunicationConstants.GPIB_SECONDARY_ADDRESS_OFFSET;
                if (sa < 0 || sa > CommunicationConstants.GPIB_ADDRESS_MAX) throw new Exception($"Secondary address out of range: {secondaryAddress}");
                // Operator precedence gives ((96 + sa) << 8) | primary. Primary 5 with secondary 2
                // gives (98 << 8) | 5 = 25088 + 5 = 25093.
                return $"{CommunicationConstants.GPIB_SECONDARY_ADDRESS_OFFSET + sa << 8 | primaryAddress}";
            }
            // Zero-padded to two digits, so primary 5 becomes "05".
            return $"{primaryAddress:D02}";
        }

        public static void ParseGpibAddress(string address, out int board, out byte primaryAddress, out byte secondaryAddress, out bool hasSecondaryAddress)
        {
            var parts = address.ToUpper().Split(":".ToCharArray());
            board = 0;
            primaryAddress = 0;
            secondaryAddress = 0;
            hasSecondaryAddress = false;
            try
            {
                if (parts.Length < 2) throw new Exception("Invalid address format: " + address);
                // "GPIB0" yields board 0, and a bare "GPIB" also yields board 0. A first part
                // without GPIB must be a plain number.
                if (parts[0].Contains("GPIB"))
                {
                    var board_num_string = parts[0].Substring(4);
                    board = board_num_string.Length == 0 ? 0 : int.Parse(parts[0].Substring(4));
                }
                else
                {
                    board = int.Parse(parts[0]);
                }
                var i = 1;
                // Skips the empty parts that "::" separators leave, so in "GPIB0::5::INSTR" the
                // address is "5". Any parts after it are ignored.
                while (i < parts.Length && string.IsNullOrWhiteSpace(parts[i])) { i++; }
                if (i == parts.Length) throw new Exception("Invalid address format: " + address);
                if (!int.TryParse(parts[i], out var addr)) throw new Exception("Invalid address format: " + address);
                // Any value above 30 is taken as packed. For 25093, the low byte gives primary 5
                // and (25093 >> 8) - 96 gives secondary 2.
                if (addr > CommunicationConstants.GPIB_ADDRESS_MAX)
                {
                    primaryAddress = (byte)(addr & 0xff);
                    secondaryAddress = (byte)((addr >> 8) - CommunicationConstants.GPIB_SECONDARY_ADDRESS_OFFSET);
                    hasSecondaryAddress = true;
                }
                else
                {
                    primaryAddress = (byte)addr;
                }
                if ((primaryAddress <= 0 || primaryAddress > CommunicationConstants.GPIB_ADDRESS_MAX) || (secondaryAddress < 0 || secondaryAddress > CommunicationConstants.GPIB_ADDRESS_MAX))
                    throw new Exception("Invalid address format: " + address);
            }
            catch
            {
                // Every failure in the block above, including int.Parse errors, becomes this one
                // message, so the caller always sees the original address text.
                throw new Exception("Invalid address format: " + address);
            }
            if (primaryAddress == 0) throw new Exception("Invalid address format: " + address);
        } 
        #endregion
    }
}
