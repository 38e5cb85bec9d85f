/*
 * Holds one product line of a stock operation: product, lot, quantities, units and supplier or
 * registration data. BuildLog turns these fields, plus the operation model passed to it, into a
 * one-line Portuguese text and stores it in Log. It chooses the wording by the operation's runtime
 * type: purchase, sale, transfer, loss, adjustment or inventory. Flags on the MainConfig singleton
 * decide whether optional clauses appear. Clone copies the whole object through serialization,
 * which is why this class and its nested ChemistrySellInfo are marked serializable.
 */
using System;
using System.Text;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    /// <summary>
    /// Serialization-based Clone depends on this attribute and on the one on ChemistrySellInfo, so
    /// any new field type must also be serializable for Clone to keep working.
    /// </summary>
    [Serializable]
    public class ProductModel : InputModel, ICloneable
    {
        /// <summary>
        /// The parameterless form gives the model the Insert role.
        /// </summary>
        public ProductModel()
            : this(ModelRoles.Insert)
        {}

        public ProductModel(ModelRoles role)
            : base(role)
        {
            InitializeProperties();
        }

        /// <summary>
        /// Runs from the role constructor, and so also from the parameterless one, giving every
        /// instance a fresh ChemistrySellInfo with default units of Unit for chemistry and Boxes
        /// for medicines.
        /// </summary>
        private void InitializeProperties()
        {
            ChemistrySell = new ChemistrySellInfo();
            ChemistryMeasureUnit = ChemistryMeasureUnit.Unit;
            MedicineMeasureUnit = MedicineMeasureUnit.Boxes;
        }

        public ProductTypes Type { get; set; }
        public TherapeuticUse TherapeuticUse { get; set; }
        public long? RelManGroupId { get; set; }
        public long? ProductId { get; set; }
        public long? OldProductId { get; set; }
        public long? ManGroupId { get; set; }
        public long? OldManGroupId { get; set; }
        public string ManGroupNumber { get; set; }
        public string OldManGroupNumber { get; set; }
        public DateTime? ManGroupMaturityDate { get; set; }
        public string ProductName { get; set; }
        public decimal PrescriptionCount { get; set; }
        public decimal Count { get; set; }
        public decimal? OldCount { get; set; }
        public MedicineMeasureUnit MedicineMeasureUnit { get; set; }
        public ChemistryMeasureUnit ChemistryMeasureUnit { get; set; }
        /// <summary>
        /// The private setter means the instance created in InitializeProperties stays the only
        /// one, so callers edit its properties in place.
        /// </summary>
        public ChemistrySellInfo ChemistrySell { get; private set; }
        public long? SupplierId { get; set; }
        public string MedicineRegMs { get; set; }
        public string ManufactureName { get; set; }
        public string SupplierName { get; set; }
        public string ChemistryDcb { get; set; }
        public AnvisaBoolNull IsExtendedUse { get; set; }
        public DateTime? MovimentationDate { get; set; }
        /// <summary>
        /// Holds the text built by BuildLog; it keeps its previous value when BuildLog returns
        /// early for a non-medicine product or throws.
        /// </summary>
        public string Log { get; set; }

        /// <summary>
        /// Each branch appends a header naming the movement, then the operation's own fields, then
        /// a product fragment of type, therapeutic use, name, manufacturer, registration and lot.
        /// An inputModel of none of the checked types, including null (every is check is false for
        /// null), leaves the builder empty, so Log becomes an empty string.
        /// </summary>
        public void BuildLog(InputModel inputModel)
        {
            // Only medicines get a log; any other product type returns without touching Log.
            if (Type != ProductTypes.Medicine)
                return;

            var log = new StringBuilder();

            if (inputModel is PurchaseModel)
            {
                var model = (PurchaseModel)inputModel;

                log.Append("Movimentação de Compra: ");
                // TicketSale.Date and OperationDate must have values, since .Value on an empty
                // nullable throws InvalidOperationException. Dates print as two-digit day,
                // two-digit month and four-digit year, separated by slashes.
                log.Append(string.Format("Nº DE SÉRIE DA NOTA FISCAL {0}, Nº DA NOTA FISCAL {1}, DATA DA NOTA FISCAL {2}, DATA DO RECEBIMENTO {3} - ",
                        model.TicketSale.Serial,
                        model.TicketSale.Number,
                        model.TicketSale.Date.Value.ToString("dd/MM/yyyy"),
                        model.OperationDate.Value.ToString("dd/MM/yyyy")));
                log.Append(string.Format("FORNECEDOR {0} ({1}) - ", model.Supplier.Name,
                    model.Supplier.Cnpj));

                // MainConfig flags are read on every call, so changing them affects later logs
                // only. When RequiredManufactureGroupExpiration is on, the lot's maturity date is
                // added and ManGroupMaturityDate must have a value.
                if (SingletonPattern<MainConfig>.Instance.RequiredManufactureGroupExpiration)
                {
                    log.Append(string.Format("{0} {1}, {2} ({3})({4}) DE LOTE {5} COM VENCIMENTO EM {6}, QUANTIDADE {7} ({8});",
                    Type.GetDescription().ToUpper(), TherapeuticUse.GetDescription().ToUpper(), ProductName, ManufactureName, MedicineRegMs,
                    ManGroupNumber, ManGroupMaturityDate.Value.ToString("dd/MM/yyyy"), Count, MedicineMeasureUnit.GetDescription().ToUpper()));
                }
                else
                {
                    log.Append(string.Format("{0} {1}, {2} ({3})({4}) DE LOTE {5}, QUANTIDADE {6} ({7});",
                       Type.GetDescription().ToUpper(), TherapeuticUse.GetDescription().ToUpper(), ProductName, ManufactureName, MedicineRegMs,
                       ManGroupNumber, Count, MedicineMeasureUnit.GetDescription().ToUpper()));
                }                
            }
            else if (inputModel is SellModel)
            {
                var model = (SellModel)inputModel;

                log.Append("Movimentação de Venda: ");
                // A prescription type other than the five listed reaches the default case and
                // throws ArgumentOutOfRangeException before Log is assigned.
                switch (model.Prescription.Type)
                {
                    case RecipeType.SpecialControl:
                    case RecipeType.Special:
                    case RecipeType.A:
                    case RecipeType.B:
                        // RequiredBuyerAddress only adds the address clause. In both forms an
                        // unset document type, dispatcher or state prints as empty text.
                        if (SingletonPattern<MainConfig>.Instance.RequiredBuyerAddress)
                        {
                            log.Append(
                                string.Format(
                                    "COMPRADOR {0}, Nº DO DOCUMENTO {1}, TIPO DO DOCUMENTO {2}, ORGÃO EXPEDIDOR {3}, ESTADO EXPEDIDOR {4}, RESIDENTE NO ENDEREÇO {5} - ",
                                    model.Customer.Name,
                                    model.Customer.DocumentNumber,
                                    model.Customer.DocumentType.HasValue
                                        ? model.Customer.DocumentType.GetDescription().ToUpper()
                                        : string.Empty,
                                    model.Customer.DocumentDispatcher.HasValue
                                        ? model.Customer.DocumentDispatcher.ToString()
                                        : string.Empty,
                                    model.Customer.DocumentState.HasValue
                                        ? model.Customer.DocumentState.ToString()
                                        : string.Empty,
                                    model.Customer.Address));
                        }
                        else
                        {
                            log.Append(
                                string.Format(
                                    "COMPRADOR {0}, Nº DO DOCUMENTO {1}, TIPO DO DOCUMENTO {2}, ORGÃO EXPEDIDOR {3}, ESTADO EXPEDIDOR {4} - ",
                                    model.Customer.Name,
                                    model.Customer.DocumentNumber,
                                    model.Customer.DocumentType.HasValue
                                        ? model.Customer.DocumentType.GetDescription().ToUpper()
                                        : string.Empty,
                                    model.Customer.DocumentDispatcher.HasValue
                                        ? model.Customer.DocumentDispatcher.ToString()
                                        : string.Empty,
                                    model.Customer.DocumentState.HasValue
                                        ? model.Customer.DocumentState.ToString()
                                        : string.Empty));
                        }
                        break;
                    case RecipeType.Antibiotics:
                        // Antibiotic sales describe the patient instead of a buyer, and only for
                        // human use; other use types add no person clause at all. A missing age
                        // prints as 0, and a missing gender or age unit prints as empty text.
                        if (model.Prescription.UseType == UseType.Human)
                        {
                            if (SingletonPattern<MainConfig>.Instance.RequiredPatientAddress)
                            {
                                log.Append(string.Format("PACIENTE {0}, SEXO {1}, {2} {3}, RESIDENTE NO ENDEREÇO {4} - ",
                                    model.Patient.Name, model.Patient.Gender.HasValue ? model.Patient.Gender.GetDescription() : string.Empty,
                                    model.Patient.Age.HasValue ? model.Patient.Age.GetValueOrDefault() : 0, model.Patient.AgeUnit.HasValue
                                        ? model.Patient.AgeUnit.GetDescription().ToUpper()
                                        : string.Empty, model.Patient.Address));
                            }
                            else
                            {
                                log.Append(string.Format("PACIENTE {0}, SEXO {1}, {2} {3} - ", model.Patient.Name,
                                    model.Patient.Gender.HasValue ? model.Patient.Gender.GetDescription() : string.Empty,
                                    model.Patient.Age.HasValue ? model.Patient.Age.GetValueOrDefault() : 0, model.Patient.AgeUnit.HasValue
                                        ? model.Patient.AgeUnit.GetDescription().ToUpper()
                                        : string.Empty));
                            }
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // RequiredStateRecipe adds the prescription's state. Both forms need
                // Prescription.Date and SellDate to have values.
                if (SingletonPattern<MainConfig>.Instance.RequiredStateRecipe)
                {
                    log.Append(string.Format("{0} DE Nº {1} PARA USO {2}, ESTADO DA RECEITA {3}, DATA DA RECEITA {4}, DATA DA VENDA {5} - ",
                        model.Prescription.Type.GetDescription().ToUpper(), model.Prescription.Number, model.Prescription.UseType.GetDescription(), model.Prescription.State,
                        model.Prescription.Date.Value.ToString("dd/MM/yyyy"), model.SellDate.Value.ToString("dd/MM/yyyy")));
                }
                else
                {
                    log.Append(string.Format("{0} DE Nº {1} PARA USO {2}, DATA DA RECEITA {3}, DATA DA VENDA {4} - ",
                        model.Prescription.Type.GetDescription().ToUpper(), model.Prescription.Number, model.Prescription.UseType.GetDescription(),
                        model.Prescription.Date.Value.ToString("dd/MM/yyyy"), model.SellDate.Value.ToString("dd/MM/yyyy")));
                }

                log.Append(string.Format("PRESCRITOR {0} {1} Nº {2} - ", model.Prescription.DoctorName,
                    model.Prescription.DoctorConcil, model.Prescription.DoctorRegister));

                // Placeholder {8} is used twice so the unit follows both quantities. For example,
                // with PrescriptionCount 2, Count 1 and unit description X, this reads QTDE
                // PRESCRITA 2 X, QTDE VENDIDA 1 X.
                log.Append(string.Format("{0} {1}, {2} ({3})({4}) DE LOTE {5}, QTDE PRESCRITA {6} {8}, QTDE VENDIDA {7} {8};",
                    Type.GetDescription().ToUpper(), TherapeuticUse.GetDescription().ToUpper(), ProductName, ManufactureName,
                    MedicineRegMs, ManGroupNumber, PrescriptionCount, Count, MedicineMeasureUnit.GetDescription().ToUpper()));
            }
            else if (inputModel is TransferModel)
            {
                var model = (TransferModel)inputModel;

                log.Append("Movimentação de Transferência: ");
                log.Append(string.Format("Nº DE SÉRIE DA NOTA FISCAL {0}, Nº DA NOTA FISCAL {1}, DATA DA NOTA FISCAL {2}, DATA DA TRANSFERÊNCIA {3} - ",
                         model.TicketSale.Serial, model.TicketSale.Number, model.TicketSale.Date.Value.ToString("dd/MM/yyyy"), model.OperationDate.Value.ToString("dd/MM/yyyy")));
                log.Append(string.Format("EMPRESA DE ORIGEM {0} ({1}), EMPRESA DE DESTINO {2} ({3}) - ", model.OriginEnterprise.Name, model.OriginEnterprise.Cnpj,
                        model.DestinyEnterprise.Name, model.DestinyEnterprise.Cnpj));
                log.Append(string.Format("{0} {1}, {2} ({3})({4}) DE LOTE {5}, QUANTIDADE {6} {7};", Type.GetDescription().ToUpper(), TherapeuticUse.GetDescription().ToUpper(),
                        ProductName, ManufactureName, MedicineRegMs, ManGroupNumber, Count, MedicineMeasureUnit.GetDescription().ToUpper()));
            }
            else if (inputModel is LostModel)
            {
                var model = (LostModel)inputModel;

                log.Append("Movimentação de Perda: ");
                // Motive and LostDate must both have values.
                log.Append(string.Format("MOTIVO ({0}), DATA DA PERDA {1} - ", model.Motive.Value.GetDescription().ToUpper(), model.LostDate.Value.ToString("dd/MM/yyyy")));
                log.Append(string.Format("{0} {1}, {2} ({3})({4}) DE LOTE {5}, QUANTIDADE {6} {7};",
                    Type.GetDescription().ToUpper(), TherapeuticUse.GetDescription().ToUpper(), ProductName, ManufactureName, MedicineRegMs,
                    ManGroupNumber, Count, MedicineMeasureUnit.GetDescription().ToUpper()));
            }
            else if (inputModel is AdjustModel)
            {
                var model = (AdjustModel)inputModel;

                log.Append("Movimentação de Ajuste: ");
                // Adjustment details come from AdjustProductModel, so a plain ProductModel gets
                // only the header. Justification must be non-null because Trim is called on it. A
                // blank or whitespace-only justification prints as NÃO INFORMADA; otherwise it is
                // trimmed and uppercased.
                if (this is AdjustProductModel)
                {
                    var adjProductModel = (AdjustProductModel)this;
                    log.Append(string.Format("DO TIPO {0} DE {1} COM A SEGUINTE JUSTIFICATIVA ({2}), DATA DO AJUSTE {3} - ", adjProductModel.AdjustOperation.Value.GetDescription().ToUpper(),
                        adjProductModel.Kind.Value.GetDescription().ToUpper(),
                        string.IsNullOrEmpty(adjProductModel.Justification.Trim()) ? "NÃO INFORMADA" : adjProductModel.Justification.Trim().ToUpper(), model.AdjustDate.Value.ToString("dd/MM/yyyy")));
                    log.Append(string.Format("{0} {1}, {2} ({3})({4}) DE LOTE {5}, QUANTIDADE {6} {7};",
                    Type.GetDescription().ToUpper(), TherapeuticUse.GetDescription().ToUpper(), ProductName, ManufactureName, MedicineRegMs,
                    ManGroupNumber, Count, MedicineMeasureUnit.GetDescription().ToUpper()));
                }
            }
            else if (inputModel is InventoryModel)
            {
                var model = (InventoryModel)inputModel;

                log.Append("Movimentação de Inventário: ");
                // Date is formatted without .Value, so it is a plain DateTime here and needs no
                // null check, unlike the dates in the other branches.
                log.Append(string.Format("CORREÇÃO DE INVENTÁRIO PARA A DATA {0} - ", model.Date.ToString("dd/MM/yyyy")));
                log.Append(string.Format("{0} {1}, {2} ({3})({4}) DE LOTE {5}, QUANTIDADE {6} {7};",
                    Type.GetDescription().ToUpper(), TherapeuticUse.GetDescription().ToUpper(), ProductName, ManufactureName, MedicineRegMs,
                    ManGroupNumber, Count, MedicineMeasureUnit.GetDescription().ToUpper()));
            }

            // Replaces any earlier log, with an empty string when no branch appended anything.
            Log = log.ToString();
        }

        /// <summary>
        /// The result is typed as object, so callers cast it back.
        /// </summary>
        public object Clone()
        {
            return this.CloneBySerialization();
        }

        /// <summary>
        /// Extra quantities for chemistry sales; PharmacoMeasureUnit starts as Capsule and both
        /// decimals start at zero.
        /// </summary>
        [Serializable]
        public class ChemistrySellInfo
        {
            public ChemistrySellInfo()
            {
                PharmacoMeasureUnit = PharmacotechniqueMeasureUnit.Capsule;
            }
            public decimal CountPerPharmacoUnit { get; set; }
            public PharmacotechniqueMeasureUnit PharmacoMeasureUnit { get; set; }
            public decimal PharmacoUnitCount { get; set; }
        }
    }
}
