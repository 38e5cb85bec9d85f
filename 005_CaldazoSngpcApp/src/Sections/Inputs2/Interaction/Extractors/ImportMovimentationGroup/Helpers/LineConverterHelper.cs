/*
 * Maps one imported product line onto a ProductModel. Name, batch number, manufacturer, count and
 * the formatted MS registration are copied from the line, while therapeutic use, prescription
 * count and batch maturity date come from the caller. The nullable extended-use flag becomes a
 * three-state AnvisaBoolNull.
 */
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using System;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.ImportMovimentationGroup.Helpers
{
    public class LineConverterHelper
    {
        #region Public Methods

        /// <summary>
        /// Static and stateless. productLine is dereferenced directly, so it must not be null.
        /// manGroupMaturityDate stays null unless the caller supplies one.
        /// </summary>
        public static ProductModel ToProductModel(ProductLineBase productLine, TherapeuticUse therapeuticUse, decimal prescriptionCount, bool? isExtendedUse = null, DateTime? manGroupMaturityDate = null)
        {
            var model = new ProductModel
                   {
                       TherapeuticUse = therapeuticUse,
                       ProductName = productLine.ProductName,
                       ManGroupNumber = productLine.ManGroup,
                       ManufactureName = productLine.ManufacturerName,
                       MedicineRegMs = productLine.RegMs.ToRegMsFormat(),
                       Count = productLine.Count,
                       PrescriptionCount = prescriptionCount,
                       ManGroupMaturityDate = manGroupMaturityDate
                   };

            // Three-way mapping: no value gives Null, true gives Yes and false gives No. For
            // example, the antibiotic sale extractor passes line.ProlongedDrug, but the controlled
            // sale extractor passes nothing, so its products get Null.
            if (!isExtendedUse.HasValue)
                model.IsExtendedUse = AnvisaBoolNull.Null;
            else
                if (isExtendedUse == true)
                model.IsExtendedUse = AnvisaBoolNull.Yes;
            else if (isExtendedUse == false)
                model.IsExtendedUse = AnvisaBoolNull.No;

            return model;
        }

        #endregion
    }
}
