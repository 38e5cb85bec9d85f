/*
 * Binds a purchase's supplier and invoice fields to their controls, and on save makes sure the
 * supplier is registered. The name binding's save calls Register, which looks up the supplier by
 * the CNPJ already written to the model. If none matches, Register inserts a new supplier, and
 * either way it leaves the Id on the model. The receipt date is checked against the invoice date
 * picker directly, so both dates are compared as they are shown on screen.
 */
using System;
using System.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors.Bind;
using Caldazo.Text.Validators;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Purchase.Editor
{
    /// <summary>
    /// Edita o cartão do fornecedor de uma compra: o CNPJ e o nome do fornecedor, a nota fiscal e a
    /// data do recebimento. Um fornecedor ainda não cadastrado é cadastrado com eles.
    /// </summary>
    public partial class PurchaseSupplierEditor : DynamicInteractionEditor
    {
        public PurchaseSupplierEditor()
        {
            InitializeComponent();

            var binder = CreateBinder<PurchaseModel>().BindHelper;

            // The CNPJ is shown formatted and stored as digits only. Its validity is checked on
            // the text as typed.
            binder.Bind(txtCnpj)
                .OnLoad((control, model) => control.Text = model.Supplier.Cnpj.ToCnpjFormat())
                .OnSave((control, model) => model.Supplier.Cnpj = control.Text.NumbersOnly())
                .Validate(control => CNPJ.IsValid(control.Text), "CNPJ inválido. Informe no formato 99.999.999/9999-99.");

            binder.Bind(txtName)
                .OnLoad((control, model) => control.Text = model.Supplier.Name)
                .OnSave((control, model) =>
                {
                    model.Supplier.Name = control.Text.Trim();
                    // Register reads model.Supplier.Cnpj, so it depends on the CNPJ save having
                    // already run. The CNPJ binding is registered before this one.
                    Register(model.Supplier);
                })
                .Required(control => control.Text.Trim(), "Informe o nome do fornecedor.");

            binder.Bind(txtSerial)
                .OnLoad((control, model) => control.Text = model.TicketSale.Serial)
                .OnSave((control, model) => model.TicketSale.Serial = control.Text.Trim());

            // Holds the out value for the TryParse in the rule below. The save step parses the
            // text again with int.Parse, which throws on any text that would fail this rule.
            int number;
            // A Number of 0 loads as an empty box, which fails the rule until a positive number is
            // typed.
            binder.Bind(txtNumber)
                .OnLoad((control, model) => control.Text = model.TicketSale.Number == 0 ? string.Empty : model.TicketSale.Number.ToString())
                .OnSave((control, model) => model.TicketSale.Number = int.Parse(control.Text))
                .Validate(control => int.TryParse(control.Text, out number) && number > 0, "Informe o número da nota fiscal.");

            binder.Bind(dtpTicketDate)
                .OnLoad((control, model) => control.Value = model.TicketSale.Date ?? DateTime.Today)
                .OnSave((control, model) => model.TicketSale.Date = control.Value.Date);

            // The dates are compared without time: an invoice dated the 10th with receipt on the
            // 9th is rejected, while the same day passes.
            binder.Bind(dtpOperationDate)
                .OnLoad((control, model) => control.Value = model.OperationDate ?? DateTime.Today)
                .OnSave((control, model) => model.OperationDate = control.Value.Date)
                .Validate(control => control.Value.Date >= dtpTicketDate.Value.Date,
                    "A data do recebimento não pode ser anterior à data da nota fiscal.");
        }

        /// <summary>
        /// O fornecedor cadastrado com o CNPJ; sem ele, um novo é cadastrado com o CNPJ e o nome.
        /// </summary>
        internal static void Register(SupplierModel supplier)
        {
            // If a supplier with this CNPJ exists, its Id is reused and the typed name is not
            // written to it. Otherwise the result of Insert is cast to Supplier and its new Id is
            // taken.
            supplier.Id = (Supplier.SelectByCnpj(supplier.Cnpj).FirstOrDefault() ??
                           (Supplier)new Supplier { CNPJ = supplier.Cnpj, Name = supplier.Name }.Insert()).Id;
        }
    }
}
