using System.Collections.Generic;
using Selmetra.Calibration.Communications;

namespace Zaltevik
{
    /// <summary>
    /// The FSC global variables that configure an instrument's remote interface (Instruments.GetFscName
    /// names them).
    /// </summary>
    public enum FSCGlobalVariableStartAddress : uint
    {
        IEEE1 = 1,
        IEEE1A,
        USB1A,
        USBBootLoader,
        USBDisable,
        InstrumentOptions,
        OutputCalibrationInterface,
        GPIBEmulationMimic
    }

    /// <summary>
    /// The FSCs that work with the instrument being configured, per remote interface, as a
    /// display text ("A, B").
    /// </summary>
    public static class FscInfo
    {
        private static readonly Dictionary<RemoteInterface, string> _fscs = new Dictionary<RemoteInterface, string>();

        public static void ClearFscInfo() => _fscs.Clear();

        public static void SetFscInfo(RemoteInterface remoteInterface, string fscs) => _fscs[remoteInterface] = fscs;

        public static string GetFscInfo(RemoteInterface remoteInterface) => _fscs.TryGetValue(remoteInterface, out string fscs) ? fscs : string.Empty;
    }
}
