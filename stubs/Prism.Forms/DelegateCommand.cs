// Stands in for Prism (Prism.Commands): ICommands that run a delegate.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        readonly Action _execute;

        public DelegateCommand(Action execute) => _execute = execute;

        public event EventHandler CanExecuteChanged { add { } remove { } }

        /// <summary>
        /// Always true, and CanExecuteChanged keeps no handlers, unlike Prism, which supports a
        /// canExecute delegate.
        /// </summary>
        public bool CanExecute(object parameter) => true;

        public void Execute() => _execute();

        void ICommand.Execute(object parameter) => Execute();
    }

    public class DelegateCommand<T> : ICommand
    {
        readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute) => _execute = execute;

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(T parameter) => _execute(parameter);

        void ICommand.Execute(object parameter) => Execute((T)parameter);
    }
}
