/*
 * Runs actions and value-returning functions for the Windows Forms UI, wraps event handlers,
 * exposes the main form and shows error messages.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
    using System;
    using System.Windows.Forms;

    public interface IUiThreadService
    {
        void ActionAsync(Action action);
        TReturn Func<TReturn>(Func<TReturn> func);
        void Action(Action func);
        Form MainForm { get; }
        /// <summary>
        /// The EventArgs constraint limits wrapping to standard EventHandler&lt;T&gt; argument
        /// types.
        /// </summary>
        EventHandler<TEventArgs> BuildEventHandler<TEventArgs>(EventHandler<TEventArgs> eventHandler) where TEventArgs : EventArgs;
        void ShowErrorMessage(string title, string description);
    }
}
