/*
 * Exception type for communication failures. Only the GpibException constructor fills ErrorCode,
 * casting the driver's code to uint; every other constructor leaves it at 0.
 */
using System;
using NationalInstruments.NI4882;

namespace Selmetra.Communications.Helpers
{
	public class SelmetraCommException : Exception
	{
		public SelmetraCommException(string message)
			: base(message)
		{
		}

		public SelmetraCommException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public SelmetraCommException(GpibException ex)
			: base(ex.Message, ex)
		{
			ErrorCode = (uint)ex.ErrorCode;
		}

		public SelmetraCommException(Exception ex)
			: base(ex.Message, ex)
		{
		}

		public uint ErrorCode { get; set; }
	} 
}
