/*
 * Displays the transmission section: the message list, a details pane for the selected message
 * with its decoded results, errors and suggestion, toolbar actions for sending and inventory, and
 * the connection status strip. Every user action is forwarded to a presenter created with a new
 * model, and the presenter drives the view back through the ISyncSectionView methods. Each list
 * row's Tag holds its TopMessageItem, which the selection code casts back, so rows must come from
 * FillMessagesList. Refresh runs on load, once the controls exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;
using Caldazo.Sngpc.App.Notifications;
using Caldazo.Sngpc.App.Sections.Suggestions;
using Caldazo.Sngpc.App.Sections.Sync.Items;
using Caldazo.Sngpc.App.UI.Features.Shared;
using Caldazo.Sngpc.App.UI.Features.Validation;

namespace Caldazo.Sngpc.App.Sections.Sync.Section
{
    /// <summary>
    /// Seção de transmissão: a lista das mensagens (período, estado, hash), os detalhes da
    /// selecionada com os erros da ANVISA e a sugestão para eles, as ações de envio e o estado da
    /// conexão.
    /// </summary>
    public partial class SyncSectionView : UserControl, ISyncSectionView
    {
        private readonly ISyncSectionPresenter _presenter;

        public SyncSectionView()
        {
            InitializeComponent();
            _presenter = new SyncSectionPresenter(this, new SyncSectionModel());
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _presenter.Refresh();
        }

        /// <summary>
        /// Seleciona na lista a mensagem deste hash.
        /// </summary>
        public void SelectMessage(string hash)
        {
            // Every row is compared with the hash, so rows that do not match are deselected; if
            // none matches, nothing ends up selected and nothing is scrolled.
            foreach (ListViewItem item in lvwMessages.Items)
                item.Selected = ((TopMessageItem)item.Tag).Model.Hash == hash;
            if (lvwMessages.SelectedItems.Count > 0)
                lvwMessages.SelectedItems[0].EnsureVisible();
        }

        #region ISyncSectionView Members

        public void FillMessagesList(IEnumerable<TopMessageItem> items)
        {
            // The selected message's Id is kept before the list is cleared so the same message can
            // be reselected after the rebuild; it is null when nothing was selected.
            var selectedId = lvwMessages.SelectedItems.Count > 0 ? ((TopMessageItem)lvwMessages.SelectedItems[0].Tag).Model.Id : null;

            lvwMessages.BeginUpdate();
            lvwMessages.Items.Clear();
            foreach (var item in items)
            {
                var model = item.Model;
                var listItem = new ListViewItem(string.Format("{0:dd/MM/yyyy} a {1:dd/MM/yyyy}", model.StartDate, model.EndDate))
                               {
                                   Tag = item,
                                   BackColor = item.Color
                               };
                listItem.SubItems.Add(item.Title);
                listItem.SubItems.Add(model.Hash);
                // The date column is left blank when there is no send date or its year is 1, the
                // year of a default DateTime.
                listItem.SubItems.Add(model.SendDate.HasValue && model.SendDate.Value.Year > 1 ? model.SendDate.Value.ToString("dd/MM/yyyy") : "");
                lvwMessages.Items.Add(listItem);
                // A row is reselected only when an Id was remembered and this row's model has that
                // same Id.
                listItem.Selected = selectedId.HasValue && model.Id == selectedId;
            }
            lvwMessages.EndUpdate();

            // The selection left after the rebuild is reported to the presenter explicitly,
            // including null when the remembered message is no longer in the list.
            _presenter.ChangeSelectedItem(lvwMessages.SelectedItems.Count > 0 ? (TopMessageItem)lvwMessages.SelectedItems[0].Tag : null);
        }

        public void DisableRemoveButton()
        {
            btnRemove.Enabled = false;
        }

        public void EnableRemoveButton()
        {
            btnRemove.Enabled = true;
        }

        public void ShowMessageDetails(TopMessageItemModel model)
        {
            string title = null, description = null;
            // Title and description both start null and are filled from the message row through
            // the ref parameters.
            ValidationUtils.GetValidationText(model.Row, ref title, ref description);
            lblTitle.Text = title;
            lblDescription.Text = description;
            lblHash.Text = "Hash: " + model.Hash;
            // The result columns hold UTF-8 bytes; Decode returns an empty string for anything
            // else, so errors below is never null.
            txtDetails.Text = Decode(model.Row["SEND_RESULT"]);

            var errors = Decode(model.Row["VALIDATION_RESULT"]);
            txtErrors.Text = errors;
            // The previous suggestion control is removed before any lookup, so none survives from
            // another message whether or not a new suggestion is found.
            pnlSuggestion.Controls.Clear();
            if (errors.Length == 0)
            {
                ContractErrors();
                return;
            }

            // When no suggestion matches the error text, the error group is still shown, with an
            // empty suggestion panel.
            var suggestion = SuggestionsManager.Instance.GetSugestionByError(errors);
            if (suggestion != null)
            {
                var control = suggestion.CreateSuggestionControl(errors);
                control.Dock = DockStyle.Fill;
                pnlSuggestion.Controls.Add(control);
            }
            ExpandErrors();
        }

        public void EmptyMessageDetails()
        {
            lblTitle.Text = string.Empty;
            lblDescription.Text = string.Empty;
            lblHash.Text = string.Empty;
            txtDetails.Text = string.Empty;
            txtErrors.Text = string.Empty;
            pnlSuggestion.Controls.Clear();
            ContractErrors();
        }

        /// <summary>
        /// The dialog opens with start and end preset to the given date; on OK its end date is
        /// written back through the ref parameter, on cancel the date is left unchanged and false
        /// is returned.
        /// </summary>
        public bool AskForInventoryDateToSend(ref DateTime inventoryDate)
        {
            using (var dlg = new DlgDateSelection { Text = "Data do inventário", StartDate = inventoryDate, EndDate = inventoryDate })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return false;
                inventoryDate = dlg.EndDate;
                return true;
            }
        }

        public void ShowSendSuccessPopup(string hash)
        {
            new PopupBase { Title = "Movimentações enviadas", Message = "As movimentações foram recebidas pela ANVISA.\r\nHash: " + hash }.Show();
        }

        public void ShowSendFailPopup(string hash)
        {
            new PopupBase { Title = "Movimentações não enviadas", Message = "Ocorreu um erro ao enviar as movimentações para a ANVISA. Veja os detalhes na tela de Transmissão." }.Show();
        }

        public void ShowValidationErrorPopup(string hash, ValidationResults<MovimentationErrorTypes> validationResults)
        {
            // The errors are materialized once, so the count in the message and the list opened
            // later from the link come from the same array.
            var errors = validationResults.Errors.ToArray();
            new PopupBase
            {
                Title = "Erros de pré-validação",
                Message = string.Format("{0} erro(s) encontrado(s) nas movimentações. Nada foi enviado.", errors.Length),
                LinkText = "Ver os erros...",
                LinkCallback = (sender, args) =>
                {
                    using (var dlg = new DlgDiagnosticErrors { Buttons = DiagnosticButtons.Close })
                    {
                        dlg.LoadValidationErrors(errors);
                        // The diagnostic dialog is owned by the containing form, looked up when
                        // the link is clicked.
                        dlg.ShowDialog(FindForm());
                    }
                }
            }.Show();
        }

        public void ShowPendingPopup(string hash)
        {
            new PopupBase { Title = "Enviando movimentações", Message = "A mensagem do período foi criada e está sendo enviada para a ANVISA." }.Show();
        }

        public void ExpandDetails()
        {
            // Collapsing Panel2 hides the whole details area and leaves the message list the full
            // height of the split container.
            splitContainer.Panel2Collapsed = false;
        }

        public void ContractDetails()
        {
            splitContainer.Panel2Collapsed = true;
        }

        public void ExpandErrors()
        {
            grpErrors.Visible = true;
        }

        public void ContractErrors()
        {
            grpErrors.Visible = false;
        }

        public bool AskForFilenameToSaveInventory(out string xmlFilename)
        {
            // The filename is set to null first, so it stays null whenever false is returned.
            xmlFilename = null;
            using (var dlg = new SaveFileDialog { Filter = "Arquivo XML (*.xml)|*.xml", Title = "Salvar inventário" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return false;
                xmlFilename = dlg.FileName;
                return true;
            }
        }

        #endregion

        /// <summary>
        /// Takes an object because it receives a row cell; anything that is not a byte array yields
        /// an empty string, and decoded text is trimmed.
        /// </summary>
        private static string Decode(object bytes)
        {
            var buffer = bytes as byte[];
            return buffer == null ? string.Empty : Encoding.UTF8.GetString(buffer).Trim();
        }

        private void lvwMessages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected; null tells the presenter nothing
            // is selected.
            _presenter.ChangeSelectedItem(lvwMessages.SelectedItems.Count > 0 ? (TopMessageItem)lvwMessages.SelectedItems[0].Tag : null);
        }

        private void lvwMessages_ItemActivate(object sender, EventArgs e)
        {
            _presenter.ActivateSelectedItem();
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            _presenter.SendMovimentationMessage();
        }

        private void btnSynchronize_Click(object sender, EventArgs e)
        {
            _presenter.Synchronize();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The removal reaches the presenter only after the user answers Yes.
            if (MessageBox.Show(this, "Remover a mensagem selecionada?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                _presenter.RemoveSelectedItem();
        }

        private void mnuSendInventory_Click(object sender, EventArgs e)
        {
            _presenter.SendInventoryMessage();
        }

        private void mnuImportInventory_Click(object sender, EventArgs e)
        {
            _presenter.ImportInventory();
        }

        private void mnuFinalizeInventory_Click(object sender, EventArgs e)
        {
            _presenter.FinalizeInventory();
        }

        private void mnuSaveInventory_Click(object sender, EventArgs e)
        {
            _presenter.SaveInventoryOnFile();
        }
    }
}
