/*
 * Runs a purchase and then a sale of one product through DataMovimentationUtils, and checks the
 * batch stock read back from the database. The sale takes the batch id returned by the purchase,
 * so the two calls must run in this order.
 */
using System;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;
using Xunit;

namespace PsicoLib.Tests
{
    [Collection(PsicoCollection.Name)]
    public class StockTests
    {
        public StockTests(PsicoDatabase database)
        {
        }

        [Fact]
        public void APurchaseThenASaleLeaveTheStockTheProceduresCompute()
        {
            var product = new Product { Name = "FENOBARBITAL 100MG", RegisterMS = "1.0033.0041.004-1", ProductType = 0, List = 3 };
            product.Insert();

            var purchase = DataMovimentationUtils.ConfirmPurchaseMedicine(0, 0, 1, "1", new DateTime(2015, 12, 1), 321, new DateTime(2015, 12, 2),
                                                                          0, product.Id, "L8", new DateTime(2030, 1, 31), 10m, 0, 0);
            // The purchase result carries the batch the purchase recorded; the sale below needs
            // that id.
            var batchId = Convert.ToInt64(purchase["manufacture_group_id"]);
            var sale = DataMovimentationUtils.ConfirmSellMedicine(new DateTime(2015, 12, 3), 1, 0, "JOSE SOUZA", 1, "123456", "SSP", "SP", "RUA A, 10", 0, "RX2",
                                                                  new DateTime(2015, 12, 3), 1, 1, batchId, "L8", product.Id, 0, 3m, 3m, 0m, 0, 0, 0,
                                                                  "JOSE SOUZA", "RUA A, 10", "SP");

            Assert.Equal(batchId, Convert.ToInt64(sale["manufacture_group_id"]));
            // The sale result reports operation type 2.
            Assert.Equal(2, Convert.ToInt32(sale["operation_type"]));
            // Buying 10 and selling 3 leaves 7 on the batch.
            Assert.Equal(7m, new ManufactureGroup(batchId).ProductLength);
        }
    }
}
