/*
 * Lists validation errors and, for the selected one, shows its solution control in the lower
 * panel. LoadValidationErrors creates a presenter for the error's enum type and gives it this form
 * as its view. The IDiagnosticErrorView members replace the list items and the panel contents. The
 * list's selection handler forwards every change to the presenter, which must therefore exist
 * before the user selects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;
using Caldazo.Sngpc.App.UI.Features.Validation.Solutions;

namespace Caldazo.Sngpc.App.UI.Features.Validation
{
    /// <summary>
    /// Lista os erros de uma validação e, para o erro selecionado, o controle da sua solução.
    /// Os botões mostrados são os de Buttons: OK valida de novo, Ignore segue com os erros, Cancel
    /// desiste e Close só fecha.
    /// </summary>
    public partial class DlgDiagnosticErrors : Form, IDiagnosticErrorView
    {
        private IDiagnosticErrorPresenter _presenter;

        public DlgDiagnosticErrors()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public string Description
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        public DiagnosticButtons Buttons
        {
            set
            {
                // Each button shows only when its flag is set; for example OK | Ignore shows
                // Validar novamente and Ignorar e enviar and hides Cancelar and Fechar. Fechar
                // also closes with DialogResult.Cancel, so callers get the same result from it as
                // from Cancelar.
                btnOk.Visible = (value & DiagnosticButtons.OK) != 0;
                btnCancel.Visible = (value & DiagnosticButtons.Cancel) != 0;
                btnIgnore.Visible = (value & DiagnosticButtons.Ignore) != 0;
                btnClose.Visible = (value & DiagnosticButtons.Close) != 0;
            }
        }

        public void LoadValidationErrors<TEnum>(IEnumerable<ValidationError<TEnum>> errors)
            where TEnum : struct
        {
            // Each call replaces the previous presenter, and the panel is reset afterwards so no
            // solution from an earlier error stays visible.
            _presenter = new DiagnosticErrorPresenter<TEnum>(this, errors);
            _presenter.RefreshErrorList();
            ShowEmptySolution();
        }

        #region IDiagnosticErrorView Members

        public void ApplyItems(ListViewItem[] items)
        {
            // Cleared first, so a refresh replaces the rows instead of appending to them.
            lvwErrors.Items.Clear();
            lvwErrors.Items.AddRange(items);
        }

        public void ShowEmptySolution()
        {
            lblSolution.Text = "Selecione um erro para ver a solução.";
            pnlSolution.Controls.Clear();
        }

        public void ShowSolution(string description, ValidationSolutionControl solutionControl)
        {
            lblSolution.Text = description;
            pnlSolution.Controls.Clear();
            // Docked to fill so the control takes the whole panel, after the panel's previous
            // control has been removed.
            solutionControl.Dock = DockStyle.Fill;
            pnlSolution.Controls.Add(solutionControl);
        }

        #endregion

        private void lvwErrors_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With nothing selected the presenter receives null.
            var item = lvwErrors.SelectedItems.Count > 0 ? lvwErrors.SelectedItems[0] : null;
            try
            {
                _presenter.SelectErrorItem(item);
            }
            catch (InvalidOperationException)
            {
                // Erro sem controle de solução cadastrado: fica só a descrição.
                ShowEmptySolution();
                lblSolution.Text = item.Text;
            }
        }
    }
}
