/*
 * Lets the user pick a report, a date range and, for some reports, a control list. From these it
 * fills the shared ReportTransformer parameter collection, writes the transformed HTML to the
 * chosen file and starts it through IExternalAppsService. The REPORTS table drives everything:
 * selecting a row rebinds the list combo, and generating validates the dates and file name. It
 * then writes parameters under each prefix the row names, adds the drugstore and
 * responsible-pharmacist fields, and asks for the row's template.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Reports;
using Caldazo.Psicotropicos.Lib.Utils;
using Constants = Caldazo.Psicotropicos.Lib.Utils.Constants;
using Caldazo.Psicotropicos.Lib.Utils.IoC;
using TalnoZa;

namespace Caldazo.Sngpc.App.Sections.Reports
{
    /// <summary>
    /// Relatórios e livros: gera o relatório escolhido para o período (e a lista) informados, grava o
    /// HTML no arquivo escolhido e o abre no navegador.
    /// </summary>
    public partial class DlgReports : Form
    {
        /// <summary>
        /// Nome mostrado, modelo (res/Reports de PsicoLib), prefixos dos parâmetros que o modelo lê e
        /// as listas que ele pede ("book": tipos do livro, "list": listas de controle).
        /// </summary>
        private static readonly string[][] REPORTS =
        {
            new[] { "Capa do livro", "Cover", "Cover", "" },
            new[] { "Termo de abertura do livro", "Therm", "Therm,Book", "book" },
            new[] { "Livro de registro específico", "Book", "Book", "book" },
            new[] { "BMPO - entradas", "BMPO", "BMPO", "list" },
            new[] { "BMPO - balanço", "BMPOComplete", "BMPO", "list" },
            new[] { "BMPO - perdas", "BMPOLost", "BMPO", "list" },
            new[] { "BSPO - entradas", "BSPO", "BSPO", "list" },
            new[] { "BSPO - balanço", "BSPOComplete", "BSPO", "list" },
            new[] { "BSPO - perdas", "BSPOLost", "BSPO", "list" },
            new[] { "Movimentações", "Movimentation", "Movimentation", "" },
            new[] { "Perdas do mês (início do período)", "Lost", "Lost", "" },
            new[] { "RMNR do mês (início do período)", "RMNR", "RMNR", "" },
            new[] { "Correções", "Correction", "Correction", "" },
            new[] { "Registro de operações", "Log", "Log", "" },
            new[] { "Estoque", "Store", "Store", "" },
            new[] { "Último inventário", "Inventory", "Inventory", "" }
        };

        public DlgReports()
        {
            InitializeComponent();

            // Items are added in REPORTS order, so the list box index maps straight back to a row
            // through Report; both must keep the same order.
            lstReports.Items.AddRange(REPORTS.Select(r => (object)r[0]).ToArray());
            // Defaults to the whole current month so far, for example day 1 to day 17 when today
            // is the 17th.
            dtpStart.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            dtpEnd.Value = DateTime.Today;
            // Moving from -1 to 0 raises SelectedIndexChanged, which sets up the combo for the
            // first row (no list, so it is disabled).
            lstReports.SelectedIndex = 0;
        }

        private string[] Report
        {
            // Relies on a row always being selected, which the constructor ensures by selecting
            // index 0.
            get { return REPORTS[lstReports.SelectedIndex]; }
        }

        private void lstReports_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Column 3 picks the choices: "book" gives the book list types, "list" gives the
            // control lists, and an empty value gives null, which unbinds and disables the combo.
            ConstantsList lists = Report[3] == "book" ? Constants.BOOK_LIST_TYPES_CONST
                                  : Report[3] == "list" ? Constants.LIST_TYPES_CONST : null;
            cboList.DataSource = lists == null ? null : lists.GetNameValues();
            cboList.DisplayMember = "Name";
            cboList.ValueMember = "Value";
            cboList.Enabled = lists != null;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // The suggested name comes from the template column, for example BMPO.html for either
            // BMPO entry report.
            using (var dlg = new SaveFileDialog { Filter = "Página HTML (*.html)|*.html", FileName = Report[1] + ".html", Title = "Salvar relatório" })
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    txtFileName.Text = dlg.FileName;
            }
        }

        private void btnGenerate_Click(object sender, EventArgs e)
        {
            // Only the date parts are compared, so a one-day period with equal dates passes.
            if (dtpEnd.Value.Date < dtpStart.Value.Date)
            {
                MessageBox.Show("A data final do período é anterior à data inicial.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // A blank name opens the save dialog; if the user cancels it, the second check ends
            // the click without generating anything.
            if (txtFileName.Text.Trim().Length == 0)
                btnBrowse_Click(sender, e);
            if (txtFileName.Text.Trim().Length == 0)
                return;

            var parameters = ReportTransformer.Instance.ReportParameters;
            // The collection belongs to the shared transformer, so it is cleared to keep keys from
            // the previous report out of this one.
            parameters.Clear();
            // A disabled combo gives an empty string for every list key.
            var list = cboList.Enabled ? Convert.ToString(cboList.SelectedValue) : "";
            // Column 2 may hold several prefixes; for the opening term ("Therm,Book") every key is
            // written twice, for example Therm.startDate and Book.startDate.
            foreach (var prefix in Report[2].Split(','))
            {
                parameters[prefix + ".startDate"] = dtpStart.Value.ToShortDateString();
                parameters[prefix + ".endDate"] = dtpEnd.Value.ToShortDateString();
                // Month and year come only from the start date, which the monthly reports labelled
                // "início do período" rely on.
                parameters[prefix + ".month"] = dtpStart.Value.Month.ToString();
                parameters[prefix + ".year"] = dtpStart.Value.Year.ToString();
                parameters[prefix + ".list"] = list;
                parameters[prefix + ".lists"] = list;
                // The drugstore is read from the database once per prefix.
                SetDrugstoreParameters(parameters, prefix);
            }
            // O livro lê o tipo de lista e as linhas por página direto dos parâmetros.
            parameters["Book.list_type"] = list;
            // The Book keys and the inventory id are set for every report, whichever one is
            // chosen.
            parameters["Book.pageLen"] = "20";
            parameters["Inventory.id"] = RelInventoryManufactureGroup.LastInventory().ToString();

            var html = ReportTransformer.Instance.Transform(Report[1]);
            // An existing file is overwritten; a write failure is not caught here and leaves the
            // click without opening anything.
            File.WriteAllText(txtFileName.Text.Trim(), html, Encoding.UTF8);

            new DependencyHolder<IExternalAppsService>().Dependency.StartOnBrowser(txtFileName.Text.Trim());
        }

        /// <summary>
        /// Dados da drogaria (lidos do banco a cada relatório) e do seu farmacêutico responsável para
        /// a capa e os termos; o cabeçalho da capa segue o estado da drogaria.
        /// </summary>
        private static void SetDrugstoreParameters(NameValueCollection parameters, string prefix)
        {
            // Only the first drugstore row is used; with none, the report gets the date and list
            // keys but no company fields.
            var drugstore = Drugstore.SelectAll().FirstOrDefault();
            if (drugstore == null)
                return;

            parameters[prefix + ".headerText"] = CoverHelper.GetHeaderText(drugstore.Region, drugstore.HasCustomCoverText, drugstore.CoverText);
            parameters[prefix + ".companyName"] = drugstore.Name;
            parameters[prefix + ".cnpj"] = drugstore.CNPJ;
            parameters[prefix + ".address"] = drugstore.Address;
            parameters[prefix + ".city"] = drugstore.City;

            // Without a responsible employee row, the responsible and crf keys are left unset.
            var responsible = Drugstore.Select(drugstore.RtEmployeeID);
            if (responsible != null)
            {
                parameters[prefix + ".responsible"] = Convert.ToString(responsible["employee_name"]);
                parameters[prefix + ".crf"] = Convert.ToString(responsible["crf"]);
            }
        }
    }
}
