/*
 * Wraps a parameterless action as a WPF ICommand, so a button can bind to it. Both CanExecute and
 * Execute ignore the command parameter. Without a predicate the command is always enabled; with
 * one, the bound control is disabled whenever the predicate answers false.
 */
using System;
using System.Windows.Input;

namespace MelraRen
{
    /// <summary>
    /// A command that runs an action; WPF asks canExecute again whenever it re-queries its commands.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// Because the handlers go to CommandManager.RequerySuggested, nothing here raises the
        /// event itself. WPF re-runs CanExecute on its own requery triggers, and
        /// CommandManager.InvalidateRequerySuggested can force one.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return this.canExecute == null || this.canExecute();
        }

        public void Execute(object parameter)
        {
            this.execute();
        }
    }
}
