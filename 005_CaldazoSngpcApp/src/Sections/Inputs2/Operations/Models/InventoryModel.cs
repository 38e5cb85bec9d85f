using System;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    [Serializable]
    public class InventoryModel : InputModel
    {
        public InventoryModel() : base(ModelRoles.Insert)
        {
        }

        public DateTime Date { get; set; }
    }
}
