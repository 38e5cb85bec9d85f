using System;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    /// <summary>
    /// The date card of an inventory; InventoryCommit writes the differences of its products as the
    /// correction (INVENTORY type 0) of that date and its operation.
    /// </summary>
    [Serializable]
    public class InventoryModel : InputModel
    {
        public InventoryModel() : this(ModelRoles.Insert)
        {
        }

        public InventoryModel(ModelRoles role) : base(role)
        {
        }

        public long? InventoryId { get; set; }
        public long? OperationId { get; set; }
        public DateTime Date { get; set; }
    }
}
