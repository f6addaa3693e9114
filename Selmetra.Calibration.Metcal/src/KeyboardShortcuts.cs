/*
 * Declares application-wide routed commands and, in the static constructor, gives each one exactly
 * one key gesture so that WPF raises the command when those keys are pressed. A RoutedCommand
 * carries no behavior of its own; a command only does something where a CommandBinding handles it.
 * Tab switching, the two selection commands, export and login use a modifier plus a letter.
 * Running, stopping and terminating a procedure, instrument configuration and help use F-keys,
 * Escape or Alt plus a period.
 */
using System.Windows.Input;

namespace Selmetra.Calibration.Metcal
{
    public static class KeyboardShortcuts
    {
        /// <summary>
        /// These fields are public and writable, so assigning a new RoutedCommand to one drops the
        /// gesture the static constructor added.
        /// </summary>
        public static RoutedCommand SetupTabCommand           = new RoutedCommand();
        public static RoutedCommand RunTabCommand             = new RoutedCommand();
        public static RoutedCommand ResultsTabCommand         = new RoutedCommand();
        public static RoutedCommand ConfigureTabCommand       = new RoutedCommand();

        public static RoutedCommand SelectUUTCommand          = new RoutedCommand();
        public static RoutedCommand SelectPxeCommand          = new RoutedCommand();

        public static RoutedCommand RunProcedureCommand       = new RoutedCommand();
        public static RoutedCommand StopProcedureCommand      = new RoutedCommand();
        public static RoutedCommand TerminateProcedureCommand = new RoutedCommand();
        public static RoutedCommand TerminateProcedureAltCommand = new RoutedCommand();

        public static RoutedCommand ExportResultsCommand      = new RoutedCommand();

        public static RoutedCommand ConfigureInstrumentsCommand = new RoutedCommand();

        public static RoutedCommand OpenHelpCommand           = new RoutedCommand();
        
        public static RoutedCommand DoLogInAsNewUserCommand   = new RoutedCommand();
        
        /// <summary>
        /// This runs once, after the field initializers and before any field is first read, so the
        /// gestures are always in place whenever a command is used.
        /// </summary>
        static KeyboardShortcuts()
        {
            SetupTabCommand.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Alt));
            RunTabCommand.InputGestures.Add(new KeyGesture(Key.R, ModifierKeys.Alt));
            ConfigureTabCommand.InputGestures.Add(new KeyGesture(Key.C, ModifierKeys.Alt));
            // Alt+R already belongs to the run tab, so the results tab uses Alt+T.
            ResultsTabCommand.InputGestures.Add(new KeyGesture(Key.T, ModifierKeys.Alt));

            SelectUUTCommand.InputGestures.Add(new KeyGesture(Key.U, ModifierKeys.Alt));
            SelectPxeCommand.InputGestures.Add(new KeyGesture(Key.O, ModifierKeys.Alt));

            // Run and stop share F5 and differ only in the Alt modifier.
            RunProcedureCommand.InputGestures.Add(new KeyGesture(Key.F5));
            StopProcedureCommand.InputGestures.Add(new KeyGesture(Key.F5, ModifierKeys.Alt));
            // Escape and Alt+Period raise two separate commands, so each one needs its own binding
            // to have any effect.
            TerminateProcedureCommand.InputGestures.Add(new KeyGesture(Key.Escape));
            TerminateProcedureAltCommand.InputGestures.Add(new KeyGesture(Key.OemPeriod, ModifierKeys.Alt));

            ExportResultsCommand.InputGestures.Add(new KeyGesture(Key.E, ModifierKeys.Alt));

            ConfigureInstrumentsCommand.InputGestures.Add(new KeyGesture(Key.F12));

            OpenHelpCommand.InputGestures.Add(new KeyGesture(Key.F1));

            // Ctrl+L is the only gesture here that uses the Control modifier.
            DoLogInAsNewUserCommand.InputGestures.Add(new KeyGesture(Key.L, ModifierKeys.Control));
        }
    }
}
