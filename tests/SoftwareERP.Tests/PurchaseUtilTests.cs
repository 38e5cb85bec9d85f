/*
 * Tests PurchaseUtil against the shared test database: recomputing an order total, giving up stale
 * unpaid orders, and trimming licences once an order is paid. Rows are seeded with
 * ErpDatabase.Insert, which returns the new id, and results are read back through the Purchase and
 * License data objects. Status changes not under test are made with plain SQL through
 * DataObjectRow.
 */
using System;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using SoftwareERP.Lib;
using SoftwareERP.Lib.DataObjects;
using SoftwareERP.Lib.Util;
using Xunit;

namespace SoftwareERP.Tests
{
    /// <summary>
    /// xUnit creates one ErpDatabase for every class marked [Collection("erp database")] and runs
    /// those classes one after another, so they never write to the database at the same time.
    /// </summary>
    [CollectionDefinition("erp database")]
    public class ErpDatabaseCollection : ICollectionFixture<ErpDatabase>
    {
    }

    [Collection("erp database")]
    public class PurchaseUtilTests
    {
        /// <summary>
        /// Inserts a purchase with payment type 1 and zero totals, dated one day before the given
        /// maturity, and returns its id.
        /// </summary>
        private static long NewPurchase(Constants.EnumPurchaseStatus status, DateTime maturity)
        {
            return ErpDatabase.Insert("INSERT INTO PURCHASE (COMPANY_ID, CUSTOMER_ID, STATUS, PAYMANT_TYPE_ID, PURCHASE_DATE, MATURITY, TOTAL_VALUE, DISCOUNT) VALUES (0, 0, ?, 1, ?, ?, 0, 0)",
                (int)status, maturity.AddDays(-1), maturity);
        }

        /// <summary>
        /// PRICE is the unit price and LENGTH the quantity of one order line.
        /// </summary>
        private static long NewLine(long purchaseId, long productId, decimal price, int length)
        {
            return ErpDatabase.Insert("INSERT INTO REL_PURCHASE_PRODUCT (PURCHASE_ID, PRODUCT_ID, PRICE, LENGTH) VALUES (?, ?, ?, ?)", purchaseId, productId, price, length);
        }

        [Fact]
        public void TotalIsSumOfPriceTimesLengthAndIsSaved()
        {
            var purchaseId = NewPurchase(Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, DateTime.Now);
            NewLine(purchaseId, 1, 150.50m, 2);
            NewLine(purchaseId, 2, 19.90m, 3);

            // 150.50 × 2 + 19.90 × 3 = 301.00 + 59.70 = 360.70. UpdateTotalValue returns this sum
            // and also stores it in TotalValue, as the next line checks.
            Assert.Equal(360.70m, PurchaseUtil.UpdateTotalValue(purchaseId));
            Assert.Equal(360.70m, new Purchase(purchaseId).TotalValue);

            var empty = NewPurchase(Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, DateTime.Now);
            // A purchase with no lines totals 0.
            Assert.Equal(0m, PurchaseUtil.UpdateTotalValue(empty));
        }

        [Fact]
        public void OrdersUnpaidForOverAMonthAreGivenUp()
        {
            // A maturity one month and two days back is past the one-month limit. The recent order
            // matures three days back and stays inside it.
            var old = DateTime.Now.AddMonths(-1).AddDays(-2);
            var waiting = NewPurchase(Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, old);
            var negotiating = NewPurchase(Constants.EnumPurchaseStatus.EM_NEGOCIACAO, old);
            var paid = NewPurchase(Constants.EnumPurchaseStatus.PAGO, old);
            var recent = NewPurchase(Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, DateTime.Now.AddDays(-3));

            PurchaseUtil.CancelObsoletPurchases();

            Assert.Equal(Constants.EnumPurchaseStatus.DESISTENCIA, new Purchase(waiting).Status);
            Assert.Equal(Constants.EnumPurchaseStatus.DESISTENCIA, new Purchase(negotiating).Status);
            // A paid order is left alone however old it is, while both AGUARDANDO_PAGAMENTO and
            // EM_NEGOCIACAO become DESISTENCIA.
            Assert.Equal(Constants.EnumPurchaseStatus.PAGO, new Purchase(paid).Status);
            Assert.Equal(Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, new Purchase(recent).Status);
        }
        [Fact]
        public void LicencesFollowThePaidQuantity()
        {
            var productId = ErpDatabase.Insert("INSERT INTO PRODUCT (NAME, PRODUCT_TYPE) VALUES ('SNGPC', ?)", (int)Constants.EnumProductType.LICENSE);
            var purchaseId = NewPurchase(Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, DateTime.Now);
            NewLine(purchaseId, productId, 100m, 5);
            // This row and the next give the product 3 and 4 seats. The third row belongs to
            // product 999, which has no line in the order.
            ErpDatabase.Insert("INSERT INTO LICENSE (PURCHASE_ID, PRODUCT_ID, LENGTH) VALUES (?, ?, 3)", purchaseId, productId);
            ErpDatabase.Insert("INSERT INTO LICENSE (PURCHASE_ID, PRODUCT_ID, LENGTH) VALUES (?, ?, 4)", purchaseId, productId);
            ErpDatabase.Insert("INSERT INTO LICENSE (PURCHASE_ID, PRODUCT_ID, LENGTH) VALUES (?, 999, 1)", purchaseId);

            // Not paid: nothing changes.
            PurchaseUtil.ConfirmPurchasePayment(purchaseId);
            Assert.Equal(new[] { 3, 4 }, Lengths(purchaseId, productId));

            // The status is set directly so that only ConfirmPurchasePayment's handling of a paid
            // order is tested.
            DataObjectRow.ExecuteNonQuery("UPDATE PURCHASE SET STATUS = ? WHERE ID = ?", (int)Constants.EnumPurchaseStatus.PAGO, purchaseId);
            PurchaseUtil.ConfirmPurchasePayment(purchaseId);

            // 7 seats against 5 bought: the first row is cut down, and the licence of a product no
            // longer in the order goes.
            Assert.Equal(new[] { 1, 4 }, Lengths(purchaseId, productId));
            // The licence for product 999 is deleted, not just reduced.
            Assert.Empty(License.SelectByPurchase(purchaseId, 999));
        }

        /// <summary>
        /// Returns the seat counts in the order SelectByPurchase yields them. After payment, 3 + 4
        /// = 7 seats exceed the 5 bought, so the first row drops by 2 to 1 and the total becomes 1
        /// + 4 = 5.
        /// </summary>
        private static int[] Lengths(long purchaseId, long productId)
        {
            return License.SelectByPurchase(purchaseId, productId).ConvertAll(l => l.Length).ToArray();
        }
    }
}
