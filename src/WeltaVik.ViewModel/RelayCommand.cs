/*
 * Wraps a delegate as a WPF ICommand. Execute casts the parameter to T and passes it on, the
 * non-generic form drops the parameter, and CanExecute is fixed at true.
 */
using System;
using System.Windows.Input;

namespace WeltaVik.ViewModel
{
    /// <summary>
    /// A command that ignores its parameter.
    /// </summary>
    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action action) : base(parameter => action())
        {
        }
    }

    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> action;

        public RelayCommand(Action<T> action)
        {
            this.action = action;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // If the parameter is not a T, this throws InvalidCastException. With T = object, as
            // in RelayCommand, any value passes, including null.
            action((T)parameter);
        }
    }
}
