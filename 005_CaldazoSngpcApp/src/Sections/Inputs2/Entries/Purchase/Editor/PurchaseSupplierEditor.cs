using System;
using System.Linq;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Purchase.Editor
{
    /// <summary>
    /// Edita o cartão do fornecedor de uma compra: o fornecedor cadastrado, a nota fiscal e a data
    /// do recebimento.
    /// </summary>
    public partial class PurchaseSupplierEditor : DynamicInteractionEditor
    {
        public PurchaseSupplierEditor()
        {
            InitializeComponent();

            var binder = CreateBinder<PurchaseModel>().BindHelper;

            binder.Bind(cmbSupplier)
                .OnInitialize((control, model) =>
                {
                    control.DataSource = DataObjectRow.Select(
                            "SELECT C.ID, C.NAME, C.CNPJ FROM SUPPLIER S INNER JOIN COMPANY C ON C.ID = S.COMPANY_ID ORDER BY C.NAME")
                        .Select(x => new SupplierModel { Id = x["ID"].To<long>(), Name = x["NAME"].To<string>(), Cnpj = x["CNPJ"].To<string>() })
                        .ToList();
                    control.DisplayMember = "Name";
                })
                .OnLoad((control, model) => control.SelectedItem = ((System.Collections.Generic.List<SupplierModel>)control.DataSource)
                    .FirstOrDefault(x => x.Id == model.Supplier.Id))
                .OnSave((control, model) =>
                {
                    var supplier = (SupplierModel)control.SelectedItem;
                    model.Supplier.Id = supplier.Id;
                    model.Supplier.Name = supplier.Name;
                    model.Supplier.Cnpj = supplier.Cnpj;
                })
                .Validate(control => control.SelectedItem != null, "Selecione o fornecedor.");

            binder.Bind(txtSerial)
                .OnLoad((control, model) => control.Text = model.TicketSale.Serial)
                .OnSave((control, model) => model.TicketSale.Serial = control.Text.Trim());

            int number;
            binder.Bind(txtNumber)
                .OnLoad((control, model) => control.Text = model.TicketSale.Number == 0 ? string.Empty : model.TicketSale.Number.ToString())
                .OnSave((control, model) => model.TicketSale.Number = int.Parse(control.Text))
                .Validate(control => int.TryParse(control.Text, out number) && number > 0, "Informe o número da nota fiscal.");

            binder.Bind(dtpTicketDate)
                .OnLoad((control, model) => control.Value = model.TicketSale.Date ?? DateTime.Today)
                .OnSave((control, model) => model.TicketSale.Date = control.Value.Date);

            binder.Bind(dtpOperationDate)
                .OnLoad((control, model) => control.Value = model.OperationDate ?? DateTime.Today)
                .OnSave((control, model) => model.OperationDate = control.Value.Date)
                .Validate(control => control.Value.Date >= dtpTicketDate.Value.Date,
                    "A data do recebimento não pode ser anterior à data da nota fiscal.");
        }
    }
}
