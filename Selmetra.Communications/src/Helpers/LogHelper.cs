/*
 * Holds the logger shared by the communications code and formats commands as hex for log lines.
 */
using System.Text;
using Selmetra.Calibration.Logger;

namespace Selmetra.Communications.Helpers
{
    public static class LogHelper
    {
        public static ISelmetraLogger CommLogger { get; set; }

        /// <summary>
        /// Encodes the text as ASCII and writes each byte as " 0xNN", so "AB" becomes " 0x41 0x42",
        /// with a leading space. Empty input gives an empty string.
        /// </summary>
        public static string CommandToHexBytes(string cmd)
        {
            var byteString = string.Empty;
            var data = Encoding.ASCII.GetBytes(cmd);
            for (var i = 0; i < data.Length; i++)
            {
                var value = data[i];
                byteString = $"{byteString} 0x{value:X2}";
            }
            return byteString;
        }

        /// <summary>
        /// Only the first count bytes are formatted. count must not exceed cmd.Length.
        /// </summary>
        public static string CommandToHexBytes(byte[] cmd, int count)
        {
            var byteString = string.Empty;
            for (var i = 0; i < count; i++)
            {
                var value = cmd[i];
                byteString = $"{byteString} 0x{value:X2}";
            }
            return byteString;
        }
    }
}
