/*
 * Edits one product for the input dialogs. The InputDataRow setter loads the fields from a row,
 * and Save validates them, then inserts or updates a Product according to InputRole. The combo
 * indexes are the stored type and class codes, so the item order in the designer must match those
 * codes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Sngpc.App.Sections.SubSections
{
    /// <summary>
    /// Cadastro de um produto: nome, registro MS, tipo (medicamento ou insumo) e classe
    /// (controlado ou antimicrobiano). O registro MS pode vir fixo, quando o produto é cadastrado
    /// para um registro que o programa procurava.
    /// </summary>
    public partial class ProductInputControl : InputControl
    {
        public ProductInputControl()
        {
            InitializeComponent();
        }

        public override DataRow InputDataRow
        {
            get { return base.InputDataRow; }
            set
            {
                base.InputDataRow = value;
                // A null row leaves whatever the fields already show.
                if (value == null)
                    return;
                txtName.Text = Convert.ToString(value["NAME"]);
                txtRegMs.Text = Convert.ToString(value["REGISTER_MS"]);
                // PRODUCT_TYPE and PRODUCT_CLASS must be 0 or 1, the only item indexes in each
                // combo.
                cboProductType.SelectedIndex = Convert.ToInt32(value["PRODUCT_TYPE"]);
                cboProductClass.SelectedIndex = Convert.ToInt32(value["PRODUCT_CLASS"]);
            }
        }

        public void SetFixedRegMs(string regMs)
        {
            txtRegMs.Text = regMs;
            // The code can no longer be changed by the user, yet Save still reads it from this
            // box.
            txtRegMs.ReadOnly = true;
        }

        public void EmptyProductType()
        {
            // Leaves the type unchosen, so Save refuses until the user picks one.
            cboProductType.SelectedIndex = -1;
        }

        public override bool Save()
        {
            // All four fields are required, and names or codes made only of spaces count as empty.
            if (txtName.Text.Trim().Length == 0 || txtRegMs.Text.Trim().Length == 0 ||
                cboProductType.SelectedIndex < 0 || cboProductClass.SelectedIndex < 0)
            {
                MessageBox.Show(this, "Preencha o nome, o registro MS, o tipo e a classe do produto.",
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Editing keeps the row's ID; any other role creates a new product.
            var product = InputRole == InputRoles.Edit ? new Product(Convert.ToInt64(InputDataRow["ID"])) : new Product();
            product.Name = txtName.Text.Trim();
            product.RegisterMS = txtRegMs.Text.ToRegMsFormat();
            product.ProductType = cboProductType.SelectedIndex;
            product.ProductClass = cboProductClass.SelectedIndex;
            // Status 1 is written on both insert and update.
            product.Status = 1;
            if (InputRole == InputRoles.Edit)
                product.Update();
            else
                product.Insert();
            return true;
        }
    }
}
