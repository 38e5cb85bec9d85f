using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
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
        private readonly ITimelineSectionPresenter _presenter;
        private int _currentPage;

        public TimelineSectionView()
        {
            InitializeComponent();

            _presenter = new TimelineSectionPresenter(this, new TimelineModel());
            timelineFilterView.Presenter = _presenter;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode)
                _presenter.Refresh();
        }

        /// <summary>
        /// Abre a tela de uma nova movimentação pela linha do tempo (itens "nova ..." do menu).
        /// </summary>
        public void InsertOperation()
        {
            _presenter.InsertOperation();
        }

        public void ShowOperations(IEnumerable<TimelineItem> items, Int32 currentPage, Int32 pagesCount, String searchPattern)
        {
            _currentPage = currentPage;

            lstOperations.BeginUpdate();
            lstOperations.Items.Clear();
            foreach (var item in items)
            {
                AddRow(item, "");
                if (item.HasChildren)
                {
                    foreach (var child in item.Children)
                        AddRow(child, "      ");
                }
            }
            lstOperations.EndUpdate();

            lblPage.Text = string.Format("Página {0} de {1}", pagesCount == 0 ? 0 : currentPage + 1, pagesCount);
            btnPreviousPage.Enabled = currentPage > 0;
            btnNextPage.Enabled = currentPage < pagesCount - 1;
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
            row.Tag = item;
            if (item.Color != Color.Transparent)
                row.BackColor = item.Color;
            lstOperations.Items.Add(row);
        }

        private TimelineItem SelectedItem
        {
            get
            {
                return lstOperations.SelectedItems.Cast<ListViewItem>().Select(x => (TimelineItem) x.Tag).FirstOrDefault();
            }
        }

        private void UpdateButtons(TimelineItem item)
        {
            btnView.Enabled = item != null && !(item is TimelineInventoryChildItem);
            btnEdit.Enabled = item != null && item.CanEdit;
            btnDelete.Enabled = item != null && item.CanRemove;
        }

        public Boolean ShowEditOperation(TimelineOperationItem operationItem)
        {
            throw new NotImplementedException();
        }

        public void ShowViewOperation(TimelineOperationItem operationItem)
        {
            throw new NotImplementedException();
        }

        public void ShowInsertOperation()
        {
            throw new NotImplementedException();
        }

        public void ShowInsertInventory(DateTime inventoryDate)
        {
            using (var dlg = new DlgInsertInventory { InventoryDate = inventoryDate })
            {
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
            _presenter.ChangeSelectedItem(item);
            UpdateButtons(item);
        }

        private void lstOperations_DoubleClick(object sender, EventArgs e)
        {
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
            _presenter.Refresh(_currentPage - 1);
        }

        private void btnNextPage_Click(object sender, EventArgs e)
        {
            _presenter.Refresh(_currentPage + 1);
        }
    }
}
