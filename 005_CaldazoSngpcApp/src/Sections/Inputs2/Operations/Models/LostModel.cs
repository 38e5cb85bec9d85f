/*
 * Holds the data of a loss entry. The parameterless constructor gives the Insert role, and the
 * other passes any role to InputModel. Every field is nullable and can stay unset.
 */
using System;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    [Serializable]
    public class LostModel : InputModel
    {
        public LostModel() : this(ModelRoles.Insert)
        {
        }

        public LostModel(ModelRoles role) : base(role)
        {
        }

        public long? LostId { get; set; }
        public long? OperationId { get; set; }
        public LostMotive? Motive { get; set; }
        public DateTime? LostDate { get; set; }
        public DateTime? OldLostDate { get; set; }
        public string Justification { get; set; }
    }
}
