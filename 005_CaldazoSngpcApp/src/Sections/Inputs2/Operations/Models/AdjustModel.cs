using System;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    /// <summary>
    /// The date card of an adjustment: an inventory (the correction of its date) whose products are
    /// AdjustProductModel; AdjustDate is the inventory's Date.
    /// </summary>
    [Serializable]
    public class AdjustModel : InventoryModel
    {
        public AdjustModel() : this(ModelRoles.Insert)
        {
        }

        public AdjustModel(ModelRoles role) : base(role)
        {
        }

        public DateTime? AdjustDate
        {
            get { return Date == default(DateTime) ? (DateTime?)null : Date; }
            set { Date = value ?? default(DateTime); }
        }

        public DateTime? OldAdjustDate { get; set; }
    }
}
