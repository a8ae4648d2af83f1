/*
 * Wraps an action and an optional predicate as a WPF command: Execute passes the command parameter
 * to the action, and CanExecute asks the predicate, or answers true when none was given.
 */
using System;
using System.Windows.Input;

namespace GALRAVIO.Helpers
{
    /// <summary>
    /// A command that runs an action; with no can-execute predicate it can always execute.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> mExecute;
        private readonly Predicate<object> mCanExecute;

        public DelegateCommand(Action<object> execute, Predicate<object> canExecute)
        {
            mExecute = execute;
            mCanExecute = canExecute;
        }

        /// <summary>
        /// Handlers go straight to CommandManager.RequerySuggested, so WPF asks CanExecute again
        /// whenever it requeries commands.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return mCanExecute == null || mCanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            mExecute(parameter);
        }
    }
}
