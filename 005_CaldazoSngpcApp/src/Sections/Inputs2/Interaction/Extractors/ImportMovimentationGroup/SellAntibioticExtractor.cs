/*
 * Turns one group of imported antibiotic sale lines into the models for a sale entry. The first
 * line acts as a header that supplies the sale date, the patient, the optional buyer and the
 * prescription. Every line, header included, becomes a ProductModel through LineConverterHelper.
 * The result is the SellModel followed by the products, and the prescription is flagged
 * extended-use when any product is.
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
    [DependencyForSetup(typeof(IInteractionModelExtractor<MovimentationGroup<SellAntibioticLine>>), "caldazo.sngpc.release")]
    public class SellAntibioticExtractor : IInteractionModelExtractor<MovimentationGroup<SellAntibioticLine>>
    {
        #region Public Methods

        public IEnumerable<object> Extract(MovimentationGroup<SellAntibioticLine> source)
        {
            var sellModel = new SellModel();
            // First() throws on an empty group, so source must hold at least one line. Values
            // shared by the whole sale are read from this line only.
            SellAntibioticLine header = source.ImportLines.First();

            sellModel.SellDate = header.Date;

            ExtractCustomer(header, sellModel);
            ExtractPrescription(header, sellModel);

            // Each line keeps its own product data, but all of them take the header's
            // PrescriptionCount. ProlongedDrug feeds the three-state extended-use flag; a group of
            // three lines yields three products.
            ProductModel[] products = source.ImportLines.Select(line => LineConverterHelper.ToProductModel(line,
                                                                                            TherapeuticUse.Antibiotics,
                                                                                            header.PrescriptionCount,
                                                                                            line.ProlongedDrug))
                                            .ToArray();

            // True if at least one product is Yes. Null and No do not count, so flags of No, Yes
            // and Null give true.
            sellModel.Prescription.HasExtendedUse = products.Any(model => model.IsExtendedUse == AnvisaBoolNull.Yes);

            // The SellModel comes first and the products follow in line order. TrimExcess shrinks
            // capacity to the item count, for example 1 + 3 = 4.
            var models = new List<object> {sellModel};
            models.AddRange(products);
            models.TrimExcess();

            return models;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Copies prescriber and prescription data from the header line. For antibiotics the CID
        /// code is stored here too. A prescriber not yet registered is registered.
        /// </summary>
        private void ExtractPrescription(SellAntibioticLine header, SellModel sellModel)
        {
            sellModel.Prescription.Type = header.PrescriptionType;
            sellModel.Prescription.Number = header.PrescriptionNumber;
            sellModel.Prescription.Date = header.PrescriptionDate;
            sellModel.Prescription.UseType = header.PrescriptionUseType;
            sellModel.Prescription.DoctorName = header.DoctorName;
            sellModel.Prescription.DoctorConcil = header.DoctorConcilName.ToString();
            // The council number goes through To<long>, so its text must convert to a long.
            sellModel.Prescription.DoctorRegister = header.DoctorConcilNumber.To<long>();
            sellModel.Prescription.State = header.DoctorConcilUf.GetAbbreviation();
            // The council state repeats the prescription state; both come from the abbreviation of
            // DoctorConcilUf.
            sellModel.Prescription.DoctorConcilState = sellModel.Prescription.State;
            // Called only after every prescriber field above is filled, because it receives the
            // whole prescription object.
            SellPrescriberEditor.Register(sellModel.Prescription);
            sellModel.Cid = header.PatientCid;
        }

        private void ExtractCustomer(SellAntibioticLine header, SellModel sellModel)
        {
            sellModel.Patient.Name = header.PatientName;
            sellModel.Patient.Age = header.PatientAge;
            sellModel.Patient.AgeUnit = header.PatientAgeUnit;
            sellModel.Patient.Gender = header.PatientGender;

            // Patient data is copied unconditionally for antibiotics. Buyer identity and address
            // are copied only when the MainConfig singleton has RequireCovisaImports set;
            // otherwise Customer keeps the values it had on a new SellModel.
            if (SingletonPattern<MainConfig>
                .Instance.RequireCovisaImports)
            {
                sellModel.Customer.Name = header.BuyerName;
                sellModel.Customer.DocumentType = header.BuyerDocumentTypes;
                sellModel.Customer.DocumentNumber = header.BuyerDocumentNumber;
                sellModel.Customer.DocumentDispatcher = header.BuyerDocumentDispatchers;
                sellModel.Customer.DocumentState = header.BuyerDocumentUf;
                sellModel.Customer.Address = header.DocumentAddress;
            }
        }

        #endregion
    }
}
