/*
 * Binds the transfer's invoice card to its four controls. Each binding pairs a load lambda, which
 * fills the control from the TransferModel, with a save lambda, which writes the value back; two
 * of the bindings also add a validation rule with its message.
 */
using System;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Transfer.Editor
{
    /// <summary>
    /// Edita o cartão da nota fiscal de uma transferência: série, número, data da nota e data da
    /// transferência.
    /// </summary>
    public partial class TransferTicketSaleEditor : DynamicInteractionEditor
    {
        public TransferTicketSaleEditor()
        {
            InitializeComponent();

            var binder = CreateBinder<TransferModel>().BindHelper;

            binder.Bind(txtSerial)
                .OnLoad((control, model) => control.Text = model.TicketSale.Serial)
                .OnSave((control, model) => model.TicketSale.Serial = control.Text.Trim());

            int number;
            // A stored number of 0 loads as an empty box. int.Parse throws on empty or non-numeric
            // text. The Validate rule refuses such text, and also 0 or negatives such as "-5".
            binder.Bind(txtNumber)
                .OnLoad((control, model) => control.Text = model.TicketSale.Number == 0 ? string.Empty : model.TicketSale.Number.ToString())
                .OnSave((control, model) => model.TicketSale.Number = int.Parse(control.Text))
                .Validate(control => int.TryParse(control.Text, out number) && number > 0, "Informe o número da nota fiscal.");

            binder.Bind(dtpTicketDate)
                .OnLoad((control, model) => control.Value = model.TicketSale.Date ?? DateTime.Today)
                .OnSave((control, model) => model.TicketSale.Date = control.Value.Date);

            // Both dates load as today when unset and are saved without their time part. The rule
            // compares against the ticket picker's current value: a ticket dated 10/03 with a
            // transfer on 09/03 fails, while the same day passes.
            binder.Bind(dtpOperationDate)
                .OnLoad((control, model) => control.Value = model.OperationDate ?? DateTime.Today)
                .OnSave((control, model) => model.OperationDate = control.Value.Date)
                .Validate(control => control.Value.Date >= dtpTicketDate.Value.Date,
                    "A data da transferência não pode ser anterior à data da nota fiscal.");
        }
    }
}
