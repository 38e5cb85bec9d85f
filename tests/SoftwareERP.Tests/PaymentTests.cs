/*
 * Seeds a payment type, a purchase waiting for payment and one document for it. It then runs
 * PurchaseUtil.ConfirmItauPayments while every outgoing HTTP request gets an empty page, and
 * checks that neither row is marked paid. The class shares the "erp database" collection, so it
 * never runs alongside the other database tests.
 */
using System;
using SoftwareERP.Lib;
using SoftwareERP.Lib.DataObjects;
using SoftwareERP.Lib.Util;
using Xunit;

namespace SoftwareERP.Tests
{
    [Collection("erp database")]
    public class PaymentTests
    {
        [Fact]
        public void PaymentSlipTheBankDoesNotConfirmStaysUnpaid()
        {
            ErpDatabase.Insert("INSERT INTO PAYMANT_TYPE (ID, DESCRIPTION, STRING_CONFIG) VALUES (23, 'Boleto', ?)", "codEmp=J0123456789AB&chave=0123456789ABCDEF");
            ErpDatabase.Insert("INSERT INTO PAYMANT_TYPE (ID, DESCRIPTION, STRING_CONFIG) VALUES (24, 'Transferência', ?)", "codEmp=J0123456789AB&chave=0123456789ABCDEF");
            // The purchase uses payment type 23 and is dated two days back. Insert returns the new
            // id, which links the document below to it.
            var purchaseId = ErpDatabase.Insert("INSERT INTO PURCHASE (COMPANY_ID, CUSTOMER_ID, STATUS, PAYMANT_TYPE_ID, PURCHASE_DATE, TOTAL_VALUE, DISCOUNT) VALUES (0, 0, ?, 23, ?, 99, 0)",
                (int)Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, DateTime.Now.AddDays(-2));
            var documentId = ErpDatabase.Insert("INSERT INTO PURCHASE_DOCUMENT (PURCHASE_ID, IDENTIFIER, STATUS) VALUES (?, '00012345', ?)",
                purchaseId, (int)Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO);

            // The bank's query page is reached only through the stand-in, which does not confirm it.
            using (var bank = new StandInProxy((line, form) => ""))
            {
                PurchaseUtil.ConfirmItauPayments();

                // Requests counts every accepted connection, so this asserts that exactly one
                // connection reached the proxy during the run.
                Assert.Equal(1, bank.Requests);
            }

            // An empty answer must leave the purchase in AGUARDANDO_PAGAMENTO.
            Assert.Equal(Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, new Purchase(purchaseId).Status);
            var document = new PurchaseDocument(documentId);
            // PurchaseDocument.Status is compared as ulong, while Purchase.Status is compared as
            // the enum itself.
            Assert.Equal((ulong)Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, document.Status);
            // An unpaid document keeps DateTime.MinValue as its pay date.
            Assert.Equal(DateTime.MinValue, document.PayDate);
        }
    }
}
