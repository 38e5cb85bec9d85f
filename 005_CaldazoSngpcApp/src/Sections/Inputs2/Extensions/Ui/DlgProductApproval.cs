using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Extensions.Ui
{
    /// <summary>
    /// Mostra os produtos de um lançamento que ainda não foram aprovados; Aprovar os marca como
    /// aprovados (PRODUCT.IS_APPROVED) para que o lançamento possa ser confirmado de novo.
    /// </summary>
    public partial class DlgProductApproval : Form
    {
        private ProductModel[] _products;

        public DlgProductApproval()
        {
            InitializeComponent();
        }

        public DialogResult ShowDialog(IEnumerable<ProductModel> products)
        {
            _products = products.ToArray();

            foreach (var product in _products)
                lstProducts.Items.Add(string.Format("{0} - {1}", product.ProductName, product.MedicineRegMs ?? product.ChemistryDcb));

            return ShowDialog();
        }

        private void btnApprove_Click(object sender, System.EventArgs e)
        {
            foreach (var product in _products)
                DataObjectRow.ExecuteNonQuery("UPDATE PRODUCT SET IS_APPROVED = 1 WHERE ID = ?", product.ProductId);
        }
    }
}
