using System;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport;
using Caldazo.Psicotropicos.Lib.Notification;
using Caldazo.Sngpc.App.Messages;
using IoC;
using IoC.Attributes;

namespace Caldazo.Sngpc.App.IdleProcesses
{
    /// <summary>
    /// Idle task that collects the sales system's files of the import folder into the buffer and
    /// shows what is pending for confirmation.
    /// </summary>
    public class ImportServiceIdleProcess : IIdleProcess
    {
        [Inject]
        private IImportService _importService = null;

        private string _lastError;

        public ImportServiceIdleProcess()
        {
            I.Solve(this);
        }

        #region IIdleProcess Members

        public void DoProcess()
        {
            try
            {
                _importService.Collect();
                _lastError = null;
            }
            catch (Exception ex)
            {
                // A file with a line that can't be read stays in the folder; its error is shown once.
                if (ex.Message != _lastError)
                {
                    _lastError = ex.Message;
                    MessageProvider.Instance.ShowMessage(MessageIcon.Error, ex, "Erro ao tentar importar uma linha de movimentação, segue o erro: \r\n\n\n" + ex.Message);
                }
            }

            _importService.ProcessPending();
        }

        public bool CanAbort
        {
            get { return true; }
        }

        #endregion IIdleProcess Members
    }
}
