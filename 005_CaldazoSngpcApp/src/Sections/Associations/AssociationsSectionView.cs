/*
 * A user control that shows the searchable, paginated list of associations and, beside it, the
 * active ingredients of the selected association. It swaps the ingredient panel for an embedded
 * editor while an association is being edited. Every user action goes to the presenter, which
 * calls back into Fill, ShowItem, ShowEmptyItem, ShowPage, EditItem and the remove-button methods.
 * The view keeps only the current page index, so the previous and next buttons can ask for a
 * neighbouring page. The editor's Finished event brings the list back and reloads it.
 */
using System;
using System.Windows.Forms;
using Caldazo.Sngpc.App.Sections.Associations.Controls;
using Caldazo.Sngpc.App.Sections.Associations.Items;
using Caldazo.Sngpc.App.Sections.Common;

namespace Caldazo.Sngpc.App.Sections.Associations
{
    /// <summary>
    /// Seção de associações: a lista paginada com pesquisa à esquerda; à direita os princípios
    /// ativos da associação selecionada ou, na edição, o formulário da associação.
    /// </summary>
    public partial class AssociationsSectionView : UserControl, IAssociationsSectionView
    {
        private readonly IAssociationsSectionPresenter _presenter;
        private readonly ListViewFiller _filler;
        private readonly ListViewFiller _itemFiller;
        /// <summary>
        /// Zero-based page last reported by ShowPage. Previous and next add or subtract one from
        /// it, and the buttons ShowPage enables keep the result within the page range.
        /// </summary>
        private int _currentPage;

        public AssociationsSectionView()
        {
            InitializeComponent();

            _filler = new ListViewFiller(lstAssociations);
            _itemFiller = new ListViewFiller(lstItemChemistries);
            // The presenter is built after both fillers, so any callback into Fill or ShowItem
            // finds them ready.
            _presenter = new AssociationsSectionPresenter(this, new AssociationsSectionModel());
        }

        private void AssociationsSectionView_Load(object sender, EventArgs e)
        {
            // The first load starts at page 0 and uses whatever text the search box already holds.
            _presenter.Refresh(0, txtSearch.Text);
        }

        public void Fill(AssociationItem[] items)
        {
            _filler.Fill(items);
            // A lista nova não tem seleção.
            _presenter.ChangeSelectionItem(_filler.Selected<AssociationItem>());
        }

        public void ShowItem(AssociationItem selectedItem)
        {
            lblItemName.Text = selectedItem.Name;
            // The ingredient rows come from an AssociationsInputModel built from the selected
            // association, the same model type the editor uses, so both panels list the same
            // items.
            _itemFiller.Fill(new AssociationsInputModel(selectedItem).Items);
        }

        public void EditItem(AssociationItem selectedItem)
        {
            // The list is disabled during editing so the selection cannot change under the editor.
            // inputView_Finished undoes these three steps in reverse.
            pnlList.Enabled = false;
            pnlItem.Visible = false;
            inputView.Visible = true;
            inputView.Edit(selectedItem);
        }

        public void EnableRemoveButton()
        {
            btnRemove.Enabled = true;
        }

        public void DisableRemoveButton()
        {
            btnRemove.Enabled = false;
        }

        public void ShowEmptyItem()
        {
            lblItemName.Text = string.Empty;
            _itemFiller.Fill(new AssociationChemistryItem[0]);
        }

        public void ShowPage(int currentPage, int pagesCount)
        {
            _currentPage = currentPage;
            // Example: with pagesCount 3 and currentPage 0, the label shows page 1 of 3, previous
            // is disabled and next is enabled. With pagesCount 0, it shows page 0 of 0 and both
            // buttons are disabled, since 0 < -1 is false.
            lblPage.Text = string.Format("Página {0} de {1}", pagesCount == 0 ? 0 : currentPage + 1, pagesCount);
            btnPrevious.Enabled = currentPage > 0;
            btnNext.Enabled = currentPage < pagesCount - 1;
        }

        private void inputView_Finished(object sender, EventArgs e)
        {
            inputView.Visible = false;
            pnlItem.Visible = true;
            pnlList.Enabled = true;
            // The parameterless overload is used here because the view has no page or search to
            // pass after an edit, and the list must reflect what the editor saved.
            _presenter.Refresh();
        }

        private void lstAssociations_SelectedIndexChanged(object sender, EventArgs e)
        {
            _presenter.ChangeSelectionItem(_filler.Selected<AssociationItem>());
        }

        private void lstAssociations_DoubleClick(object sender, EventArgs e)
        {
            _presenter.EditSelectedItem();
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            _presenter.Refresh(0, txtSearch.Text);
        }

        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter behaves like the search button and always restarts at page 0.
            if (e.KeyCode == Keys.Enter)
                _presenter.Refresh(0, txtSearch.Text);
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            _presenter.Refresh(_currentPage - 1, txtSearch.Text);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            _presenter.Refresh(_currentPage + 1, txtSearch.Text);
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // The list selection is cleared and null is reported before the edit, so the editor
            // gets no association. The editor's LoadItem treats that as a new one.
            lstAssociations.SelectedItems.Clear();
            _presenter.ChangeSelectionItem(null);
            _presenter.EditSelectedItem();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            _presenter.EditSelectedItem();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            _presenter.RemoveSelectedItem();
        }
    }
}
