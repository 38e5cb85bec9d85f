/*
 * Dialog view of the import confirmation. It lists each movement group with its date and text,
 * shows the selected group's text under the list, and on Importar asks the presenter to write the
 * groups. The presenter drives the dialog through the view methods, and a change of list selection
 * goes back to the presenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Caldazo.Sngpc.App.Dialogs.Import.Adapters;

namespace Caldazo.Sngpc.App.Dialogs.Import
{
    /// <summary>
    /// Confirmação da importação: as movimentações lidas dos arquivos do sistema de vendas; OK as
    /// lança, Cancelar as deixa pendentes.
    /// </summary>
    public partial class DlgImportConfirmation : Form, IImportConfirmationView
    {
        private readonly IImportConfirmationPresenter _presenter;

        internal DlgImportConfirmation(IImportConfirmationModel model)
        {
            InitializeComponent();

            // The presenter is created after InitializeComponent because RefreshList calls back
            // into the list and label straight away.
            _presenter = new ImportConfirmationPresenter(this, model);
            _presenter.RefreshList();
        }

        public void RefreshMovimentationList(IEnumerable<MovimentationGroupAdapter> importMovimentationInfos)
        {
            lstGroups.Items.Clear();
            foreach (var group in importMovimentationInfos)
                lstGroups.Items.Add(new ListViewItem(new[] { group.Date.ToString("dd/MM/yyyy"), group.Text }) { Tag = group });
        }

        public void ShowEmptyGroup()
        {
            lblGroup.Text = "Nenhuma movimentação selecionada.";
        }

        public void ShowGroup(MovimentationGroupAdapter groupAdapter)
        {
            lblGroup.Text = groupAdapter.Text;
        }

        public void ShowCommitError(string errorMessage)
        {
            MessageBox.Show(this, "Não foi possível importar as movimentações:\r\n\r\n" + errorMessage,
                Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void SelectGroup(MovimentationGroupAdapter movimentationGroupAdapter)
        {
            foreach (ListViewItem item in lstGroups.Items)
                item.Selected = item.Tag == movimentationGroupAdapter;

            ShowGroup(movimentationGroupAdapter);
        }

        private void lstGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This is also raised when an item is deselected; with nothing selected the presenter
            // gets null and shows the empty text.
            _presenter.SelectMovimentation(lstGroups.SelectedItems.Cast<ListViewItem>()
                .Select(x => (MovimentationGroupAdapter)x.Tag).FirstOrDefault());
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // When a write fails the dialog stays open with the failing group selected, and only a
            // full success closes it with OK.
            if (_presenter.TryApplyChanges())
                DialogResult = DialogResult.OK;
        }
    }
}
