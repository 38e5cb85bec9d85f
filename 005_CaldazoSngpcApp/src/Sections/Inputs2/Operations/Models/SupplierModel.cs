/*
 * Serializable supplier record with an optional Id, a Name and a Cnpj string.
 */
using System;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    [Serializable]
    public class SupplierModel
    {
        public Nullable<Int64> Id { get; set; }
        public String Name { get; set; }
        public String Cnpj { get; set; }
    }
}
