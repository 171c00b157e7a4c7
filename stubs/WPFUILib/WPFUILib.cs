// Stand-in for WPFUILib, the host program's WPF UI library, which cannot be had here.
// It holds only the members that the process control and its example call.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WPFUILib
{
    /// <summary>
    /// The host's base window.
    /// </summary>
    public class WPFBaseForm : Window
    {
    }

    /// <summary>
    /// What a command hands to its handler and predicate.
    /// </summary>
    public class CommandItem
    {
    }

    /// <summary>
    /// A command made from a handler and a predicate; WPF asks it again whenever it asks its own commands.
    /// </summary>
    public class DefaultCommand : ICommand
    {
        private readonly Action<CommandItem> mHandler;
        private readonly Func<CommandItem, bool> mCanExecute;

        public DefaultCommand(Action<CommandItem> handler, Func<CommandItem, bool> canExecute)
        {
            mHandler = handler;
            mCanExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return mCanExecute(parameter as CommandItem);
        }

        public void Execute(object parameter)
        {
            mHandler(parameter as CommandItem);
        }
    }
}

namespace WPFUILib.Controls
{
    /// <summary>
    /// A button that runs its OperateCommand.
    /// </summary>
    public class RichCommandButton : Button
    {
        public ICommand OperateCommand
        {
            get { return Command; }
            set { Command = value; }
        }
    }

    /// <summary>
    /// The host's tree view.
    /// </summary>
    public class WPFTreeView : TreeView
    {
    }
}
