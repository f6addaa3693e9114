/*
 * Exception thrown by the encryption helpers, optionally carrying the underlying failure as its
 * inner exception.
 */
using System;

namespace Selmetra.Calibration.Encryption
{
	public class EncryptionException : Exception
	{
		public EncryptionException(String errorMessage)
			: base(errorMessage)
		{
		}

		public EncryptionException(String errorMessage, Exception innerEx)
			: base(errorMessage, innerEx)
		{
		}
	}
}
