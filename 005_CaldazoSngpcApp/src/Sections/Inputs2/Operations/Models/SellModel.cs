/*
 * Sale operation data read by ProductModel.BuildLog: buyer, patient and prescription details plus
 * sale dates. Both constructors call InitializeProperties, so Customer, Patient and Prescription
 * always exist after construction.
 */
using System;
using Caldazo.Psicotropicos.Lib.Configurations;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    [Serializable]
    public class SellModel : InputModel
    {
        public SellModel(ModelRoles role)
            : base(role)
        {
            InitializeProperties();
        }

        public SellModel()
            : base(ModelRoles.Insert)
        {
            InitializeProperties();
        }

        public long? SellId { get; set; }
        public long? OperationId { get; set; }
        public CustomerModel Customer { get; private set; }
        public CustomerModel Patient { get; private set; }
        public PrescriptionModel Prescription { get; private set; }
        public DateTime? SellDate { get; set; }

        public DateTime? OldSellDate { get; set; }
        public string Cid { get; set; }

        /// <summary>
        /// The setters are private, so these three objects are filled in place, never replaced;
        /// Patient reuses the CustomerModel type.
        /// </summary>
        private void InitializeProperties()
        {
            Prescription = new PrescriptionModel();
            Customer = new CustomerModel();
            Patient = new CustomerModel();
        }
    }
}
