/*
 * A WinForms editor for one association that implements the view the presenter calls for the name,
 * the ingredient list, messages and questions. Its buttons and its list selection forward to the
 * presenter. Edit must be called each time editing starts: it reloads the ingredient combo from
 * the products of the active-ingredient type, then has the presenter load the association. Reset
 * clears the fields and raises Finished, the signal the hosting section uses to leave edit mode.
 */
using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Sngpc.App.Sections.Associations.Items;
using Caldazo.Sngpc.App.Sections.Common;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Sngpc.App.Sections.Associations.Controls
{
    /// <summary>
    /// Edição de uma associação: o nome e os princípios ativos, escolhidos entre os insumos
    /// cadastrados. Ao confirmar ou cancelar, o formulário é limpo e Finished avisa a seção.
    /// </summary>
    public partial class AssociationsInputView : UserControl, IAssociationsInputView
    {
        private readonly IAssociationsInputPresenter _presenter;
        private readonly ListViewFiller _filler;

        public AssociationsInputView()
        {
            InitializeComponent();

            _filler = new ListViewFiller(lstChemistries);
            // The presenter starts with an empty model, which LoadItem replaces on each Edit.
            _presenter = new AssociationsInputPresenter(this, new AssociationsInputModel());
        }

        /// <summary>
        /// A edição terminou (gravada ou descartada).
        /// </summary>
        public event EventHandler Finished;

        /// <summary>
        /// Começar a edição da associação; sem associação, de uma nova.
        /// </summary>
        public void Edit(AssociationItem selectedItem)
        {
            // The combo is reloaded on every Edit with the PRODUCT rows whose type equals
            // Product.PROD_CHEMISTRY, ordered by name; the ? placeholder is bound to that value.
            // The designer shows the NAME column and uses ID as the value.
            cboChemistry.DataSource = DataObjectRow.DataSource("SELECT ID, NAME FROM PRODUCT WHERE PRODUCT_TYPE = ? ORDER BY NAME",
                                                               Product.PROD_CHEMISTRY).Tables[0];
            // Binding a data source selects its first row. Setting the index to -1 undoes that, so
            // nothing is preselected and SelectChemistry returns null until the user picks an
            // ingredient.
            cboChemistry.SelectedIndex = -1;
            _presenter.LoadItem(selectedItem);
        }

        public string AssociationName
        {
            get { return txtAssociationName.Text; }
            set { txtAssociationName.Text = value; }
        }

        public void EnableRemoveButton()
        {
            btnRemoveChemistry.Enabled = true;
        }

        public void DisableRemoveButton()
        {
            btnRemoveChemistry.Enabled = false;
        }

        public AssociationChemistryItem SelectChemistry()
        {
            // Null when no row is selected, and the presenter then ignores the insert.
            if (cboChemistry.SelectedValue == null)
                return null;

            // The ID column value is converted to long to build the Product wrapped in the new
            // item.
            return new AssociationChemistryItem(new Product(Convert.ToInt64(cboChemistry.SelectedValue)));
        }

        public void ShowMessage(string message)
        {
            // Warnings use the warning icon and confirmations use the information icon, both
            // titled with the application name.
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void ShowInfo(string message)
        {
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void FillList(AssociationChemistryItem[] items)
        {
            _filler.Fill(items);
        }

        public void Reset()
        {
            txtAssociationName.Text = string.Empty;
            cboChemistry.SelectedIndex = -1;
            _filler.Fill(new AssociationChemistryItem[0]);

            // The handler is copied to a local before the null check, so it cannot become null
            // between the check and the call.
            var handler = Finished;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public bool AskForResetForm()
        {
            // Only a Yes answer discards the changes.
            return MessageBox.Show("Deseja descartar as alterações da associação?", Application.ProductName,
                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public void FocusOnAssociationName()
        {
            txtAssociationName.Focus();
        }

        private void btnInsertChemistry_Click(object sender, EventArgs e)
        {
            _presenter.InsertChemistry();
        }

        private void btnRemoveChemistry_Click(object sender, EventArgs e)
        {
            _presenter.RemoveSelectedChemistry();
        }

        private void lstChemistries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Whatever the filler reports, including no selection, goes to the presenter, which
            // toggles the remove button.
            _presenter.ChangeSelectedItem(_filler.Selected<AssociationChemistryItem>());
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            // The result is not used here: on failure the presenter has already shown its message,
            // and on success Reset closes the editor.
            _presenter.Confirm();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            _presenter.Cancel();
        }
    }
}
