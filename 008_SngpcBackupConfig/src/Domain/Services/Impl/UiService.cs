/*
 * Runs work on a thread-pool thread while a modal progress dialog blocks the caller, and returns
 * once the worker closes that dialog. WaitAction captures an error from the work and rethrows it
 * on the calling thread after the dialog closes, while WaitFunc returns the function's value.
 * While WaitAction's dialog is loaded, CurrentProgressView points at it through a proxy that sends
 * each call to the UI thread, so background work can report progress to it.
 */
using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;
using Sngpc.Backup.Config.Domain.Services.Interfaces;
using Sngpc.Backup.Config.Threading;
using Sngpc.Backup.Config.Ui.Threading;

namespace Sngpc.Backup.Config.Domain.Services.Impl
{
  [IoC.Attributes.DependencyForSetup(typeof (IUiService))]
  internal class UiService : IUiService
  {
    private readonly ProgressViewProxy _progressViewProxy;

    public UiService()
    {
      _progressViewProxy = new ProgressViewProxy();
    }

    /// <summary>
    /// The getter always returns the proxy itself. The setter only changes what the proxy forwards
    /// to, and null makes the proxy's calls do nothing.
    /// </summary>
    public IProgressView CurrentProgressView
    {
      get { return _progressViewProxy; }
      set { _progressViewProxy.Target = value; }
    }

    public void WaitAction(Action action, string message = null)
    {
      if (action == null)
      {
        throw new ArgumentNullException("action");
      }

      var asyncProcDialog = new AsyncProcDialog();
      if (message != null)
      {
        asyncProcDialog.Message = message;
      }

      ExceptionDispatchInfo failure = null;

      ThreadPool.QueueUserWorkItem(state =>
      {
        try
        {
          action();
        }
        catch (Exception e)
        {
          Trace.WriteLine(e);
          // The error is kept and rethrown on the calling thread once the dialog has closed.
          failure = ExceptionDispatchInfo.Capture(e);
        }
        finally
        {
          // The close is posted to the UI thread whatever the outcome, and that is what lets
          // ShowDialog below return.
          UiThread.ActionAsync(() =>
          {
            asyncProcDialog?.Close();

            CurrentProgressView = null;
          });
        }
      });

      // The handler is attached before ShowDialog so Load points the proxy at this dialog, and it
      // is removed afterwards.
      asyncProcDialog.Load += AsyncProcDialog_OnLoad;

      asyncProcDialog.ShowDialog();

      asyncProcDialog.Load -= AsyncProcDialog_OnLoad;

      // Rethrows with the worker's original stack trace.
      failure?.Throw();
    }

    public T WaitFunc<T>(Func<T> func, string message = null)
    {
      if (func == null)
      {
        throw new ArgumentNullException("func");
      }

      var asyncProcDialog = new AsyncProcDialog();
      if (message != null)
      {
        asyncProcDialog.Message = message;
      }

      var result = default(T);

      ThreadPool.QueueUserWorkItem(state =>
      {
        try
        {
          result = func();
        }
        catch (Exception e)
        {
          Trace.WriteLine(e);
          throw;
        }
        finally
        {
          UiThread.ActionAsync(() =>
          {
            asyncProcDialog?.Close();
          });
        }
      });

      // ShowDialog returns only after the worker posts the close, by which point result has been
      // written.
      asyncProcDialog.ShowDialog();

      return result;
    }

    private void AsyncProcDialog_OnLoad(object sender, EventArgs eventArgs)
    {
      CurrentProgressView = (IProgressView) sender;
    }

    private class ProgressViewProxy : IProgressView
    {
      public IProgressView Target { get; set; }

      #region IProgressView Members

      public void Close()
      {
        // Each proxy member runs on the UI thread through UiThread.Action and does nothing while
        // Target is null.
        UiThread.Action(() => { Target?.Close(); });
      }

      public void Show()
      {
        UiThread.Action(() => { Target?.Show(); });
      }

      public void UpdateMessage(string message)
      {
        UiThread.Action(() => { Target?.UpdateMessage(message); });
      }

      public void UpdateProgress(decimal min, decimal max, decimal progress)
      {
        UiThread.Action(() => { Target?.UpdateProgress(min, max, progress); });
      }

      #endregion
    }
  }
}
