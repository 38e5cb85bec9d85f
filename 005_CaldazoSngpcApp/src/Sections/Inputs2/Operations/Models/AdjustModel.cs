using System;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    [Serializable]
    public class AdjustModel : InputModel
    {
        public AdjustModel() : base(ModelRoles.Insert)
        {
        }

        public DateTime? AdjustDate { get; set; }
    }
}
