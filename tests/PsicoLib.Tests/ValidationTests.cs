/*
 * Checks that the movement validator reports a sale larger than the stock ANVISA holds for a
 * batch. The test writes a product, a batch, a customer, a prescription and a sale of 8 units
 * directly. It registers a fake sync service whose inventory holds 5 of that batch, then validates
 * the month that contains the sale. The fake answers only GetInventory, Synchronize and CanAbort;
 * its other members throw NotSupportedException, so any call to them shows up as an exception.
 */
using System;
using System.Data;
using System.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Models.Services.SngpcSync;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory.Chemistry;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory.Medicine;
using Caldazo.Psicotropicos.Lib.Utils.IoC;
using IoC;
using Xunit;

namespace PsicoLib.Tests
{
    [Collection(PsicoCollection.Name)]
    public class ValidationTests
    {
        public ValidationTests(PsicoDatabase database)
        {
        }

        [Fact]
        public void TheMovementValidatorReportsASaleOfMoreThanTheStock()
        {
            // Digits of this register, without dots and dash, equal the register the fake
            // inventory lists.
            var product = new Product { Name = "DIAZEPAM 10MG", RegisterMS = "1.0033.0041.003-1", ProductType = 0, List = 3, Status = (short)ProductStatus.Active };
            product.Insert();
            var batch = new ManufactureGroup { ProductId = product.Id, Number = "L5", MaturityDate = new DateTime(2030, 1, 31) };
            batch.Insert();
            var customer = PsicoDatabase.Insert("INSERT INTO CUSTOMER (NAME) VALUES (?)", "MARIA DA SILVA");
            var prescription = PsicoDatabase.Insert("INSERT INTO PRESCRIPTION (CUSTOMER_ID, DOCTOR_ID, NUMBER, PRESCRIPTION_DATE) VALUES (?, ?, ?, ?)", customer, 1, "RX1", new DateTime(2015, 11, 9));
            // The same customer is both buyer and patient.
            var sell = PsicoDatabase.Insert("INSERT INTO SELL (CUSTOMER_ID, PATIENT_ID, SELL_DATE) VALUES (?, ?, ?)", customer, customer, new DateTime(2015, 11, 10));
            // The sale takes 8 units out of batch L5.
            PsicoDatabase.Insert("INSERT INTO REL_SELL_MANUFACTURE_GROUP (SELL_ID, PRESCRIPTION_ID, MANUFACTURE_GROUP_ID, PROD_LENGTH, OPERATION_ID) VALUES (?, ?, ?, ?, ?)",
                                 sell, prescription, batch.Id, 8m, 1);
            // ANVISA's inventory for the same register and batch holds 5, fewer than the 8 sold.
            I.Reg<ISngpcSyncService>(new AnvisaInventory("1003300410031", "L5", 5));

            // The validated period contains the sale date.
            var results = new DependencyHolder<IValidationService>().Dependency.ValidateMovimentations(new DateTime(2015, 11, 1), new DateTime(2015, 11, 30));

            // Single requires exactly one invalid-movement error; its description quotes the
            // available quantity, 5.
            var error = results.Errors.Single(x => x.ErrorType == MovimentationErrorTypes.InvalidMovimentation);
            Assert.Contains("não possui quantidade suficiente (5)", error.ErrorDescriptor.Description);
        }

        /// <summary>
        /// The stock ANVISA holds for the drugstore (ISngpcSyncService has no implementation in the
        /// library): one batch of one medicine.
        /// </summary>
        private class AnvisaInventory : ISngpcSyncService
        {
            /// <summary>
            /// Built once in the constructor and returned by every GetInventory call.
            /// </summary>
            private readonly InventoryPack _pack = new InventoryPack();

            public AnvisaInventory(string regMs, string batch, int count)
            {
                var medicine = new InventoryMedicine();
                medicine.Item.RegMs = regMs;
                medicine.Item.ManufactureGroupNumber = batch;
                medicine.Item.Count = count;
                _pack.Body.Medicines.Items = new[] { medicine };
                // The chemistry list is set empty, so the pack lists only the one medicine.
                _pack.Body.Chemistries.Items = new InventoryChemistry[0];
            }

            public InventoryPack GetInventory() { return _pack; }
            public void Synchronize() { }
            public ISyncInfo SyncInfo { get { throw new NotSupportedException(); } }
            /// <summary>
            /// Always reports that synchronization cannot be aborted.
            /// </summary>
            public bool CanAbort { get { return false; } }
            public DateTime GetFirstValidDate() { throw new NotSupportedException(); }
            public DateTime GetBlockedDate(IDbTransaction transaction = null) { throw new NotSupportedException(); }
            public DateTime GetLastSendedDate(IDbTransaction transaction = null) { throw new NotSupportedException(); }
            public DateTime? GetMovimentationBlockedDate(DateTime movimentationDate, IDbTransaction transaction = null) { throw new NotSupportedException(); }
            public bool IsDateBlocked(DateTime date) { throw new NotSupportedException(); }
            public SngpcStatus GetStatus() { throw new NotSupportedException(); }
            public void SynchronizeStatus() { throw new NotSupportedException(); }
            public InventoryPack GetInventory(DateTime inventoryDate) { throw new NotSupportedException(); }
            public InventoryPack GetLastAcceptedInventory() { throw new NotSupportedException(); }
        }
    }
}
