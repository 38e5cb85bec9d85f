using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;

namespace Caldazo.Sngpc.App.Utils
{
    /// <summary>
    /// Roda um trabalho numa thread do pool enquanto a janela de espera fica aberta; uma exceção do
    /// trabalho é lançada de novo na thread que chamou.
    /// </summary>
    public static class WaitThread
    {
        /// <summary>
        /// A janela de progresso em uso, quando há uma; os backups e cópias informam o andamento
        /// nela.
        /// </summary>
        public static IProgressView CurrentProgressView { get; set; }

        public static void Action(Action action, string message = null)
        {
            if (action == null) throw new ArgumentNullException("action");

            Exception error = null;

            using (var dlgWait = new DlgWaitForAnvisa())
            {
                dlgWait.Message = message ?? "Aguarde...";
                dlgWait.Load += (sender, eventArgs) => ThreadPool.QueueUserWorkItem(state =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        dlgWait.BeginInvoke(new Action(dlgWait.Close));
                    }
                });

                dlgWait.ShowDialog();
            }

            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
