// Stand-in for Prism v2 (Composite Application Library): CompositeCommand and DelegateCommand<T>.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;

namespace Microsoft.Practices.Composite.Presentation.Commands
{
    /// <summary>
    /// Runs a delegate; asks an optional predicate whether it can run.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> executeMethod;
        private readonly Func<T, bool> canExecuteMethod;
        // The thread that made the command (the UI thread for bound commands); RaiseCanExecuteChanged
        // from another thread is handed to it, so bound controls are updated on their own thread.
        private readonly Dispatcher dispatcher = Dispatcher.FromThread(Thread.CurrentThread);

        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, null)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            if (executeMethod == null)
                throw new ArgumentNullException("executeMethod");
            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }

        /// <summary>
        /// In this stub CanExecuteChanged holds its handlers by strong reference, so a subscriber
        /// stays reachable until it unsubscribes, unlike Prism, which keeps them as weak
        /// references.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return canExecuteMethod == null || canExecuteMethod((T)parameter);
        }

        public void Execute(object parameter)
        {
            executeMethod((T)parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            EventHandler handler = CanExecuteChanged;
            if (handler == null)
                return;
            if (dispatcher != null && !dispatcher.CheckAccess())
                dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => handler(this, EventArgs.Empty)));
            else
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A command made of registered child commands: it can execute when it has children and all of
    /// them can execute; executing it executes every child.
    /// </summary>
    public class CompositeCommand : ICommand
    {
        private readonly List<ICommand> registeredCommands = new List<ICommand>();
        private readonly EventHandler onChildCanExecuteChanged;

        public CompositeCommand()
        {
            onChildCanExecuteChanged = (sender, e) => OnCanExecuteChanged();
        }

        public event EventHandler CanExecuteChanged;

        public virtual void RegisterCommand(ICommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            lock (registeredCommands)
            {
                // Only duplicates are refused in this stub, unlike Prism, which also throws
                // ArgumentException when a CompositeCommand is registered in itself.
                if (registeredCommands.Contains(command))
                    throw new InvalidOperationException("Cannot register the same command twice in the same CompositeCommand.");
                registeredCommands.Add(command);
            }
            command.CanExecuteChanged += onChildCanExecuteChanged;
            OnCanExecuteChanged();
        }

        public virtual void UnregisterCommand(ICommand command)
        {
            bool removed;
            lock (registeredCommands)
                removed = registeredCommands.Remove(command);
            if (removed)
            {
                command.CanExecuteChanged -= onChildCanExecuteChanged;
                OnCanExecuteChanged();
            }
        }

        public virtual bool CanExecute(object parameter)
        {
            ICommand[] commands = Snapshot();
            if (commands.Length == 0)
                return false;
            foreach (ICommand command in commands)
            {
                if (!command.CanExecute(parameter))
                    return false;
            }
            return true;
        }

        public virtual void Execute(object parameter)
        {
            foreach (ICommand command in Snapshot())
                command.Execute(parameter);
        }

        protected virtual void OnCanExecuteChanged()
        {
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private ICommand[] Snapshot()
        {
            lock (registeredCommands)
                return registeredCommands.ToArray();
        }
    }
}
