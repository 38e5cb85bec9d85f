using System;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    [Serializable]
    public class LostModel : InputModel
    {
        public LostModel() : base(ModelRoles.Insert)
        {
        }

        public long? LostId { get; set; }
        public long? OperationId { get; set; }
        public LostMotive? Motive { get; set; }
        public DateTime? LostDate { get; set; }
        public DateTime? OldLostDate { get; set; }
    }
}
