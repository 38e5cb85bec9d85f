/*
 * Prescription-linked patient data: nullable id, age with its unit, and Cid. The parameterless
 * constructor picks the Insert role, and the role constructor adds no setup of its own.
 */
using System;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    [Serializable]
    public class RelPatientPrescriptionModel : InputModel
    {
        public RelPatientPrescriptionModel()
            : this(ModelRoles.Insert)
        {}

        public RelPatientPrescriptionModel(ModelRoles role)
            : base(role)
        {
            
        }

        public long? Id { get; set; }
        public int? Age { get; set; }
        public AgeUnit? AgeUnit { get; set; }
        public string Cid { get; set; }
    }
}
