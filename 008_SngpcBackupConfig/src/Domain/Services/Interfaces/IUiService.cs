/*
 * Running work behind a modal wait dialog and exposing the current progress view.
 */
using System;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;

namespace Sngpc.Backup.Config.Domain.Services.Interfaces
{
  internal interface IUiService
  {
    IProgressView CurrentProgressView { get; set; }

    void WaitAction(Action action, string message = null);
    T WaitFunc<T>(Func<T> func, string message = null);
  }
}
