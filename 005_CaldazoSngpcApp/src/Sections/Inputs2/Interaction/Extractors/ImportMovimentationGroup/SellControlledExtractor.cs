/*
 * Turns one group of imported controlled-medicine sale lines into the models for a sale entry. The
 * first line acts as a header that supplies the sale date, the buyer, the optional patient, the
 * CID and the prescription. Every line becomes a ProductModel with psychotropic use. Unlike the
 * antibiotic variant, buyer data is mandatory and patient data depends on configuration. The
 * result is the SellModel followed by the products.
 */
#region Usings

using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine;
using Caldazo.Psicotropicos.Lib.Movimentations;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell.Editor;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.ImportMovimentationGroup.Helpers;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using IoC.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.ImportMovimentationGroup
{
    [DependencyForSetup(typeof(IInteractionModelExtractor<MovimentationGroup<SellControlledLine>>), "caldazo.sngpc.release")]
    public class SellControlledExtractor : IInteractionModelExtractor<MovimentationGroup<SellControlledLine>>
    {
        #region Public Methods

        public IEnumerable<object> Extract(MovimentationGroup<SellControlledLine> source)
        {
            var sellModel = new SellModel();
            // First() throws on an empty group, so source needs at least one line. Sale-wide
            // fields come only from this header line.
            SellControlledLine header = source.ImportLines.First();

            sellModel.SellDate = header.Date;

            ExtractCustomer(header, sellModel);
            ExtractPrescription(header, sellModel);

            // No extended-use argument is passed, so the helper sets every product's flag to Null.
            // All products share header.PrescriptionCount.
            ProductModel[] products = source.ImportLines.Select(line => LineConverterHelper.ToProductModel(line,
                                                                                            TherapeuticUse.Psychotropics,
                                                                                            header.PrescriptionCount)).ToArray();

            // Because every flag above is Null, this Any evaluates to false for controlled sales,
            // and HasExtendedUse is always false here.
            sellModel.Prescription.HasExtendedUse = products.Any(model => model.IsExtendedUse == AnvisaBoolNull.Yes);

            // The SellModel leads and the products follow in line order. Capacity is trimmed to
            // the final count.
            var models = new List<object> {sellModel};
            models.AddRange(products);
            models.TrimExcess();

            return models;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Copies prescriber and prescription data from the header line. The council number must be
        /// numeric for the long conversion. A prescriber not yet registered is registered.
        /// </summary>
        private void ExtractPrescription(SellControlledLine header, SellModel sellModel)
        {
            sellModel.Prescription.Type = header.PrescriptionType;
            sellModel.Prescription.Number = header.PrescriptionNumber;
            sellModel.Prescription.Date = header.PrescriptionDate;
            sellModel.Prescription.UseType = header.PrescriptionUseType;
            sellModel.Prescription.DoctorName = header.DoctorName;
            sellModel.Prescription.DoctorConcil = header.DoctorConcilName.ToString();
            sellModel.Prescription.DoctorRegister = header.DoctorConcilNumber.To<long>();
            sellModel.Prescription.State = header.DoctorConcilUf.GetAbbreviation();
            // The council state duplicates the prescription state derived from DoctorConcilUf.
            sellModel.Prescription.DoctorConcilState = sellModel.Prescription.State;
            // Runs last so the registration sees the fully populated prescription.
            SellPrescriberEditor.Register(sellModel.Prescription);
        }

        /// <summary>
        /// Buyer fields are copied unconditionally. Patient fields are copied only when
        /// MainConfig.RequireCovisaImports is set. The CID is assigned in either case.
        /// </summary>
        private void ExtractCustomer(SellControlledLine header, SellModel sellModel)
        {
            sellModel.Customer.Name = header.BuyerName;
            sellModel.Customer.DocumentType = header.BuyerDocumentTypes;
            sellModel.Customer.DocumentNumber = header.BuyerDocumentNumber;
            sellModel.Customer.DocumentDispatcher = header.BuyerDocumentDispatchers;
            sellModel.Customer.DocumentState = header.BuyerDocumentUf;
            sellModel.Customer.Address = header.DocumentAddress;

            if (SingletonPattern<MainConfig>
                .Instance.RequireCovisaImports)
            {
                sellModel.Patient.Name = header.PatientName;
                sellModel.Patient.Age = header.PatientAge;
                sellModel.Patient.AgeUnit = header.PatientAgeUnit;
                sellModel.Patient.Gender = header.PatientGender;
                // The patient address reuses the same DocumentAddress already given to the
                // customer.
                sellModel.Patient.Address = header.DocumentAddress;
            }

            // Placed outside the configuration check, so the CID is filled even when patient data
            // is skipped.
            sellModel.Cid = header.PatientCid;
        }

        #endregion
    }
}
