using Selmetra.Calibration.Metcal.Helpers;

namespace Selmetra.Calibration.Metcal.Configuration
{
    /// <summary>
    /// Manages access to ConfigurationManager for for "user configured instruments"
    /// </summary>
    public class UserConfiguredInstrumentsManager : Selmetra.Calibration.Configuration.ConfigurationManager
    {
        /// <summary>
        /// The instance is built once by the static constructor and exposed through Instance; the
        /// private constructor stops any other copy being made.
        /// </summary>
        private static readonly UserConfiguredInstrumentsManager _instance;

        /// <summary>
        /// Runs once on first use of the type, so the logged line marks when the shared store was
        /// first touched.
        /// </summary>
        static UserConfiguredInstrumentsManager()
        {
            _instance = new UserConfiguredInstrumentsManager();

            MCLogger.Log($"UserConfiguredInstrumentsManager (static)");
        }

        private UserConfiguredInstrumentsManager()
            : base()
        {
            MCLogger.Log($"UserConfiguredInstrumentsManager");
        }

        /// <summary>
        /// Gets the single, shared instance of this object
        /// </summary>
        public static UserConfiguredInstrumentsManager Instance { get { return _instance; } }
    }
}
