/*
 * Shared communication constants: buffer size 4096 and default timeout 2000.
 */
namespace Selmetra.Calibration.Communications.Helpers
{
	public class CommunicationManagerHelper
    {
	    public const int CommBufferSize = 4096;
	    public const int DefaultCommTimeout = 2000;
    }
}
