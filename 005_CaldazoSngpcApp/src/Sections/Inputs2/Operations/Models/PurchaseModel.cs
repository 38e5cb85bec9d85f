/*
 * Purchase operation data read by ProductModel.BuildLog, which uses its Supplier; the constructor
 * creates that supplier, and its setter is private.
 */
using System;
using Caldazo.Psicotropicos.Lib.Configurations;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    [Serializable]
    public class PurchaseModel : CommonOperationModel
    {
        public PurchaseModel()
        {
            Supplier = new SupplierModel();
        }

        public SupplierModel Supplier { get; private set; }
        public long? PurchaseId { get; set; }
        public long? OperationId { get; set; }
    }
}
