/*
 * Holds the data of a sale's customer as plain settable properties. Every value-type field is
 * nullable, so any of them, the Id included, can stay unset, and the class is marked serializable
 * like the other models.
 */
using System;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    /// <summary>
    /// The buyer or the patient of a sale.
    /// </summary>
    [Serializable]
    public class CustomerModel
    {
        public long? Id { get; set; }
        public string Name { get; set; }
        public string DocumentNumber { get; set; }
        public DocumentTypes? DocumentType { get; set; }
        public DocumentDispatchers? DocumentDispatcher { get; set; }
        public UF? DocumentState { get; set; }
        public string Address { get; set; }
        public Gender? Gender { get; set; }
        public int? Age { get; set; }
        public AgeUnit? AgeUnit { get; set; }
        public DateTime? Birthday { get; set; }
    }
}
