using System;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    /// <summary>
    /// An operation with an invoice: its date, the date it had when loaded, and the invoice.
    /// </summary>
    [Serializable]
    public abstract class CommonOperationModel : InputModel
    {
        protected CommonOperationModel() : this(ModelRoles.Insert)
        {
        }

        protected CommonOperationModel(ModelRoles role) : base(role)
        {
            TicketSale = new TicketSaleModel();
        }

        public TicketSaleModel TicketSale { get; private set; }
        public DateTime? OperationDate { get; set; }
        public DateTime? OldOperationDate { get; set; }
    }
}
