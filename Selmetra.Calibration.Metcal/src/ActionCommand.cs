/*
 * Wraps a parameterless Action as a WPF ICommand: Execute ignores its parameter and calls the
 * action, and CanExecute always returns true.
 */
using System;
using System.Windows.Input;
using Selmetra.Calibration.Metcal.Helpers;

namespace Selmetra.Calibration.Metcal {
    /// <summary>
    /// Summary description for ActionCommand
    /// </summary>
    public class ActionCommand : ICommand
    {
        private readonly Action _action;

        public ActionCommand( Action action )
        {
            // The action is stored unchecked, so a null here makes every Execute call throw.
            _action = action;
        }

        public void Execute( object parameter )
        {
            _action();
        }

        public bool CanExecute( object parameter )
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;
    }
}
