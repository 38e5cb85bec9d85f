/*
 * Shows a one-line connection status and a quality bar, while the logic lives in a presenter that
 * calls back ChangeConnectionStatus and ChangeConnectionQuality. The presenter is built after
 * InitializeComponent, so the label and bar already exist when it calls back. It is started only
 * in OnLoad, once the control is on screen. Clicking the status link asks the presenter for more
 * information about the current status.
 */
using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;

namespace Caldazo.Sngpc.App.Sections.Sync.Section.Controls
{
    /// <summary>
    /// Faixa com o estado da conexão com a ANVISA e a sua qualidade; o clique no estado pede mais
    /// informações e uma nova verificação.
    /// </summary>
    public partial class ConnectionStatusView : UserControl, IConnectionStatusView
    {
        private readonly IConnectionStatusPresenter _presenter;

        public ConnectionStatusView()
        {
            InitializeComponent();
            _presenter = new ConnectionStatusPresenter(this);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _presenter.Initialize();
        }

        /// <summary>
        /// Maps each status to its display text; any value not listed in the switch falls back to
        /// the no-connection text, which is also the label's initial text.
        /// </summary>
        public static string GetStatusText(ConnectionStatus status)
        {
            switch (status)
            {
                case ConnectionStatus.Verifiyng:
                    return "Verificando a conexão com a ANVISA...";
                case ConnectionStatus.Ok:
                    return "Conectado à ANVISA.";
                case ConnectionStatus.UserBlocked:
                    return "Usuário bloqueado no SNGPC.";
                case ConnectionStatus.AttackDetected:
                    return "A ANVISA bloqueou o acesso por excesso de tentativas.";
                case ConnectionStatus.WrongLogin:
                    return "E-mail ou senha do SNGPC inválidos.";
                case ConnectionStatus.CompanyNotFound:
                    return "Drogaria não encontrada no SNGPC.";
                case ConnectionStatus.InvalidTechnicalManager:
                    return "Responsável técnico não autorizado no SNGPC.";
                default:
                    return "Sem conexão com a ANVISA.";
            }
        }

        public void ChangeConnectionQuality(decimal newQuality)
        {
            // The quality is clamped to 0..1 before scaling, so the bar stays in its default
            // 0..100 range: 0.456 gives 46, 1.3 gives 100 and -0.2 gives 0.
            pbQuality.Value = (int)Math.Round(Math.Max(0, Math.Min(1, newQuality)) * 100);
        }

        public void ChangeConnectionStatus(ConnectionStatus newStatus)
        {
            lnkStatus.Text = GetStatusText(newStatus);
        }

        private void lnkStatus_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _presenter.ShowMoreInfoForStatus();
        }
    }
}
