/*
 * Adapts a parameterless Action to ICommand: Execute ignores its parameter and runs the action,
 * and CanExecute always returns true.
 */
using System;
using System.Windows.Input;

namespace AvlF8101
{
  public class DelegateCommand : ICommand
  {
    public bool CanExecute(object parameter)
    {
      return true;
    }

    public event EventHandler CanExecuteChanged;

    private Action _execute;
    public void Execute(object parameter)
    {
      _execute();
    }

    public DelegateCommand(Action execute)
    {
      _execute = execute;
    }
  }
}
