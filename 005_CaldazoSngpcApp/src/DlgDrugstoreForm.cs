/*
 * Edits the drugstore's registration and SNGPC login in a modal dialog. Each property maps to one
 * control, and all text except the password is trimmed. The OK handler checks the four required
 * fields, copies every property into the CurrentDrugstore singleton, marks the form as filled,
 * saves, and only then closes with OK. Cancel closes through the designer-set DialogResult and
 * never touches the singleton.
 */
using System;
using System.Windows.Forms;
using Caldazo.Sngpc.App.Lib.Enums;
using Caldazo.Sngpc.App.Singleton;

namespace Caldazo.Sngpc.App
{
    /// <summary>
    /// Dados da drogaria e do seu acesso ao SNGPC. Com OK os dados são gravados na drogaria atual e
    /// o formulário passa a constar como preenchido.
    /// </summary>
    public partial class DlgDrugstoreForm : Form
    {
        public DlgDrugstoreForm()
        {
            InitializeComponent();
        }

        public string Cnpj
        {
            get { return txtCnpj.Text.Trim(); }
            set { txtCnpj.Text = value; }
        }

        public string CompanyName
        {
            get { return txtCompanyName.Text.Trim(); }
            set { txtCompanyName.Text = value; }
        }

        /// <summary>
        /// Packs the two check boxes into DrugstoreType flags returned as an int: both checked
        /// gives Departament | Pharmacy, and neither gives None.
        /// </summary>
        public int Type
        {
            get
            {
                var type = DrugstoreType.None;
                if (chkDepartament.Checked) type |= DrugstoreType.Departament;
                if (chkPharmacy.Checked) type |= DrugstoreType.Pharmacy;
                return (int)type;
            }
            set
            {
                // Each box follows only its own bit, so other bits in value are dropped.
                chkDepartament.Checked = (value & (int)DrugstoreType.Departament) != 0;
                chkPharmacy.Checked = (value & (int)DrugstoreType.Pharmacy) != 0;
            }
        }

        public string Cpf
        {
            get { return txtCpf.Text.Trim(); }
            set { txtCpf.Text = value; }
        }

        public string Email
        {
            get { return txtEmail.Text.Trim(); }
            set { txtEmail.Text = value; }
        }

        public bool IsLoginActive
        {
            get { return chkLoginActive.Checked; }
            set { chkLoginActive.Checked = value; }
        }

        public string Password
        {
            // Not trimmed, so spaces are kept as part of the password.
            get { return txtPassword.Text; }
            set { txtPassword.Text = value; }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // CPF and type are optional. Because the getters trim, entries made only of blanks
            // count as empty here, and returning leaves the dialog open with no result set.
            if (Cnpj.Length == 0 || CompanyName.Length == 0 || Email.Length == 0 || Password.Length == 0)
            {
                MessageBox.Show("Preencha o CNPJ, a razão social, o e-mail e a senha de acesso ao SNGPC.",
                                Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var drugstore = CurrentDrugstore.Instance;
            drugstore.CompanyCNPJ = Cnpj;
            drugstore.CompanyName = CompanyName;
            drugstore.Type = Type;
            drugstore.EmployeeCPF = Cpf;
            drugstore.EmployeeEmail = Email;
            drugstore.EmployeePassword = Password;
            drugstore.IsLoginUsed = IsLoginActive;
            drugstore.IsFormFilled = true;
            drugstore.Save();

            // Reached only after Save returns, so an exception from Save leaves the dialog open.
            DialogResult = DialogResult.OK;
        }
    }
}
