using System;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    /// <summary>
    /// A product of an adjustment, with the adjustment's operation, kind and justification.
    /// </summary>
    [Serializable]
    public class AdjustProductModel : ProductModel
    {
        public AdjustOperations? AdjustOperation { get; set; }
        public CorrectionKinds? Kind { get; set; }
        public string Justification { get; set; }
    }
}
