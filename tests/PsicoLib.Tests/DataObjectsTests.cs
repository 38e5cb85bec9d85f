using System;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Xunit;

namespace PsicoLib.Tests
{
    [Collection(PsicoCollection.Name)]
    public class DataObjectsTests
    {
        public DataObjectsTests(PsicoDatabase database)
        {
        }

        [Fact]
        public void ProductAndItsBatchAreInsertedAndReadBack()
        {
            var product = new Product { Name = "CLONAZEPAM 2MG", RegisterMS = "1.0033.0041.001-1", ProductType = 0, List = 3 };
            product.Insert();
            Assert.True(product.Id > 0);

            var batch = new ManufactureGroup { ProductId = product.Id, Number = "L123", MaturityDate = new DateTime(2030, 1, 31) };
            batch.Insert();

            var readProduct = new Product(product.Id);
            Assert.Equal("CLONAZEPAM 2MG", readProduct.Name);
            Assert.Equal("1.0033.0041.001-1", readProduct.RegisterMS);

            var readBatch = ManufactureGroup.SelectByNumberAndProduct("L123", product.Id);
            Assert.Equal(batch.Id, readBatch.Id);
            Assert.Equal(new DateTime(2030, 1, 31), readBatch.MaturityDate);
        }
    }
}
