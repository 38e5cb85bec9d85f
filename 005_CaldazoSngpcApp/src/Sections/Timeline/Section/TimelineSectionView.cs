/*
 * Shows the timeline as a paged list, with each inventory's products indented below it. Every
 * toolbar, list and paging action is forwarded to the presenter, and the presenter calls back the
 * view's Show methods to open the matching dialogs. A stored operation opens with models loaded by
 * the loader for its kind. A new one opens with the starting model of the operation chosen in
 * DlgInsertOperation or preset by InsertOperation. The view remembers the page it last showed so
 * the paging buttons can ask for the pages next to it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Inventory;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Lost;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Purchase;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Transfer;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Operation;
using Caldazo.Sngpc.App.Sections.Timeline.Dialogs;
using Caldazo.Sngpc.App.Sections.Timeline.Operations;
using Caldazo.Sngpc.App.Sections.Timeline.Section.Models;

namespace Caldazo.Sngpc.App.Sections.Timeline.Section
{
    /// <summary>
    /// Seção da linha do tempo: todas as operações por data, da mais nova para a mais antiga,
    /// com os produtos de cada inventário logo abaixo dele.
    /// </summary>
    public partial class TimelineSectionView : UserControl, ITimelineView
    {
        /// <summary>
        /// Built in the constructor around this view and a new TimelineModel, and shared with the
        /// filter view.
        /// </summary>
        private readonly ITimelineSectionPresenter _presenter;
        /// <summary>
        /// The zero-based page last passed to ShowOperations; the paging buttons count from it.
        /// </summary>
        private int _currentPage;
        /// <summary>
        /// Set by InsertOperation, then read and cleared by the next ShowInsertOperation, so a
        /// preset applies only once.
        /// </summary>
        private TimelineOperations? _operationToInsert;

        public TimelineSectionView()
        {
            InitializeComponent();

            _presenter = new TimelineSectionPresenter(this, new TimelineModel());
            // This must happen before any search, because the filter view dereferences its
            // Presenter.
            timelineFilterView.Presenter = _presenter;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The designer also hosts this control; skipping Refresh there keeps database reads
            // out of design time.
            if (!DesignMode)
                _presenter.Refresh();
        }

        /// <summary>
        /// Abre a tela de uma nova movimentação da operação informada (itens "nova ..." do menu).
        /// </summary>
        public void InsertOperation(TimelineOperations operation)
        {
            // The field is set before the presenter is asked, so a ShowInsertOperation called from
            // it skips the choice dialog.
            _operationToInsert = operation;
            _presenter.InsertOperation();
        }

        public void ShowOperations(IEnumerable<TimelineItem> items, Int32 currentPage, Int32 pagesCount, String searchPattern)
        {
            _currentPage = currentPage;

            // BeginUpdate and EndUpdate stop the list from repainting for each added row.
            lstOperations.BeginUpdate();
            lstOperations.Items.Clear();
            foreach (var item in items)
            {
                AddRow(item, "");
                // Reading Children here runs an inventory's product query the first time its row
                // is shown.
                if (item.HasChildren)
                {
                    foreach (var child in item.Children)
                        AddRow(child, "      ");
                }
            }
            lstOperations.EndUpdate();

            // The label shows a one-based page: page 0 of 3 reads "Página 1 de 3". With no pages
            // it reads "Página 0 de 0".
            lblPage.Text = string.Format("Página {0} de {1}", pagesCount == 0 ? 0 : currentPage + 1, pagesCount);
            btnPreviousPage.Enabled = currentPage > 0;
            // When pagesCount is 0 this is 0 < -1, which is false, so both paging buttons are
            // disabled.
            btnNextPage.Enabled = currentPage < pagesCount - 1;
            // The list was rebuilt with no selection, so the buttons are reset as if nothing were
            // selected.
            UpdateButtons(null);
        }

        private void AddRow(TimelineItem item, string indent)
        {
            var row = new ListViewItem(new[]
            {
                indent + item.Text,
                item.ManGroupNumber,
                item.Date == null ? "" : item.Date.Value.ToString("dd/MM/yyyy"),
                item.Count
            });
            // The Tag keeps the item so SelectedItem can map a row back to it.
            row.Tag = item;
            // Transparent items keep the list's default background.
            if (item.Color != Color.Transparent)
                row.BackColor = item.Color;
            lstOperations.Items.Add(row);
        }

        private TimelineItem SelectedItem
        {
            get
            {
                // MultiSelect is off, so there is at most one selected row; the result is null
                // when none is selected.
                return lstOperations.SelectedItems.Cast<ListViewItem>().Select(x => (TimelineItem) x.Tag).FirstOrDefault();
            }
        }

        private void UpdateButtons(TimelineItem item)
        {
            // Product rows under an inventory cannot be viewed on their own. Editing and removing
            // follow each item's own flags.
            btnView.Enabled = item != null && !(item is TimelineInventoryChildItem);
            btnEdit.Enabled = item != null && item.CanEdit;
            btnDelete.Enabled = item != null && item.CanRemove;
        }

        public Boolean ShowEditOperation(TimelineOperationItem operationItem)
        {
            // Adjust operations open the inventory adjustment dialog instead of an entry screen.
            // The result is true only when the dialog closes with OK.
            if (operationItem.Operation == TimelineOperations.Adjust)
                return ShowAdjust(operationItem, false) == DialogResult.OK;
            return ShowEntry(operationItem.Operation, LoadModels(operationItem)) == DialogResult.OK;
        }

        public void ShowViewOperation(TimelineOperationItem operationItem)
        {
            if (operationItem.Operation == TimelineOperations.Adjust)
                ShowAdjust(operationItem, true);
            else
                ShowEntry(operationItem.Operation, LoadModels(operationItem), true);
        }

        /// <summary>
        /// Os ajustes do inventário da operação de ajuste.
        /// </summary>
        private DialogResult ShowAdjust(TimelineOperationItem operationItem, bool readOnly)
        {
            using (var dlg = new DlgInventoryAdjust { ReadOnly = readOnly })
            {
                // Loads the stored operation by its id to find its inventory; both Id and
                // InventoryId must be set, or .Value throws.
                return dlg.ShowDialog(new Psicotropicos.Lib.DataObjects.Operation(operationItem.Id.Value).InventoryId.Value);
            }
        }

        /// <summary>
        /// The stored operation's models, through the loader of its kind.
        /// </summary>
        private static object[] LoadModels(TimelineOperationItem operationItem)
        {
            // Only the four kinds that have entry screens have loaders; any other operation throws
            // ArgumentOutOfRangeException.
            IInteractionModelExtractor<long> loader;
            switch (operationItem.Operation)
            {
                case TimelineOperations.Purchase:
                    loader = new PurchaseLoaderFromOperationId();
                    break;
                case TimelineOperations.Sell:
                    loader = new SellLoaderFromOperationId();
                    break;
                case TimelineOperations.Transfer:
                    loader = new TransferLoaderFromOperationId();
                    break;
                case TimelineOperations.Lost:
                    loader = new LostLoaderFromOperationId();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return loader.Extract(operationItem.Id.Value).ToArray();
        }

        public void ShowInsertOperation()
        {
            IInsertOperationResults results;
            // A preset operation skips the choice dialog; otherwise the user picks one.
            if (_operationToInsert != null)
            {
                results = new InsertOperationResults(_operationToInsert);
                _operationToInsert = null;
            }
            else
            {
                using (var dlg = new DlgInsertOperation())
                {
                    dlg.ShowDialog(this);
                    results = dlg.Results;
                }
            }

            // A canceled choice opens nothing.
            if (results.IsCanceled)
                return;

            // The starting model is wrapped in a one-element array, the same shape as the models
            // loaded for stored operations.
            ShowEntry(results.Operation, new[] { results.GetCommitModel<object>() });
        }

        /// <summary>
        /// Opens the operation's entry screen with the models (those of a new or of a stored operation).
        /// </summary>
        private DialogResult ShowEntry(TimelineOperations operation, object[] models, bool readOnly = false)
        {
            // Returns the entry screen's dialog result. readOnly is false for inserting and
            // editing, and true only for viewing.
            switch (operation)
            {
                case TimelineOperations.Purchase:
                    return PurchaseEntry.ShowDialog(this, models, readOnly);
                case TimelineOperations.Sell:
                    return SellEntry.ShowDialog(this, models, readOnly);
                case TimelineOperations.Transfer:
                    return TransferEntry.ShowDialog(this, models, readOnly);
                case TimelineOperations.Lost:
                    return LostEntry.ShowDialog(this, models, readOnly);
            }
            throw new ArgumentOutOfRangeException("operation");
        }

        public void ShowInsertInventory(DateTime inventoryDate)
        {
            using (var dlg = new DlgInsertInventory { InventoryDate = inventoryDate })
            {
                // The dialog result is ignored when inserting, unlike ShowEditInventory, which
                // returns true only for OK.
                dlg.ShowDialog(this);
            }
        }

        public Boolean ShowEditInventory(DateTime inventoryDate)
        {
            using (var dlg = new DlgInsertInventory { InventoryDate = inventoryDate })
            {
                return dlg.ShowDialog(this) == DialogResult.OK;
            }
        }

        public void ShowViewInventory(DateTime inventoryDate)
        {
            using (var dlg = new DlgInsertInventory { InventoryDate = inventoryDate, ReadOnly = true })
            {
                dlg.ShowDialog(this);
            }
        }

        public void EnableSendInventory()
        {
            btnSendInventory.Enabled = true;
        }

        public void DisableSendInventory()
        {
            btnSendInventory.Enabled = false;
        }

        /// <summary>
        /// The designer starts this button hidden; it appears only when this method is called.
        /// </summary>
        public void ShowSendInventoryButton()
        {
            btnSendInventory.Visible = true;
        }

        public void HideSendInventoryButton()
        {
            btnSendInventory.Visible = false;
        }

        public void ShowError(String message)
        {
            MessageBox.Show(this, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void lstOperations_SelectedIndexChanged(object sender, EventArgs e)
        {
            var item = SelectedItem;
            // The presenter is told about the new selection before the buttons are updated.
            _presenter.ChangeSelectedItem(item);
            UpdateButtons(item);
        }

        private void lstOperations_DoubleClick(object sender, EventArgs e)
        {
            // A double-click views the item only when the view button is enabled, so product rows
            // and an empty selection do nothing.
            if (btnView.Enabled)
                _presenter.ViewOperation();
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            _presenter.InsertOperation();
        }

        private void btnInsertInventory_Click(object sender, EventArgs e)
        {
            _presenter.InsertInventory();
        }

        private void btnView_Click(object sender, EventArgs e)
        {
            _presenter.ViewOperation();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            _presenter.EditOperation();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            _presenter.DeleteOperation();
        }

        private void btnSendInventory_Click(object sender, EventArgs e)
        {
            _presenter.SendInventory();
        }

        private void btnPreviousPage_Click(object sender, EventArgs e)
        {
            // There is no range check here; ShowOperations disables this button on the first page
            // and the next button on the last page.
            _presenter.Refresh(_currentPage - 1);
        }

        private void btnNextPage_Click(object sender, EventArgs e)
        {
            _presenter.Refresh(_currentPage + 1);
        }
    }
}
