/*
 * Shows the ANVISA connection state held by IConnectionStatusService and re-checks it by
 * validating the configured sender login on a pool thread. The outcome is reported back with
 * NotifyConnectionStatus. It listens for status and quality changes and passes them to the view
 * through IUiThreadService. Initialize must be called once after construction to register, show
 * the stored state and start the first check.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Events;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Listeners;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using IoC;
using IoC.Attributes;

namespace Caldazo.Sngpc.App.Sections.Sync.Section.Controls
{
    /// <summary>
    /// Mostra o estado da conexão com a ANVISA guardado no IConnectionStatusService e o verifica
    /// com o login do remetente no web service do SNGPC: sem resposta, fica sem conexão (None).
    /// </summary>
    public class ConnectionStatusPresenter : IConnectionStatusPresenter, IConnectionStatusListener
    {
        private readonly IConnectionStatusView _view;

        [Inject]
        private IConnectionStatusService _connectionStatusService;

        [Inject]
        private IConnectionStatusEvents _connectionStatusEvents;

        [Inject]
        private ISngpcService _sngpcService;

        [Inject]
        private ICurrentConfig _currentConfig;

        [Inject]
        private IUiThreadService _ui;

        public ConnectionStatusPresenter(IConnectionStatusView view)
        {
            I.Solve(this);
            _view = view;
        }

        public void Initialize()
        {
            // Registration is undone when the view's control is disposed, so the view must be a
            // Control or the cast throws.
            _connectionStatusEvents.Register(this);
            ((Control)_view).Disposed += (sender, e) => _connectionStatusEvents.Unregister(this);
            // The stored state is shown at once, before the check below reports anything.
            _view.ChangeConnectionStatus(_connectionStatusService.Status);
            _view.ChangeConnectionQuality(_connectionStatusService.Quality);
            CheckStatus();
        }

        public void ShowMoreInfoForStatus()
        {
            MessageBox.Show(ConnectionStatusView.GetStatusText(_connectionStatusService.Status) +
                            "\r\n\r\nA conexão será verificada novamente.",
                            Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Each click starts another check; if several overlap, whichever finishes last sets
            // the final status.
            CheckStatus();
        }

        private void CheckStatus()
        {
            // Verifiyng is announced on the caller's thread before the worker starts.
            _connectionStatusService.NotifyConnectionStatus(ConnectionStatus.Verifiyng);
            ThreadPool.QueueUserWorkItem(o =>
            {
                ConnectionStatus status;
                try
                {
                    // True gives Ok and false gives WrongLogin; any exception, such as no reply
                    // from the service, gives None.
                    status = _sngpcService.ValidaUsuario(_currentConfig.AnvisaEmail, _currentConfig.AnvisaPassword)
                                 ? ConnectionStatus.Ok
                                 : ConnectionStatus.WrongLogin;
                }
                catch (Exception)
                {
                    status = ConnectionStatus.None;
                }
                // This notification comes from the pool thread.
                _connectionStatusService.NotifyConnectionStatus(status);
            });
        }

        #region IConnectionStatusListener Members

        public void OnQualityChanged(decimal newQuality)
        {
            // Handed to IUiThreadService.ActionAsync because notifications can arrive from the
            // pool thread in CheckStatus, while the view is a control.
            _ui.ActionAsync(() => _view.ChangeConnectionQuality(newQuality));
        }

        public void OnStatusChanged(ConnectionStatus connectionStatus)
        {
            _ui.ActionAsync(() => _view.ChangeConnectionStatus(connectionStatus));
        }

        #endregion
    }
}
