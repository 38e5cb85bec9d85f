/*
 * Reports each step of finishing an inventory with ANVISA to the user. It opens a modeless wait
 * dialog, retitles it with the current step and closes it. It also shows a modal dialog asking for
 * the finalization details, message boxes, and the login prompt. Every call routes its window work
 * through _ui. The wait methods share the _dlgWait field, so StartWait must run before SetText and
 * EndWait.
 */
using System.Windows.Forms;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Features.Inventory;
using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Anvisa;
using Caldazo.Sngpc.App.UI.Features.Shared;

namespace Caldazo.Sngpc.App.UI.Features.Inventory
{
    /// <summary>
    /// A finalização do inventário na ANVISA: a janela de espera com o passo em curso, a janela do
    /// motivo e do código de confirmação, as mensagens.
    /// </summary>
    [DependencyForSetup(typeof(IFinalizeInventoryView), "caldazo.sngpc.release")]
    public class FinalizeInventoryView : IFinalizeInventoryView
    {
        [Inject]
        private IUiThreadService _ui;

        /// <summary>
        /// Created by StartWait and set back to null by EndWait; SetText and EndWait use it without
        /// a null check.
        /// </summary>
        private DlgWaitForAnvisa _dlgWait;

        public FinalizeInventoryView()
        {
            I.Solve(this);
        }

        public void StartWait()
        {
            _ui.Action(() =>
            {
                _dlgWait = new DlgWaitForAnvisa();
                _dlgWait.Show(FrmMain.MainForm);
            });
        }

        public void SetText(string text)
        {
            _ui.Action(() => _dlgWait.Message = text);
        }

        public void EndWait()
        {
            _ui.Action(() =>
            {
                _dlgWait.Close();
                _dlgWait = null;
            });
        }

        public bool AskForFinalizationCode(InventoryFinalizationInfo invFinInfo)
        {
            // True only when the dialog closes with OK; any other result, such as Cancel, gives
            // false, and the using block disposes the dialog either way.
            return _ui.Func(() =>
            {
                using (var dlg = new DlgFinalizeInventory())
                    return dlg.ShowDialog(invFinInfo) == DialogResult.OK;
            });
        }

        public void ShowError(string message)
        {
            _ui.Action(() => MessageBox.Show(FrmMain.MainForm, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error));
        }

        public void ShowMessage(string message)
        {
            _ui.Action(() => MessageBox.Show(FrmMain.MainForm, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information));
        }

        public bool AskForAnvisaLogin()
        {
            return _ui.Func(FeatureUtils.LoginOnSend);
        }
    }
}
