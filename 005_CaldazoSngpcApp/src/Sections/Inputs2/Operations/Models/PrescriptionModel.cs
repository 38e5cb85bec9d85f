/*
 * Holds a prescription's data. Its only constructor always gives the Insert role. Type, UseType
 * and DoctorRegister are not nullable, so until they are set they hold their default values, while
 * the other value fields stay null.
 */
using System;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    [Serializable]
    public class PrescriptionModel : InputModel
    {
        public PrescriptionModel() : base(ModelRoles.Insert)
        {
        }

        public long? Id { get; set; }
        public RecipeType Type { get; set; }
        public UseType UseType { get; set; }
        public string Number { get; set; }
        public string State { get; set; }
        public DateTime? Date { get; set; }
        public string DoctorName { get; set; }
        public string DoctorConcil { get; set; }
        public long DoctorRegister { get; set; }
        public string DoctorConcilState { get; set; }
        public long? DoctorId { get; set; }
        public bool HasExtendedUse { get; set; }
    }
}
