/*
 * Rebuilds the editable models of a stored sale from its relation rows under one operation id.
 * Extract reads those rows, builds the sale model in update role from the first row, and fills its
 * prescription, prescriber, buyer and patient through ExtractPrescription and ExtractCustomer.
 * ExtractProducts then turns each row into a product model in row order. The models keep Old*
 * copies of their loaded ids, batch numbers, counts and sale date, so a later commit can tell what
 * the user changed.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Operation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
    using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

    /// <summary>
    /// Builds an editable sale, its prescription, prescriber, buyer and patient, and its product
    /// lines from the relation rows stored under one operation id.
    /// </summary>
    public class SellLoaderFromOperationId : IInteractionModelExtractor<long>
    {
        #region Implementation of IInteractionModelExtractor

        public IEnumerable<object> Extract(long operationId)
        {
            var relSells = RelSellManufactureGroup.SelectAllByOperationId(operationId);

            // An operation with no sale rows yields an empty sequence, as the purchase loader does.
            if (!relSells.Any())
                return new object[] { };

            // Sale, date and prescription come from the first row; the rows of one operation share
            // them.
            var firstRelSell = relSells.First();
            var sellModel = new SellModel(ModelRoles.Update)
            {
                SellId = firstRelSell.SellId,
                OperationId = firstRelSell.OperationId
            };
            // OldSellDate keeps the loaded date apart from SellDate, which the user may edit, so
            // the date the stock was first moved on is still known at commit time.
            sellModel.OldSellDate = sellModel.SellDate = firstRelSell.GetSell().SellDate;

            ExtractPrescription(firstRelSell.PrescriptionId, sellModel);

            var productsModel = new List<ProductModel>();

            // The sale model is passed along because each product line builds its log against it.
            ExtractProducts(relSells, productsModel, sellModel);

            // The sale model is always the first element, followed by the product models.
            return new object[] { sellModel }.Union(productsModel);
        }

        #endregion

        #region Private Methods

        private static void ExtractPrescription(long prescriptionId, SellModel sellModel)
        {
            var prescription = new Prescription(prescriptionId);

            sellModel.Cid = prescription.Cid;
            // The prescription already exists, so it is marked Update rather than inserted again.
            sellModel.Prescription.Role = ModelRoles.Update;
            sellModel.Prescription.Id = prescription.Id;
            // Stored integers are cast straight to the enums; a stored value with no matching
            // member is kept as an unnamed enum value, not rejected.
            sellModel.Prescription.Type = (RecipeType)prescription.PrescriptionType;
            sellModel.Prescription.UseType = (UseType)prescription.UseType;
            sellModel.Prescription.Number = prescription.Number;
            sellModel.Prescription.State = prescription.State;
            sellModel.Prescription.Date = prescription.PrescriptionDate;

            // The prescriber is read through the prescription's DoctorId; unlike the buyer and
            // patient, it is not optional here.
            var doctor = new Doctor(prescription.DoctorId);
            sellModel.Prescription.DoctorId = doctor.Id;
            sellModel.Prescription.DoctorName = doctor.Name;
            sellModel.Prescription.DoctorConcil = doctor.ProfessionalConcil;
            sellModel.Prescription.DoctorRegister = doctor.ProfessionalRegister;
            sellModel.Prescription.DoctorConcilState = doctor.ConcilState;

            // The buyer and the patient are CUSTOMER rows; their ages are kept on the prescription.
            if (prescription.CustomerId.HasValue)
            {
                ExtractCustomer(prescription.CustomerId.Value, sellModel.Customer);
                sellModel.Customer.Age = prescription.CustomerAge;
                sellModel.Customer.AgeUnit = prescription.CustomerAgeUnit;
            }

            if (prescription.PatientId.HasValue)
            {
                ExtractCustomer(prescription.PatientId.Value, sellModel.Patient);
                sellModel.Patient.Age = prescription.PatientAge;
                sellModel.Patient.AgeUnit = prescription.PatientAgeUnit;
            }
        }

        /// <summary>
        /// The document's dispatcher and state are stored as text (the name or the number of the
        /// value); a text that names no value leaves the field empty.
        /// </summary>
        private static void ExtractCustomer(long customerId, CustomerModel customerModel)
        {
            var customer = new Customer(customerId);
            DocumentDispatchers dispatcher;
            UF state;

            customerModel.Id = customer.Id;
            customerModel.Name = customer.Name;
            // A stored type of 0 means no document and becomes null; for example, 2 becomes
            // (DocumentTypes)2.
            customerModel.DocumentType = customer.DocumentType == 0 ? (DocumentTypes?)null : (DocumentTypes)customer.DocumentType;
            customerModel.DocumentNumber = customer.DocumentNumber;
            // A null or empty stored text makes Enum.TryParse fail, so the field becomes null
            // rather than a default member.
            customerModel.DocumentDispatcher = Enum.TryParse(customer.Dispatcher, out dispatcher) ? dispatcher : (DocumentDispatchers?)null;
            customerModel.DocumentState = Enum.TryParse(customer.DocumentState, out state) ? state : (UF?)null;
            customerModel.Address = customer.Address;
            customerModel.Birthday = customer.Birthday;
            customerModel.Gender = customer.Gender;
        }

        /// <summary>
        /// Appends to the caller's list in the order of relSells, one model per relation row.
        /// </summary>
        private static void ExtractProducts(IEnumerable<RelSellManufactureGroup> relSells, List<ProductModel> products,
            SellModel sellModel)
        {
            foreach (var relSell in relSells)
            {
                var manGroup = new ManufactureGroup(relSell.ManufactureGroupId);
                var product = new Product(manGroup.ProductId);

                var productModel = new ProductModel
                {
                    Role = ModelRoles.Update
                };
                // Each Old* value mirrors the loaded one; CommitStockChanges compares them with
                // the current values and gives the old count back to the old batch only when the
                // product, batch or date moved.
                productModel.OldProductId = productModel.ProductId = product.Id;
                productModel.ProductName = product.Name;
                productModel.OldManGroupId = productModel.ManGroupId = manGroup.Id;
                productModel.OldManGroupNumber = productModel.ManGroupNumber = manGroup.Number;
                productModel.ManGroupMaturityDate = manGroup.MaturityDate;
                // Setting RelManGroupId makes the later OperationHelper calls with Auto update
                // this row instead of inserting a new line.
                productModel.RelManGroupId = relSell.Id;
                productModel.ManufactureName = product.GetManufacture().Name;
                productModel.TherapeuticUse = (TherapeuticUse)product.ProductClass;
                // For chemistry lines this count is replaced below by the per-unit amount times
                // the unit count.
                productModel.OldCount = productModel.Count = relSell.ProductLength;
                productModel.PrescriptionCount = relSell.ProductPrescriptionLength;
                productModel.IsExtendedUse = (AnvisaBoolNull)relSell.IsExtendedUse;
                productModel.Type = (ProductTypes)(int)product.ProductType;

                // Types other than Medicine and Chemistry get neither the medicine nor the
                // chemistry fields.
                switch (productModel.Type)
                {
                    case ProductTypes.Medicine:
                        productModel.MedicineRegMs = product.RegisterMS;
                        productModel.MedicineMeasureUnit =
                            (MedicineMeasureUnit)manGroup.MedicineMeasureType;
                        break;
                    case ProductTypes.Chemistry:
                        // The line holds the amount per pharmaceutical unit and the number of
                        // units; the stock moved is their product.
                        var manGroupChemistry = new ManufactureGroupChemistry(manGroup.Id);
                        // The chemistry batch row carries the supplier, which Unify and
                        // FixManGroup use together with the batch number to tell batches apart.
                        productModel.SupplierId = manGroupChemistry.SupplierID;
                        productModel.SupplierName = manGroupChemistry.GetSupplier().Name;
                        productModel.ChemistryDcb = product.CodeDCB;
                        productModel.ChemistryMeasureUnit =
                            (ChemistryMeasureUnit)manGroupChemistry.MeasureType;
                        productModel.ChemistrySell.CountPerPharmacoUnit = relSell.ProductLength;
                        productModel.ChemistrySell.PharmacoUnitCount = relSell.ProductSubLength;
                        productModel.ChemistrySell.PharmacoMeasureUnit = (PharmacotechniqueMeasureUnit)relSell.SubMeasureType;
                        // For example, 2.5 per pharmaceutical unit with 4 units gives a Count and
                        // OldCount of 10, while the two parts stay in ChemistrySell.
                        productModel.OldCount = productModel.Count = relSell.ProductLength * relSell.ProductSubLength;
                        break;
                }

                // Builds the line's log as it was loaded; CreateProductLog later reads this as the
                // existing log before rebuilding it from the edited values.
                productModel.BuildLog(sellModel);

                products.Add(productModel);
            }
        }

        #endregion
    }
}
