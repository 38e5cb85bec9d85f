/*
 * Shows the progress and outcome of writing the inventory file. ShowProgress opens a modeless wait
 * dialog over the main window, CloseProgress closes it, and ShowError or ShowConclusion then
 * reports the result. All window work goes through _ui, and the two progress methods share
 * _dlgWait.
 */
using System.Windows.Forms;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services;

namespace Caldazo.Sngpc.App.UI.Features.Inventory
{
    /// <summary>
    /// Andamento e resultado da gravação do inventário num arquivo XML: a janela de espera enquanto
    /// o arquivo é feito, depois a mensagem de erro ou de conclusão.
    /// </summary>
    [DependencyForSetup(typeof(ISaveInventoryView), "caldazo.sngpc.release")]
    public class SaveInventoryView : ISaveInventoryView
    {
        [Inject]
        private IUiThreadService _ui;

        private DlgWaitForAnvisa _dlgWait;

        public SaveInventoryView()
        {
            I.Solve(this);
        }

        public void ShowProgress()
        {
            _ui.Action(() =>
            {
                // The message is set before Show, so the dialog first appears with it already
                // filled in.
                _dlgWait = new DlgWaitForAnvisa { Message = "Gerando o arquivo do inventário..." };
                _dlgWait.Show(FrmMain.MainForm);
            });
        }

        public void CloseProgress()
        {
            _ui.Action(() =>
            {
                // Returns early when no dialog is open, so a second call, or a call without
                // ShowProgress, does nothing.
                if (_dlgWait == null)
                    return;
                _dlgWait.Close();
                _dlgWait = null;
            });
        }

        public void ShowError(string errorMessage)
        {
            // The error text follows a fixed heading and a blank line, and uses a warning icon
            // rather than the information icon of ShowConclusion.
            _ui.Action(() => MessageBox.Show(FrmMain.MainForm, "Erro ao salvar o inventário:\r\n\r\n" + errorMessage,
                Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning));
        }

        public void ShowConclusion()
        {
            _ui.Action(() => MessageBox.Show(FrmMain.MainForm, "Inventário salvo com sucesso.",
                Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information));
        }
    }
}
