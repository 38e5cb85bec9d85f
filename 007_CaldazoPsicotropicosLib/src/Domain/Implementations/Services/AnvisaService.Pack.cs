/*
 * Turns the movement views of one message period into a MovimentationPack. The header is filled
 * from the TopMessage. Each of eight views (medicine and chemistry purchases, sales, transfers and
 * losses) is then read, kept to rows with CorrectionId 0, and grouped so that each group becomes
 * one document. The first row of a group fills the document's shared fields, and every row in it
 * becomes one item. The private To* helpers trim and normalize strings and turn empty columns into
 * null groups, while MedicineUnit looks up each medicine batch's unit.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Chemistry;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Chemistry.Base;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Medicine;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Movimentations;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Movimentations.Chemistry;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Movimentations.Medicine;
    using Patient = Caldazo.Psicotropicos.Lib.Sngpc2.Common.Patient;
    using TicketSale = Caldazo.Psicotropicos.Lib.Sngpc2.Common.TicketSale;
    using XmlAdapter = Caldazo.Psicotropicos.Lib.XmlAdapters.XmlAdapter;

    /// <summary>
    /// Builds the message of a period from the movement views. Corrected movements (a correction
    /// id set) are left out; the movements are grouped as the XML adapters group them: purchases
    /// and transfers by invoice, sales by prescription and buyer, losses by day and motive.
    /// </summary>
    public partial class AnvisaService
    {
        /// <summary>
        /// The pack holds empty arrays for any view that returns no uncorrected rows, since ToArray
        /// on an empty sequence gives an empty array.
        /// </summary>
        public MovimentationPack CreateMovimentationPack(TopMessage topMessage)
        {
            if (topMessage == null)
                throw new ArgumentNullException(nameof(topMessage));

            // Cache used by therapeutic, scoped to this call: each distinct product id constructs
            // one Product. For example, ten purchase items of product 42 build it once.
            var products = new Dictionary<long, Product>();
            Func<long, TherapeuticUse> therapeutic = id =>
            {
                Product product;
                if (!products.TryGetValue(id, out product))
                    products[id] = product = new Product(id);
                // Returns the product's class cast to TherapeuticUse. Only purchase items, of
                // medicine and of chemistry, use it.
                return (TherapeuticUse)product.ProductClass;
            };

            var pack = new MovimentationPack();
            // Header dates drop the time of day, so the period is whole days from StartDate to
            // EndDate.
            pack.Header.Cnpj = topMessage.DrugstoreCNPJ.NumbersOnly();
            pack.Header.Cpf = topMessage.EmployeeCPF.NumbersOnly();
            pack.Header.StartDate = topMessage.StartDate.Date;
            pack.Header.EndDate = topMessage.EndDate.Date;

            var medicines = pack.Body.Medicines;
            // Purchases are grouped by date, invoice number and origin CNPJ. For example, three
            // rows dated the same day with invoice 123 from one supplier become one purchase with
            // three items. The invoice's type, date and destiny come from the first row of the
            // group.
            medicines.Purchases = ViewPurchaseMedicine.SelectByMessage(topMessage).Where(x => x.CorrectionId == 0)
                .GroupBy(x => new { x.PurchaseDate, x.TicketSaleNumber, x.TicketSaleOriginCNPJ })
                .Select(g => new MedicinePurchase
                {
                    TicketSale = ToTicketSale(g.First().TicketSaleNumber, g.First().TicketSaleOperationType, g.First().TicketSaleDate, g.First().TicketSaleOriginCNPJ, g.First().TicketSaleDestinyCNPJ),
                    Items = g.Select(x => new MedicinePurchaseItem
                    {
                        Therapeutic = therapeutic(x.ProductID),
                        RegMs = x.ProductMS.NumbersOnly(),
                        ManufactureGroupNumber = x.ManufactureGroupNumber.Trim(),
                        Length = (int)x.PurchaseLength,
                        MedicineMeasureUnit = MedicineUnit(x.ProductID, x.ManufactureGroupNumber)
                    }).ToArray(),
                    Date = g.Key.PurchaseDate.Date
                }).ToArray();

            // The sale key covers the prescription number and type and the buyer fields, but not
            // the prescription date, doctor, use type or patient; these are read from the group's
            // first row, so rows that differ only there share one sale.
            medicines.Sells = ViewSellMedicine.SelectByMessage(topMessage).Where(x => x.CorrectionId == 0)
                .GroupBy(x => new { x.SellDate, x.PrescriptionNumber, x.PrescriptionType, x.CustomerName, x.CustomerDocumentNumber, x.CustomerDocumentState, x.CustomerDocumentType, x.CustomerDispatcher })
                .Select(g =>
                {
                    var head = g.First();
                    return new MedicineSell
                    {
                        RecipeType = (RecipeType)head.PrescriptionType,
                        RecipeNumber = XmlAdapter.RemoveSymbols(head.PrescriptionNumber.Trim()),
                        RecipeDate = head.PrescriptionDate.Date,
                        Doctor = ToDoctor(head.DoctorName, head.DoctorProfessionalRegister, head.DoctorProfessionalConcil, head.DoctorConcilState),
                        UseType = (UseType)head.UseType,
                        Buyer = ToBuyer(head.CustomerName, head.CustomerDocumentType, head.CustomerDocumentNumber, head.CustomerDispatcher, head.CustomerDocumentState),
                        Patient = ToPatient(head.PatientId, head.PatientName, head.PatientAge, head.PatientAgeUnit, head.PatientGender, head.PatientCid),
                        Items = g.Select(x => new MedicineSellItem
                        {
                            IsExtendedUse = (AnvisaBoolNull)x.IsExtendedUse,
                            RegMs = x.ProductMs.NumbersOnly(),
                            ManufactureGroupNumber = x.ManufactureGroupNumber.Trim(),
                            Length = (int)x.SellLength,
                            MedicineMeasureUnit = MedicineUnit(x.ProductId, x.ManufactureGroupNumber)
                        }).ToArray(),
                        Date = g.Key.SellDate.Date
                    };
                }).ToArray();

            // Unlike purchases, the transfer key also includes the invoice date, so the same
            // invoice number with two dates yields two transfers.
            medicines.Transfers = ViewTransferMedicine.SelectByMessage(topMessage).Where(x => x.CorrectionId == 0)
                .GroupBy(x => new { x.TransferDate, x.TicketSaleNumber, x.TicketSaleDate, x.TicketSaleOriginCNPJ })
                .Select(g => new MedicineTransfer
                {
                    TicketSale = ToTicketSale(g.First().TicketSaleNumber, g.First().TicketSaleOperationType, g.First().TicketSaleDate, g.First().TicketSaleOriginCNPJ, g.First().TicketSaleDestinyCNPJ),
                    Items = g.Select(x => new MedicineTransferItem
                    {
                        RegMs = x.ProductMs.NumbersOnly(),
                        ManufactureGroupNumber = x.ManufactureGroupNumber.Trim(),
                        Length = (int)x.TransferLength,
                        MedicineMeasureUnit = MedicineUnit(x.ProductId, x.ManufactureGroupNumber)
                    }).ToArray(),
                    Date = g.Key.TransferDate.Date
                }).ToArray();

            // Losses have no invoice: all rows with the same date and motive form one loss.
            medicines.Losts = ViewLostMedicine.SelectByMessage(topMessage).Where(x => x.CorrectionId == 0)
                .GroupBy(x => new { x.LostDate, x.Motive })
                .Select(g => new MedicineLost
                {
                    Motive = (LostMotive)g.Key.Motive,
                    Items = g.Select(x => new MedicineLostItem
                    {
                        RegMs = x.ProductMs.NumbersOnly(),
                        ManufactureGroupNumber = x.ManufactureGroupNumber.Trim(),
                        Length = (int)x.LostLength,
                        MedicineMeasureUnit = MedicineUnit(x.ProductID, x.ManufactureGroupNumber)
                    }).ToArray(),
                    Date = g.Key.LostDate.Date
                }).ToArray();

            var chemistries = pack.Body.Chemistries;
            // Chemistry items keep their quantity as read (no int cast), and the unit comes from
            // the row's measure type rather than a batch lookup.
            chemistries.Purchases = ViewPurchaseChemistry.SelectByMessage(topMessage).Where(x => x.CorrectionId == 0)
                .GroupBy(x => new { x.PurchaseDate, x.TicketSaleNumber, x.TicketSaleOriginCNPJ })
                .Select(g => new ChemistryPurchase
                {
                    TicketSale = ToTicketSale(g.First().TicketSaleNumber, g.First().TicketSaleOperationType, g.First().TicketSaleDate, g.First().TicketSaleOriginCNPJ, g.First().TicketSaleDestinyCNPJ),
                    Items = g.Select(x => new ChemistryPurchaseItem
                    {
                        Therapeutic = therapeutic(x.ProductID),
                        Dcb = XmlAdapter.RemoveSymbols(x.CodeDCB).Trim(),
                        ManGroupNumber = x.ManufactureGroupNumber.Trim(),
                        SupplierCnpj = x.SupplierCNPJ.NumbersOnly(),
                        Count = x.PurchaseLength,
                        Type = (ChemistryMeasureUnit)x.PurchaseMeasureType
                    }).ToArray(),
                    Date = g.Key.PurchaseDate.Date
                }).ToArray();

            chemistries.Sells = ViewSellChemistry.SelectByMessage(topMessage).Where(x => x.CorrectionId == 0)
                .GroupBy(x => new { x.SellDate, x.PrescriptionNumber, x.PrescriptionType, x.CustomerName, x.CustomerDocumentNumber, x.CustomerDocumentState, x.CustomerDocumentType, x.CustomerDispatcher })
                .Select(g =>
                {
                    var head = g.First();
                    return new ChemistrySell
                    {
                        RecipeType = (RecipeType)head.PrescriptionType,
                        RecipeNumber = head.PrescriptionNumber.Trim(),
                        RecipeDate = head.PrescriptionDate.Date,
                        Doctor = ToDoctor(head.DoctorName, head.DoctorProfessionalRegister, head.DoctorProfessionalConcil, head.DoctorConcilState),
                        UseType = (UseType)head.UseType,
                        Buyer = ToBuyer(head.CustomerName, head.CustomerDocumentType, head.CustomerDocumentNumber, head.CustomerDispatcher, head.CustomerDocumentState),
                        Patient = ToPatient(head.PatientId, head.PatientName, head.PatientAge, head.PatientAgeUnit, head.PatientGender, head.PatientCid),
                        Items = g.Select(x => new ChemistrySellItem
                        {
                            IsExtendedUse = (AnvisaBoolNull)x.IsExtendedUse,
                            ChemistrySellInfo = new ChemistrySellInfo
                            {
                                Dcb = XmlAdapter.RemoveSymbols(x.CodeDcb).Trim(),
                                ManGroupNumber = x.ManufactureGroupNumber.Trim(),
                                SupplierCnpj = x.SupplierCnpj.NumbersOnly()
                            },
                            Length = x.SellLength,
                            MeasureUnit = (ChemistryMeasureUnit)x.SellMeasureType,
                            MeasureSubUnit = (PharmacotechniqueMeasureUnit)x.SellSubMeasureType,
                            SubLength = x.SellSubLength
                        }).ToArray(),
                        Date = g.Key.SellDate.Date
                    };
                }).ToArray();

            // Grouped with the same key as medicine transfers; the substance, batch and supplier
            // go through ToChemistryItem.
            chemistries.Transfers = ViewTransferChemistry.SelectByMessage(topMessage).Where(x => x.CorrectionId == 0)
                .GroupBy(x => new { x.TransferDate, x.TicketSaleNumber, x.TicketSaleDate, x.TicketSaleOriginCNPJ })
                .Select(g => new ChemistryTransfer
                {
                    TicketSale = ToTicketSale(g.First().TicketSaleNumber, g.First().TicketSaleOperationType, g.First().TicketSaleDate, g.First().TicketSaleOriginCNPJ, g.First().TicketSaleDestinyCNPJ),
                    Items = g.Select(x => new ChemistryTransferItem
                    {
                        ChemistryItem = ToChemistryItem(x.CodeDCB, x.ManufactureGroupNumber, x.SupplierCNPJ),
                        Count = x.TransferLength,
                        Type = (ChemistryMeasureUnit)x.TransferMeasureType
                    }).ToArray(),
                    Date = g.Key.TransferDate.Date
                }).ToArray();

            chemistries.Losts = ViewLostChemistry.SelectByMessage(topMessage).Where(x => x.CorrectionId == 0)
                .GroupBy(x => new { x.LostDate, x.Motive })
                .Select(g => new ChemistryLost
                {
                    Motive = (LostMotive)g.Key.Motive,
                    Items = g.Select(x => new ChemistryLostItem
                    {
                        ChemistryItem = ToChemistryItem(x.CodeDCB, x.ManufactureGroupNumber, x.SupplierCNPJ),
                        Count = x.LostLength,
                        Type = (ChemistryMeasureUnit)x.LostMeasureType
                    }).ToArray(),
                    Date = g.Key.LostDate.Date
                }).ToArray();

            return pack;
        }

        /// <summary>
        /// The unit of the batch; a batch without one counts its medicine in boxes.
        /// </summary>
        private static MedicineMeasureUnit MedicineUnit(long productId, string number)
        {
            var manufactureGroup = ManufactureGroup.SelectByNumberAndProduct(number, productId);
            // A missing batch or a measure type of 0 both fall back to Boxes; any other value is
            // cast straight to the enum.
            if (manufactureGroup == null || manufactureGroup.MedicineMeasureType == 0)
                return MedicineMeasureUnit.Boxes;

            return (MedicineMeasureUnit)manufactureGroup.MedicineMeasureType;
        }

        /// <summary>
        /// The invoice number becomes its decimal text, its date is cut to the day, and both CNPJs
        /// pass through NumbersOnly.
        /// </summary>
        private static TicketSale ToTicketSale(long number, long operationType, DateTime date, string originCnpj, string destinyCnpj)
        {
            return new TicketSale
            {
                Number = number.ToString(),
                Op = (TicketSaleOp)operationType,
                Date = date.Date,
                CnpjOrigin = originCnpj.NumbersOnly(),
                CnpjDestiny = destinyCnpj.NumbersOnly()
            };
        }

        /// <summary>
        /// A null name becomes an empty string, and a council or state that does not parse becomes
        /// null rather than failing.
        /// </summary>
        private static RecipeDoctor ToDoctor(string name, long register, string concil, string state)
        {
            return new RecipeDoctor
            {
                Name = (name ?? "").Trim(),
                RegisterNumber = register.ToString(),
                Concil = ToEnum<Concil>(concil),
                UF = ToEnum<UF>(state)
            };
        }

        /// <summary>
        /// A sale without a buyer (antibiotics) has no buyer group.
        /// </summary>
        private static Buyer ToBuyer(string name, int? documentType, string documentNumber, string dispatcher, string state)
        {
            // A blank or whitespace-only name drops the whole buyer, whatever the document fields
            // hold.
            if (string.IsNullOrWhiteSpace(name))
                return null;

            return new Buyer
            {
                Name = name.Trim(),
                DocTypes = (DocumentTypes?)documentType,
                DocNumber = (documentNumber ?? "").Trim(),
                DocDispatchers = ToEnum<DocumentDispatchers>(XmlAdapter.TrimToLetters(dispatcher ?? "")),
                DocUF = ToEnum<UF>(state)
            };
        }

        private static Patient ToPatient(long? id, string name, int? age, short? ageUnit, short? gender, string cid)
        {
            // The patient group depends only on the id; a row with a patient name but a null id
            // still yields no patient.
            if (id == null)
                return null;

            return new Patient
            {
                Name = (name ?? "").Trim(),
                Age = age,
                AgeUnit = (AgeUnit?)ageUnit,
                Gender = (Gender?)gender,
                Cid = (cid ?? "").Trim()
            };
        }

        private static ChemistryItem ToChemistryItem(string dcb, string number, string supplierCnpj)
        {
            return new ChemistryItem
            {
                Dcb = XmlAdapter.RemoveSymbols(dcb).Trim(),
                ManGroupNumber = number.Trim(),
                SupplierCnpj = supplierCnpj.NumbersOnly()
            };
        }

        /// <summary>
        /// Parses by member name, ignoring case and surrounding spaces, and returns null for a null
        /// or unparsable value. Enum.TryParse also accepts numeric text, so "7" gives value 7 even
        /// when no member has that value.
        /// </summary>
        private static TEnum? ToEnum<TEnum>(string value) where TEnum : struct
        {
            TEnum result;
            if (value != null && Enum.TryParse(value.Trim(), true, out result))
                return result;

            return null;
        }
    }
}
