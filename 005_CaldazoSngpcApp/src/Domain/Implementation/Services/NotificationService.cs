using System.Windows.Forms;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.Notification;

namespace Caldazo.Sngpc.App.Domain.Implementation.Services
{
    /// <summary>
    /// Mostra o aviso na thread da interface, sobre a janela principal. Com um link nas opções, o
    /// aviso pergunta se o usuário quer segui-lo e, com Sim, roda LinkAction com State.
    /// </summary>
    [DependencyForSetup(typeof(INotificationService), "caldazo.sngpc.release")]
    public class NotificationService : INotificationService
    {
        [Inject]
        // ReSharper disable once UnassignedField.Local
        private IUiThreadService _ui;

        public NotificationService()
        {
            I.Solve(this);
        }

        public void ShowGeneric(string message, GenericNotificationOptions options = null)
        {
            _ui.ActionAsync(() =>
            {
                if (options == null || options.LinkAction == null)
                {
                    MessageBox.Show(FrmMain.MainForm, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (MessageBox.Show(FrmMain.MainForm, message + "\r\n\r\n" + options.LinkText + "?", Application.ProductName,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    options.LinkAction(options.State);
            });
        }
    }
}
