using Selmetra.Calibration.Metcal;

namespace Zaltevik
{
    /// <summary>
    /// The engine's display side: holds the command runner through which its events reach the
    /// program's views.
    /// </summary>
    public static class GUI
    {
        private static CommandRunner commandRunner;

        public static void SetCommandRunner(CommandRunner runner)
        {
            commandRunner = runner;
        }

        public static CommandRunner GetCommandRunner()
        {
            return commandRunner;
        }
    }
}
