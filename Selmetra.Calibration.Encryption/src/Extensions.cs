/*
 * Formats a byte array as uppercase hex, two digits per byte; e.g. {0x0A, 0xFF} gives "0AFF".
 */
using System;
using System.Text;

namespace Selmetra.Calibration.Encryption
{
	public static class Extensions
	{
		public static String ByteArrayToHexString(this Byte[] ba)
		{
			var sb = new StringBuilder(ba.Length*2);

			foreach (var value in ba)
			{
				sb.AppendFormat("{0:X2}", value);
			}

			return sb.ToString();
		}
	}
}
