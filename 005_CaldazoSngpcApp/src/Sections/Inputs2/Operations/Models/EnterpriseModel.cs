/*
 * Holds an enterprise's id, name and CNPJ; all three may stay null.
 */
using System;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    [Serializable]
    public class EnterpriseModel
    {
        public long? Id { get; set; }
        public string Name { get; set; }
        public string Cnpj { get; set; }
    }
}
