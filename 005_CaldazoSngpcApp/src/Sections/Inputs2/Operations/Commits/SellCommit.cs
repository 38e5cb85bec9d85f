/*
 * Validates a sale of controlled medicines and saves it inside one queued Firebird transaction. It
 * writes the patient and buyer, the prescription, the sale, the operation and one sale row per
 * product batch. Execute pulls the SellModel and product models out of the interaction items and
 * runs two checks before queueing. The queued callback then validates, adjusts stock through the
 * count engine and calls the Commit methods in an order where later statements read ids set by
 * earlier ones (Patient.Id, Customer.Id, Prescription.Id, SellId, OperationId). A second callback,
 * queued to run after it, writes product logs when logging is enabled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FirebirdSql.Data.FirebirdClient;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Sngpc.App.Sections.Inputs2.Extensions;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits.Base;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits.Utils;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Exceptions;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
using IoC.Attributes;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits
{
    /// <summary>
    /// Sale commit built on OperationCommitBase, which supplies Queue, CountEngine and the stock
    /// helpers that Execute calls. Each Commit method registers both an INSERT and an UPDATE
    /// statement on an OperationHelper and then calls Execute with a role or with Auto.
    /// </summary>
    public class SellCommit : OperationCommitBase
    {
        /// <summary>
        /// Largest number of days allowed between the prescription date and the sale date, checked
        /// in ValidatePrescriptionInfo. Antibiotics get 20 days, or 90 when any product on the sale
        /// is marked for extended use.
        /// </summary>
        private const int PRESCRIPTION_PSYCHOTROPICS_MAX_DAYS = 30;
        private const int PRESCRIPTION_ANTIBIOTICS_MAX_DAYS = 20;
        private const int PRESCRIPTION_ANTIBIOTICS_EXTEDED_USE_MAX_DAYS = 90;

        /// <summary>
        /// The [Inject] fields are filled by IoC.I.Solve in the constructor, so they can be used
        /// only after construction has finished.
        /// </summary>
        [Inject]
        private IAssociationsService _associationsService;

        [Inject]
        private ILogService _logService;

        [Inject]
        private IProductHandlingFeature _productHandlingFeature;

        /// <summary>
        /// The queue and count engine go to the base class; the same queue receives both callbacks
        /// registered by Execute.
        /// </summary>
        public SellCommit(TransactionQueue queue, StockCountEngine countEngine)
            : base(queue, countEngine)
        {
            IoC.I.Solve(this);
        }

        /// <summary>
        /// Inserts or updates the patient as a row of the CUSTOMER table, the same table that holds
        /// buyers. Execute calls it only when NeedsSavePatient is true, and after CalcBirthdays has
        /// set Birthday.
        /// </summary>
        private void CommitPatient(FbTransaction trans, SellModel model)
        {
            // The selector x => x.Id tells the helper which key identifies the patient;
            // CommitPrescription later reads Patient.Id to fill PATIENT_ID.
            var helper = new OperationHelper<CustomerModel, long>(model.Patient, x => x.Id, trans);

            string insertSql;
            string updateSql;

            // The ADDRESS column is included only when the configuration requires a patient
            // address, so the placeholder count is 8 in one branch and 7 in the other.
            if (SingletonPattern<MainConfig>.Instance.RequiredPatientAddress)
            {
                insertSql =
                "INSERT INTO CUSTOMER (\"NAME\", DOCUMENT_TYPE, DOCUMENT_NUMBER, DISPATCHER, DOCUMENT_STATE, ADDRESS, BIRTHDAY, GENDER) "
                + "VALUES (?, ?, ?, ?, ?, ?, ?, ?) RETURNING ID";

                updateSql =
                    "UPDATE CUSTOMER SET DOCUMENT_TYPE = ?, DOCUMENT_NUMBER = ?, DISPATCHER = ?, DOCUMENT_STATE = ?, ADDRESS = ?, BIRTHDAY = ?, GENDER = ? " +
                    "WHERE ID = ?";

                // Parameters are positional and must follow the column order of insertSql exactly.
                // The name is stored in upper case.
                helper.SetInsertSql(insertSql,
                    model.Patient.Name.ToUpper(),
                    model.Patient.DocumentType,
                    model.Patient.DocumentNumber,
                    model.Patient.DocumentDispatcher,
                    model.Patient.DocumentState,
                    model.Patient.Address,
                    model.Patient.Birthday,
                    model.Patient.Gender);

                // The update leaves NAME unchanged, so a saved patient keeps the stored name. Id
                // is bound last to fill WHERE ID = ?.
                helper.SetUpdateSql(updateSql,
                    model.Patient.DocumentType,
                    model.Patient.DocumentNumber,
                    model.Patient.DocumentDispatcher,
                    model.Patient.DocumentState,
                    model.Patient.Address,
                    model.Patient.Birthday,
                    model.Patient.Gender,
                    model.Patient.Id);
            }
            else
            {
                insertSql =
                "INSERT INTO CUSTOMER (\"NAME\", DOCUMENT_TYPE, DOCUMENT_NUMBER, DISPATCHER, DOCUMENT_STATE, BIRTHDAY, GENDER) "
                + "VALUES (?, ?, ?, ?, ?, ?, ?) RETURNING ID";

                updateSql =
                    "UPDATE CUSTOMER SET DOCUMENT_TYPE = ?, DOCUMENT_NUMBER = ?, DISPATCHER = ?, DOCUMENT_STATE = ?, BIRTHDAY = ?, GENDER = ? " +
                    "WHERE ID = ?";

                helper.SetInsertSql(insertSql,
                    model.Patient.Name.ToUpper(),
                    model.Patient.DocumentType,
                    model.Patient.DocumentNumber,
                    model.Patient.DocumentDispatcher,
                    model.Patient.DocumentState,
                    model.Patient.Birthday,
                    model.Patient.Gender);

                helper.SetUpdateSql(updateSql,
                    model.Patient.DocumentType,
                    model.Patient.DocumentNumber,
                    model.Patient.DocumentDispatcher,
                    model.Patient.DocumentState,
                    model.Patient.Birthday,
                    model.Patient.Gender,
                    model.Patient.Id);
            }

            // Runs in Auto mode instead of with a model role, unlike the prescription, sale and
            // operation commits.
            helper.Execute(HelperExecuteTypes.Auto);
        }

        /// <summary>
        /// Same as CommitPatient, but for the buyer, and it switches on RequiredBuyerAddress
        /// instead of the patient setting. Execute calls it only when NeedsSaveCustomer is true.
        /// </summary>
        private void CommitCustomer(FbTransaction trans, SellModel model)
        {
            var helper = new OperationHelper<CustomerModel, long>(model.Customer, x => x.Id, trans);

            string insertSql;
            string updateSql;

            // With the buyer address required, ADDRESS is written on both insert and update;
            // otherwise that column is left as it is in the database.
            if (SingletonPattern<MainConfig>.Instance.RequiredBuyerAddress)
            {
                insertSql =
               "INSERT INTO CUSTOMER (\"NAME\", DOCUMENT_TYPE, DOCUMENT_NUMBER, DISPATCHER, DOCUMENT_STATE, ADDRESS, BIRTHDAY, GENDER) "
               + "VALUES (?, ?, ?, ?, ?, ?, ?, ?) RETURNING ID";

                updateSql =
                    "UPDATE CUSTOMER SET DOCUMENT_TYPE = ?, DOCUMENT_NUMBER = ?, DISPATCHER = ?, DOCUMENT_STATE = ?, ADDRESS = ?, BIRTHDAY = ?, GENDER = ? " +
                    "WHERE ID = ?";

                // Binding order matches the column list: name in upper case, document fields,
                // optional address, birthday, gender.
                helper.SetInsertSql(insertSql,
                         model.Customer.Name.ToUpper(),
                         model.Customer.DocumentType,
                         model.Customer.DocumentNumber,
                         model.Customer.DocumentDispatcher,
                         model.Customer.DocumentState,
                         model.Customer.Address,
                         model.Customer.Birthday,
                         model.Customer.Gender);

                helper.SetUpdateSql(updateSql,
                    model.Customer.DocumentType,
                    model.Customer.DocumentNumber,
                    model.Customer.DocumentDispatcher,
                    model.Customer.DocumentState,
                    model.Customer.Address,
                    model.Customer.Birthday,
                    model.Customer.Gender,
                    model.Customer.Id);
            }
            else
            {
                insertSql =
               "INSERT INTO CUSTOMER (\"NAME\", DOCUMENT_TYPE, DOCUMENT_NUMBER, DISPATCHER, DOCUMENT_STATE, BIRTHDAY, GENDER) "
               + "VALUES (?, ?, ?, ?, ?, ?, ?) RETURNING ID";

                updateSql =
                    "UPDATE CUSTOMER SET DOCUMENT_TYPE = ?, DOCUMENT_NUMBER = ?, DISPATCHER = ?, DOCUMENT_STATE = ?, BIRTHDAY = ?, GENDER = ? " +
                    "WHERE ID = ?";

                helper.SetInsertSql(insertSql,
                        model.Customer.Name.ToUpper(),
                        model.Customer.DocumentType,
                        model.Customer.DocumentNumber,
                        model.Customer.DocumentDispatcher,
                        model.Customer.DocumentState,
                        model.Customer.Birthday,
                        model.Customer.Gender);

                helper.SetUpdateSql(updateSql,
                    model.Customer.DocumentType,
                    model.Customer.DocumentNumber,
                    model.Customer.DocumentDispatcher,
                    model.Customer.DocumentState,
                    model.Customer.Birthday,
                    model.Customer.Gender,
                    model.Customer.Id);
            }

            helper.Execute(HelperExecuteTypes.Auto);
        }

        /// <summary>
        /// Saves the prescription and links it to the saved patient and buyer. The linking rules
        /// are recomputed with the same predicates Execute used, so a person that was not saved
        /// gets null in its id and age columns.
        /// </summary>
        private void CommitPrescription(FbTransaction trans, SellModel model)
        {
            const string insertSql =
                "INSERT INTO PRESCRIPTION (" +
                "DOCTOR_ID, PRESCRIPTION_TYPE, PRESCRIPTION_DATE, NUMBER, USE_TYPE, PATIENT_ID, " +
                "CUSTOMER_ID, STATE, CID, CUSTOMER_AGE, CUSTOMER_AGE_UNIT, PATIENT_AGE, PATIENT_AGE_UNIT) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?) RETURNING ID";

            var helper = new OperationHelper<PrescriptionModel, long>(model.Prescription, x => x.Id, trans);

            // Example: a veterinary antibiotic sale with no buyer address required gives false for
            // both flags. PATIENT_ID, CUSTOMER_ID and all four age columns are then written as
            // null.
            bool patientRequired = NeedsSavePatient(model);
            bool customerRequired = NeedsSaveCustomer(model);

            // The State enum is stored as its string form, or null when it is unset. Age units go
            // in as integers, and only when a value is present.
            helper.SetInsertSql(insertSql,
                model.Prescription.DoctorId,
                model.Prescription.Type,
                model.Prescription.Date,
                model.Prescription.Number,
                model.Prescription.UseType,
                patientRequired ? model.Patient.Id : null,
                customerRequired ? model.Customer.Id : null,
                model.Prescription.State.IfNotNull(x => x.ToString()),
                model.Cid,
                customerRequired ? model.Customer.Age : null,
                customerRequired && model.Customer.AgeUnit.HasValue ? ((AgeUnit?) model.Customer.AgeUnit).To<int?>() : null,
                patientRequired ? model.Patient.Age : null,
                patientRequired && model.Patient.AgeUnit.HasValue ? ((AgeUnit?) model.Patient.AgeUnit).To<int?>() : null);

            // Same thirteen columns as the insert, followed by the prescription Id for the WHERE
            // clause.
            const string updateSql =
                "UPDATE PRESCRIPTION SET DOCTOR_ID = ?, PRESCRIPTION_TYPE = ?, PRESCRIPTION_DATE = ?, NUMBER= ?, USE_TYPE = ?, PATIENT_ID = ?, " +
                "CUSTOMER_ID = ?, STATE = ?, CID = ?, CUSTOMER_AGE = ?, CUSTOMER_AGE_UNIT = ?, PATIENT_AGE = ?, PATIENT_AGE_UNIT = ? WHERE ID = ?";

            helper.SetUpdateSql(updateSql,
                model.Prescription.DoctorId,
                model.Prescription.Type,
                model.Prescription.Date,
                model.Prescription.Number,
                model.Prescription.UseType,
                patientRequired ? model.Patient.Id : null,
                customerRequired ? model.Customer.Id : null,
                model.Prescription.State.IfNotNull(x => x.ToString()),
                model.Cid,
                customerRequired ? model.Customer.Age : null,
                customerRequired && model.Customer.AgeUnit.HasValue ? ((AgeUnit?) model.Customer.AgeUnit).To<int?>() : null,
                patientRequired ? model.Patient.Age : null,
                patientRequired && model.Patient.AgeUnit.HasValue ? ((AgeUnit?) model.Patient.AgeUnit).To<int?>() : null,
                model.Prescription.Id);

            // Runs with the prescription's own role, which can differ from the sale's role.
            helper.Execute(model.Prescription.Role);
        }

        /// <summary>
        /// Writes the SELL header with the sale date. The update changes only SELL_DATE.
        /// </summary>
        private void CommitSell(FbTransaction trans, SellModel model)
        {
            string insertSql;
            string updateSql;

            // SellId is the key for this helper; CommitRelSellManGroup reads it for SELL_ID, so
            // this call must come first.
            var helper = new OperationHelper<SellModel, long>(model, x => x.SellId, trans);

            if (model.Prescription.Type == RecipeType.Antibiotics)
            {
                insertSql = "INSERT INTO SELL (TOP_MESSAGE_ID, SELL_DATE) VALUES (?, ?) RETURNING ID";
                // A new sale row starts with TOP_MESSAGE_ID set to 0.
                helper.SetInsertSql(insertSql, 0, model.SellDate);

                updateSql = "UPDATE SELL SET SELL_DATE = ? WHERE ID = ?";
                helper.SetUpdateSql(updateSql, model.SellDate, model.SellId);
            }
            else
            {
                insertSql = "INSERT INTO SELL (TOP_MESSAGE_ID, SELL_DATE) VALUES (?, ?) RETURNING ID";
                helper.SetInsertSql(insertSql, 0, model.SellDate);

                updateSql = "UPDATE SELL SET SELL_DATE = ? WHERE ID = ?";
                helper.SetUpdateSql(updateSql, model.SellDate, model.SellId);
            }

            helper.Execute(model.Role);
        }

        /// <summary>
        /// Links the sale to its prescription through an OPERATION row. It reads
        /// model.Prescription.Id, so it must run after CommitPrescription, and it sets OperationId,
        /// which the per-product rows use.
        /// </summary>
        private void CommitOperation(FbTransaction trans, SellModel model)
        {
            var helper = new OperationHelper<SellModel, long>(model, x => x.OperationId, trans);

            // The operation is always recorded as an Output (OP 1, a sale). The update keeps the type as it was.
            helper.SetInsertSql("INSERT INTO OPERATION (OP, PRESCRIPTION_ID, OPERATION_DATE) VALUES (?, ?, ?) RETURNING ID",
                1, model.Prescription.Id, model.SellDate);

            // PRESCRIPTION_ID and OPERATION_DATE are refreshed on edit, so a changed sale date
            // carries over to the operation.
            helper.SetUpdateSql("UPDATE OPERATION SET PRESCRIPTION_ID = ?, OPERATION_DATE = ? WHERE ID = ?",
                model.Prescription.Id, model.SellDate, model.OperationId);

            helper.Execute(model.Role);
        }

        /// <summary>
        /// Writes one REL_SELL_MANUFACTURE_GROUP row per product batch, tying the batch to the
        /// sale, the prescription and the operation. Quantities and measure types come from
        /// RetrieveCounts, and stockCount is whatever the caller passes (Execute passes 0).
        /// </summary>
        private void CommitRelSellManGroup(FbTransaction trans, SellModel model, ProductModel productModel, decimal stockCount)
        {
            var helper = new OperationHelper<ProductModel, long>(productModel, x => x.RelManGroupId, trans);

            decimal count;
            decimal subCount;
            int measureType;
            int subMeasureType;

            // For medicines the count is the plain quantity with subCount 1. For chemistry
            // products it is the amount per pharmaceutical unit plus the unit count.
            RetrieveCounts(productModel, out count, out subCount, out measureType, out subMeasureType);

            // PREVIOUS and CORRECTION_ID start at 0. IS_EXTENDED_USE stores the integer value of
            // the AnvisaBoolNull enum.
            helper.SetInsertSql(
                "INSERT INTO REL_SELL_MANUFACTURE_GROUP (MANUFACTURE_GROUP_ID, SELL_ID, PRESCRIPTION_ID, PROD_LENGTH, MEASURE_TYPE, " +
                "SUB_LENGTH, SUB_MEASURE_TYPE, PROD_PRESCRIPTION_LENGTH, STOCK_LENGTH, PREVIOUS, CORRECTION_ID, OPERATION_ID, IS_EXTENDED_USE) " +
                "VALUES ( ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?) RETURNING ID",
                productModel.ManGroupId, model.SellId, model.Prescription.Id, count, measureType, subCount, subMeasureType,
                productModel.PrescriptionCount, stockCount, 0, 0, model.OperationId, (int) productModel.IsExtendedUse);

            // The update leaves SELL_ID and OPERATION_ID as they were, but it can move the row to
            // a different batch through MANUFACTURE_GROUP_ID.
            helper.SetUpdateSql(
                "UPDATE REL_SELL_MANUFACTURE_GROUP SET PROD_LENGTH = ?, SUB_LENGTH = ?, STOCK_LENGTH = ?, PROD_PRESCRIPTION_LENGTH = ?, " +
                "MEASURE_TYPE = ?, SUB_MEASURE_TYPE = ?, PRESCRIPTION_ID = ?, IS_EXTENDED_USE = ?, MANUFACTURE_GROUP_ID = ? WHERE ID = ?",
                count, subCount, stockCount, productModel.PrescriptionCount, measureType, subMeasureType, model.Prescription.Id,
                (int) productModel.IsExtendedUse,
                productModel.ManGroupId, productModel.RelManGroupId);

            helper.Execute(productModel.Role);
        }

        /// <summary>
        /// Checks the prescription against its rules in order: the prescriber council, the date
        /// window, the prescriber council against the use type, and the therapeutic class of every
        /// product. The first failure throws OperationValidationException with a message for the
        /// user.
        /// </summary>
        private void ValidatePrescriptionInfo(SellModel sellModel, IEnumerable<ProductModel> productModels, IDbTransaction transaction)
        {
            // Prescribers whose council text is exactly "COREN" are refused before any other
            // check.
            if (sellModel.Prescription.DoctorConcil == "COREN")
            {
                throw new OperationValidationException(
                    string.Format("A ANVISA não aceita receitas de prescritores do conselho 'COREN'.\r\n" +
                                  "Conforme noticia em http://anvisa.gov.br/sngpc/22052013.html"));
            }

            // Every prescription type other than Antibiotics is treated as psychotropic. That
            // choice sets both the day limit and the class every product must match.
            var therapeuticUse = (sellModel.Prescription.Type == RecipeType.Antibiotics)
                                     ? TherapeuticUse.Antibiotics
                                     : TherapeuticUse.Psychotropics;

            // A single extended-use product raises the antibiotic limit for the whole
            // prescription.
            var hasAnyExtendedProducts = productModels.Any(x => x.IsExtendedUse == AnvisaBoolNull.Yes);
            int maxDaysAccordingToInformation;

            if (therapeuticUse == TherapeuticUse.Antibiotics)
            {
                maxDaysAccordingToInformation = PRESCRIPTION_ANTIBIOTICS_MAX_DAYS;

                if (hasAnyExtendedProducts)
                {
                    maxDaysAccordingToInformation = PRESCRIPTION_ANTIBIOTICS_EXTEDED_USE_MAX_DAYS;
                }
            }
            else
            {
                maxDaysAccordingToInformation = PRESCRIPTION_PSYCHOTROPICS_MAX_DAYS;
            }

            // Both dates must be set; calling .Value on an empty Nullable throws
            // InvalidOperationException.
            var ts = sellModel.SellDate.Value - sellModel.Prescription.Date.Value;

            // A negative span means the prescription is dated after the sale. Example:
            // prescription 10/03, sale 09/03 gives -1 day and is rejected.
            if (ts.TotalDays < 0)
            {
                throw new OperationValidationException(
                    string.Format("A data da receita '{0:dd/MM/yyyy}' não pode ser superiror a data da venda '{1:dd/MM/yyyy}'",
                                  sellModel.Prescription.Date.Value, sellModel.SellDate.Value));
            }

            // Example: an antibiotic prescribed on the 1st and sold on the 22nd is 21 days old,
            // which is over 20, so it is rejected. It passes if any product is extended-use,
            // because the limit becomes 90. TotalDays keeps fractions, so time of day can push a
            // boundary case over.
            if (ts.TotalDays > maxDaysAccordingToInformation)
            {
                throw new OperationValidationException(
                    string.Format("Não é possível cadastrar a receita, ela supera o intervalo de {0} dias válidos para uma receita do tipo '{1}'{2}.",
                                  maxDaysAccordingToInformation, sellModel.Prescription.Type.GetDescription(),
                                  hasAnyExtendedProducts ? " com medicamentos de uso prolongado" : ""));
            }

            // By default only CRMV is accepted; that list is replaced only when the use type is
            // Human. The comparison uses the enum descriptions against the prescriber's stored
            // council text.
            var acceptableConcils = new[] {Concil.CRMV};

            if (sellModel.Prescription.UseType == UseType.Human)
            {
                acceptableConcils = new[]
                                    {
                                        Concil.None, Concil.CRO, Concil.CRBIO, Concil.CREA, Concil.CRM
                                    };
            }

            // The prescriber is loaded inside the current transaction using DoctorId.Value.
            // ValidateSellModels has already made sure DoctorId is set.
            var doctor = new Doctor(sellModel.Prescription.DoctorId.Value, transaction);

            if (!acceptableConcils.Select(x => x.GetDescription()).Contains(doctor.ProfessionalConcil))
            {
                throw new OperationValidationException(
                    string.Format("O prescritor '{0} ({1} - {2})' não pode ser utilizado em uma receita com o tipo de uso '{3}'.",
                                  doctor.Name, doctor.ProfessionalConcil, doctor.ProfessionalRegister,
                                  sellModel.Prescription.UseType.GetDescription()));
            }

            // Only the first product whose class differs from the prescription is reported, even
            // if several differ.
            var invalidProduct = productModels.FirstOrDefault(x => x.TherapeuticUse != therapeuticUse);

            if (invalidProduct != null)
            {
                // This product lookup passes a null transaction, unlike the prescriber lookup
                // above. Its ProductClass is cast to TherapeuticUse only for the message text.
                var product = new Product(invalidProduct.ProductId.Value, (IDbTransaction) null);
                var pproductTherapeuticUse = (TherapeuticUse) product.ProductClass;

                throw new OperationValidationException(
                    string.Format("O produto '{0} ({1})' faz parte dos medicamentos do tipo '{2}' e não pode constar em uma receita do tipo '{3}'.",
                                  product.Name, product.RegisterMS, pproductTherapeuticUse.GetDescription(),
                                  sellModel.Prescription.Type.GetDescription()));
            }
        }

        /// <summary>
        /// Requires patient fields only for human-use prescriptions; veterinary ones return at
        /// once. Antibiotic prescriptions need name, gender, age and age unit whatever the display
        /// setting. Other types need the name only when ShowPatientAndBuyerOnSell is on.
        /// </summary>
        private void ValidatePatientModel(SellModel sellModel)
        {
            if (sellModel.Prescription.UseType != UseType.Human)
                return;

            var p = sellModel.Patient;

            if (SingletonPattern<MainConfig>.Instance.ShowPatientAndBuyerOnSell)
            {
                if (sellModel.Prescription.Type == RecipeType.Antibiotics)
                {
                    // Each ExceptionIf call is given the OperationValidationException to raise, so
                    // the first missing field stops validation with its own message.
                    p.Name.ExceptionIfEmpty(new OperationValidationException("Digite o nome do paciente"));
                    p.Gender.ExceptionIfNull(new OperationValidationException("Selecione o sexo do paciente"));
                    p.Age.ExceptionIfNull(new OperationValidationException("Digite a idade do paciente"));
                    p.AgeUnit.ExceptionIfNull(new OperationValidationException("Selecione a unidade da idade do paciente"));

                    // The address is required only when the configuration asks for it, on top of
                    // the fields above.
                    if (SingletonPattern<MainConfig>.Instance.RequiredPatientAddress)
                    {
                        p.Address.ExceptionIfEmpty(new OperationValidationException("Digite o endereço do paciente"));
                    }
                }
                else
                {
                    p.Name.ExceptionIfEmpty(new OperationValidationException("Digite o nome do paciente"));

                    if (SingletonPattern<MainConfig>.Instance.RequiredPatientAddress)
                    {
                        p.Address.ExceptionIfEmpty(new OperationValidationException("Digite o endereço do paciente"));
                    }
                }
            }
            else
            {
                // With the display setting off, only antibiotic prescriptions have patient checks;
                // other types need no patient data here.
                if (sellModel.Prescription.Type == RecipeType.Antibiotics)
                {
                    p.Name.ExceptionIfEmpty(new OperationValidationException("Digite o nome do paciente"));
                    p.Gender.ExceptionIfNull(new OperationValidationException("Selecione o sexo do paciente"));
                    p.Age.ExceptionIfNull(new OperationValidationException("Digite a idade do paciente"));
                    p.AgeUnit.ExceptionIfNull(new OperationValidationException("Selecione a unidade da idade do paciente"));

                    if (SingletonPattern<MainConfig>.Instance.RequiredPatientAddress)
                    {
                        p.Address.ExceptionIfEmpty(new OperationValidationException("Digite o endereço do paciente"));
                    }
                }
            }
        }

        /// <summary>
        /// Returns early only when the display setting is off and the prescription is for
        /// antibiotics. So the buyer is checked for every non-antibiotic sale, and for antibiotic
        /// sales only when ShowPatientAndBuyerOnSell is on.
        /// </summary>
        private void ValidateCustomerModel(SellModel sellModel)
        {
            if (!(SingletonPattern<MainConfig>.Instance.ShowPatientAndBuyerOnSell || sellModel.Prescription.Type != RecipeType.Antibiotics))
                return;

            var c = sellModel.Customer;

            // Name, dispatcher, state and document type are checked for null, and the document
            // number for emptiness. The first failing field raises its own message.
            c.Name.ExceptionIfNull(new OperationValidationException("Digite o nome do comprador"));
            c.DocumentDispatcher.ExceptionIfNull(new OperationValidationException("Selecione o orgão expedidor do documento do comprador"));
            c.DocumentNumber.ExceptionIfEmpty(new OperationValidationException("Digite o número do documento do comprador"));
            c.DocumentState.ExceptionIfNull(new OperationValidationException("Selecione o estado do orgão expedidor do comprador"));
            c.DocumentType.ExceptionIfNull(new OperationValidationException("Selecione o tipo de documento do comprador"));

            if (SingletonPattern<MainConfig>.Instance.RequiredBuyerAddress)
            {
                c.Address.ExceptionIfEmpty(new OperationValidationException("Digite o endereço do comprador"));
            }
        }

        /// <summary>
        /// When the configuration enables it, looks up product associations for the sale and asks
        /// the user to confirm with a Yes/No dialog. Answering No throws to cancel. Answering Yes
        /// writes a log entry when logging is enabled. Execute calls it after CommitPrescription,
        /// so prescriptionId is already known.
        /// </summary>
        private void ValidateAssociations(IEnumerable<ProductModel> unifiedProducts, long? prescriptionId)
        {
            if (!SingletonPattern<MainConfig>.Instance.RequiredValidateAssociations)
                return;

            // Every unified product must have a ProductId, since .Value is read on each one.
            var product = unifiedProducts.Select(x => x.ProductId.Value).ToArray();

            long[] associationsIds;

            // No associations found means no dialog and no log entry.
            if (!_associationsService.HasAssociationByProducts(product, out associationsIds))
                return;

            var associations = associationsIds.Select(x => new Association(x)).ToArray();

            var sb = new System.Text.StringBuilder();
            sb.AppendLine("Neste venda foram encontradas as seguintes associações:");
            sb.AppendLine();

            var sbLog = new System.Text.StringBuilder();
            sbLog.Append("ALERTA DE ASSOCIAÇÃO DE PRODUTOS - ");

            foreach (var association in associations)
            {
                var nomes = association
                    .GetRelAssociationProducts().Select(x => new Product(x.ProductId, (IDbTransaction) null).Name).ToArray();

                // Associations with no listed products add nothing to the message, but the dialog
                // still appears.
                if (nomes.Any())
                {
                    // Example line: "Associação: X (A, B)", where Aggregate joins the product
                    // names with ", ". The same text goes into the log, separated by " / ".
                    var v = string.Format("Associação: {0} ({1})", association.Name, nomes.Aggregate((a, b) => a + ", " + b));
                    sb.AppendLine(v);
                    sbLog.Append(" / ").Append(v);
                }
            }

            sb.AppendLine();
            sb.AppendLine("Deseja continuar?");

            // The dialog blocks the transaction callback until the user answers.
            if (MessageBox.Show(sb.ToString(), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                throw new OperationValidationException("Operação cancelada pelo usuário.");
            }
            else
            {
                if (SingletonPattern<MainConfig>.Instance.LogEnable)
                {
                    _logService.WriteLog(EnumNatureLogType.Insert, EnumOperationLogType.Association, DateTime.Now,
                        prescriptionId: prescriptionId, description: sbLog.ToString());
                }
            }
        }

        /// <summary>
        /// Basic completeness checks, run first inside the queued callback. The sale must exist and
        /// have a prescriber. Human-use sales need buyer or patient data depending on the
        /// prescription type. At least one product is required.
        /// </summary>
        private void ValidateSellModels(SellModel sellModel, IEnumerable<ProductModel> productModels)
        {
            if (sellModel == null)
                throw new OperationValidationException("Dados da venda não foram preenchidos.");

            if (!sellModel.Prescription.DoctorId.HasValue)
                throw new OperationValidationException("Dados do prescritor não foram preenchidos.");

            // Non-human use types skip the person checks entirely.
            if (sellModel.Prescription.UseType == UseType.Human)
            {
                switch (sellModel.Prescription.Type)
                {
                    // Prescription types A, B, Special and SpecialControl need a buyer name,
                    // document number, dispatcher, state and document type.
                    case RecipeType.Special:
                    case RecipeType.SpecialControl:
                    case RecipeType.B:
                    case RecipeType.A:
                    {
                        if (sellModel.Customer.Name.IsEmpty() ||
                            sellModel.Customer.DocumentNumber.IsEmpty() ||
                            sellModel.Customer.DocumentDispatcher.IsNull() ||
                            sellModel.Customer.DocumentState.IsNull() ||
                            sellModel.Customer.DocumentType.IsNull())
                        {
                            throw new OperationValidationException("Dados do comprador não foram preenchidos.");
                        }

                        break;
                    }
                    // Antibiotic prescriptions need the patient's name, gender, age and age unit
                    // instead of buyer data.
                    case RecipeType.Antibiotics:
                    {
                        if (sellModel.Patient.Name.IsEmpty() ||
                            sellModel.Patient.Gender.IsNull() ||
                            sellModel.Patient.Age.IsNull() ||
                            sellModel.Patient.AgeUnit.IsNull())
                        {
                            throw new OperationValidationException("Dados do paciente não foram preenchidos.");
                        }
                        break;
                    }
                    // Any other prescription type on a human-use sale throws
                    // ArgumentOutOfRangeException rather than a validation message.
                    default:
                    {
                        throw new ArgumentOutOfRangeException();
                    }
                }
            }

            // Both a null product list and an empty one are rejected.
            if (productModels.IsNull() || !productModels.Any())
            {
                throw new OperationValidationException("É necessário cadastrar pelo menos um medicamento.");
            }
        }

        /// <summary>
        /// Works out the quantities and measure types for one product line. Medicine uses Count
        /// with subCount 1 and sub-measure 0. Chemistry uses the amount per pharmaceutical unit and
        /// the number of units. Example: 5 units of 2.5 each gives count 2.5 and subCount 5, which
        /// Execute multiplies into 12.5. Any other product type throws.
        /// </summary>
        private static void RetrieveCounts(ProductModel productModel, out decimal count, out decimal subCount, out int measureType,
            out int subMeasureType)
        {
            count = default(decimal);
            subCount = 1;
            measureType = (int) productModel.MedicineMeasureUnit;
            subMeasureType = 0;

            switch (productModel.Type)
            {
                case ProductTypes.Medicine:
                {
                    count = productModel.Count;
                    break;
                }
                case ProductTypes.Chemistry:
                {
                    count = productModel.ChemistrySell.CountPerPharmacoUnit;
                    subCount = productModel.ChemistrySell.PharmacoUnitCount;
                    measureType = (int) productModel.ChemistryMeasureUnit;
                    subMeasureType = (int) productModel.ChemistrySell.PharmacoMeasureUnit;
                    break;
                }
                default:
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// A buyer is saved for every non-antibiotic prescription. For antibiotics, one is saved
        /// only when the buyer address is required. The use type is not considered here.
        /// </summary>
        private static bool NeedsSaveCustomer(SellModel sellModel)
        {
            return sellModel.Prescription.Type != RecipeType.Antibiotics || SingletonPattern<MainConfig>.Instance.RequiredBuyerAddress;
        }

        /// <summary>
        /// A patient is never saved for veterinary use. Otherwise one is saved for antibiotics, or
        /// for any type when the patient address is required.
        /// </summary>
        private static bool NeedsSavePatient(SellModel sellModel)
        {
            if (sellModel.Prescription.UseType == UseType.Vet)
                return false;

            return sellModel.Prescription.Type == RecipeType.Antibiotics || SingletonPattern<MainConfig>.Instance.RequiredPatientAddress;
        }

        /// <summary>
        /// Derives Birthday from age and age unit for buyer and patient. It must run before
        /// CommitPatient and CommitCustomer, which bind Birthday. A person missing either age or
        /// unit keeps the Birthday already on the model.
        /// </summary>
        private void CalcBirthdays(SellModel model)
        {
            if (model.Customer.Age.HasValue && model.Customer.AgeUnit.HasValue)
            {
                var birthday = CalcBirthday(model, model.Customer.AgeUnit.Value, model.Customer.Age.Value);
                model.Customer.Birthday = birthday;
            }

            if (model.Patient.Age.HasValue && model.Patient.AgeUnit.HasValue)
            {
                var birthday = CalcBirthday(model, model.Patient.AgeUnit.Value, model.Patient.Age.Value);
                model.Patient.Birthday = birthday;
            }
        }

        /// <summary>
        /// Turns an age into a duration by building a DateTime whose ticks since 0001-01-01 span
        /// that age, then subtracts it from the sale date. Example: 30 years gives
        /// DateTime(31,1,1), the span of years 1 to 30. 27 months gives 2 years and 3 months, so
        /// DateTime(3,4,1). Age 0 years gives zero ticks, so the birthday equals the sale date.
        /// </summary>
        private static DateTime? CalcBirthday(SellModel model, AgeUnit ageUnit, int age)
        {
            DateTime dt;

            switch (ageUnit)
            {
                case AgeUnit.Years: dt = new DateTime(age + 1, 1, 1); break;
                case AgeUnit.Months:
                    int years = (int) Math.Floor(age/12m);
                    int months = age%12;
                    dt = new DateTime(years + 1, months + 1, 1);
                    break;
                // Any age unit other than years or months throws.
                default: throw new ArgumentOutOfRangeException();
            }

            // A null SellDate makes the lifted subtraction return null.
            return model.SellDate - TimeSpan.FromTicks(dt.Ticks);
        }

        /// <summary>
        /// Removes the sale row of a product deleted from the sale and returns its quantity to the
        /// batch stock first. Example: a line that sold 10 calls Change(10) before the DELETE.
        /// Products that were never saved (no RelManGroupId) are ignored.
        /// </summary>
        private void DeleteRelSellManGroup(FbTransaction trans, SellModel sellModel, ProductModel model)
        {
            if (!model.RelManGroupId.HasValue)
                return;

            if (!model.ManGroupId.HasValue)
                throw new InvalidOperationException("ManGroupId não pode ser nulo");

            // OldCount is used when present, since it holds the quantity that was stored;
            // otherwise the current Count is used.
            CountEngine.CreateHandler(trans, model.ManGroupId.Value, sellModel.SellDate.Value).Change(model.OldCount ?? model.Count);

            trans.ExecuteNonQuery("DELETE FROM REL_SELL_MANUFACTURE_GROUP WHERE ID = ?", model.RelManGroupId);
        }

        /// <summary>
        /// Entry point for saving a sale. It finds the sale, the current products and the deleted
        /// products among the items, then queues the transactional work and the logging.
        /// </summary>
        public override void Execute(IEnumerable<InteractionItem> items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            // The Find extension methods run on the array form of items.
            var arrayOfInteractionItems = items as InteractionItem[];

            var sellModel = arrayOfInteractionItems.FindModel<SellModel>();
            var productModels = arrayOfInteractionItems.FindModels<ProductModel>();
            var deletedProductModels = arrayOfInteractionItems.FindDeletedModels<ProductModel>();

            // The previous-movement and extended-use checks run before queueing, and only when a
            // sale model was found. A missing sale is rejected later by ValidateSellModels inside
            // the queue.
            if (sellModel != null)
            {
                ValidatePreviousMovimentations(sellModel.SellDate.Value);

                ValidateExtendedUse(sellModel, productModels);
            }

            IEnumerable<ProductModel> unifiedProducts = null;

            // unifiedProducts is assigned inside this callback and read by the after-callback, so
            // that logging depends on this callback having reached its first line.
            Queue.Enqueue(transaction =>
                              {
                                  unifiedProducts = UnifySellProducts(productModels);

                                  // ValidateSellModels must run first here: later validations read
                                  // sellModel.Prescription without their own null checks.
                                  ValidateSellModels(sellModel, unifiedProducts);
                                  ValidateApprovedProducts(productModels, transaction);
                                  ValidatePrescriptionInfo(sellModel, unifiedProducts, transaction);

                                  ValidateCustomerModel(sellModel);
                                  ValidatePatientModel(sellModel);

                                  // Stock checks and stock changes for a possibly changed sale
                                  // date run before any row is written.
                                  ValidateNegativeProductsForChange(unifiedProducts, sellModel.OldSellDate, sellModel.SellDate.Value, true,
                                      transaction);

                                  foreach (var model in unifiedProducts)
                                  {
                                      CommitStockChanges(transaction, model, sellModel.OldSellDate, sellModel.SellDate, true);
                                  }

                                  // Birthdays must be set before the person commits bind them.
                                  CalcBirthdays(sellModel);

                                  bool needsSavePatient = NeedsSavePatient(sellModel);
                                  bool needsSaveCustomer = NeedsSaveCustomer(sellModel);

                                  if (needsSavePatient)
                                      CommitPatient(transaction, sellModel);

                                  if (needsSaveCustomer)
                                      CommitCustomer(transaction, sellModel);

                                  // Runs after the person commits because it reads Patient.Id and
                                  // Customer.Id.
                                  CommitPrescription(transaction, sellModel);

                                  // Placed after CommitPrescription because Prescription.Id.Value
                                  // must be set here for the log entry.
                                  ValidateAssociations(unifiedProducts, sellModel.Prescription.Id.Value);

                                  // Sale, then operation: both must exist before the per-product
                                  // rows below read SellId and OperationId.
                                  CommitSell(transaction, sellModel);
                                  CommitOperation(transaction, sellModel);

                                  // Stock from removed products is returned before the current
                                  // products are counted out.
                                  foreach (var model in deletedProductModels)
                                      DeleteRelSellManGroup(transaction, sellModel, model);

                                  foreach (var model in unifiedProducts)
                                  {
                                      // By this point every unified product must point to a batch;
                                      // a missing ManGroupId throws InvalidProgramException.
                                      if (!model.ManGroupId.HasValue)
                                      {
                                          throw new InvalidProgramException("ManGroupId a esta altura deve obter valor");
                                      }

                                      var handler = CountEngine.CreateHandler(transaction, model.ManGroupId.Value,
                                          sellModel.SellDate.Value);

                                      // For a line that was already saved, the old quantity is
                                      // added back first and the new one subtracted next. Example:
                                      // OldCount 10 and Count 6 is +10 then -6, so 4 units return
                                      // to stock.
                                      if (model.OldCount.HasValue)
                                          handler.Change(model.OldCount.Value);

                                      decimal count;
                                      decimal subCount;
                                      int measureType;
                                      int subMeasureType;

                                      RetrieveCounts(model, out count, out subCount, out measureType, out subMeasureType);

                                      // For chemistry the total amount is per-unit amount times
                                      // unit count, and it is written back to Count. Example: 2.5
                                      // × 5 = 12.5 leaves stock, and the logs see 12.5 as well.
                                      if (model.Type == ProductTypes.Chemistry)
                                      {
                                          model.Count = count*subCount;
                                      }

                                      handler.Change(-model.Count);

                                      CommitRelSellManGroup(transaction, sellModel, model, 0);
                                  }
                              });

            // Runs after the queued transaction work; it writes logs only when logging is enabled.
            // The log nature is Insert for a new sale and Update for any other sale role, and
            // deleted products are logged as Delete.
            Queue.EnqueueAfter(() =>
                                   {
                                       if (SingletonPattern<MainConfig>.Instance.LogEnable)
                                       {
                                           var nature = sellModel.Role == ModelRoles.Insert
                                                            ? EnumNatureLogType.Insert
                                                            : EnumNatureLogType.Update;

                                           // A null here means the transaction callback never
                                           // reached the point where it assigns unifiedProducts.
                                           if (unifiedProducts == null)
                                           {
                                               throw new InvalidOperationException("unifiedProducts não pode ser nulo");
                                           }

                                           CreateProductLog(unifiedProducts, sellModel, EnumOperationLogType.Sell,
                                               nature);

                                           CreateProductLog(deletedProductModels, sellModel,
                                               EnumOperationLogType.Sell, EnumNatureLogType.Delete);
                                       }
                                   });
        }

        /// <summary>
        /// When an antibiotic prescription is flagged as extended use, at least one product must be
        /// marked Yes. An empty product array also fails, because All is true when there are no
        /// elements.
        /// </summary>
        private void ValidateExtendedUse(SellModel sellModel, ProductModel[] productModels)
        {
            if (sellModel.Prescription.Type == RecipeType.Antibiotics && sellModel.Prescription.HasExtendedUse)
            {
                if (productModels.All(model => model.IsExtendedUse != AnvisaBoolNull.Yes))
                {
                    throw new OperationValidationException(
                            "Foi indicado que esta prescrição possui medicamentos de uso prolongado, porém não foram informados quais medicamentos são de uso prolongado.");
                }
            }
        }
    }
}
