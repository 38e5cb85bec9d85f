/*
 * Serializable ticket sale record built on InputModel, passing its ModelRoles value to the base
 * constructor.
 */
using System;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    [Serializable]
    public class TicketSaleModel : InputModel
    {
        /// <summary>
        /// Without an argument, the role defaults to ModelRoles.Insert.
        /// </summary>
        public TicketSaleModel() : this(ModelRoles.Insert)
        {
        }

        public TicketSaleModel(ModelRoles role) : base(role)
        {
        }

        /// <summary>
        /// Id and Date can be null, but Number defaults to zero.
        /// </summary>
        public Nullable<Int64> Id { get; set; }
        public String Serial { get; set; }
        public Int32 Number { get; set; }
        public Nullable<DateTime> Date { get; set; }
    }
}
