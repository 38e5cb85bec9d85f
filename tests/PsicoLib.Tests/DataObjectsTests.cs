/*
 * Round-trips products, batches, customers and doctors through the shared test database by way of
 * the data-object classes. It also checks that the duplicate-fixing routines merge repeated rows
 * only within the same document type or council, and that they move a dependent prescription onto
 * the row that survives. The read-back queries filter on the numbers each test inserted, so rows
 * left by other tests in the collection do not enter the assertions.
 */
using System;
using System.Linq;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Xunit;

namespace PsicoLib.Tests
{
    [Collection(PsicoCollection.Name)]
    public class DataObjectsTests
    {
        /// <summary>
        /// The injected database goes unused in the body; the tests reach it through static
        /// data-object calls.
        /// </summary>
        public DataObjectsTests(PsicoDatabase database)
        {
        }

        [Fact]
        public void ProductAndItsBatchAreInsertedAndReadBack()
        {
            var product = new Product { Name = "CLONAZEPAM 2MG", RegisterMS = "1.0033.0041.001-1", ProductType = 0, List = 3 };
            product.Insert();
            // Insert writes the generated key back onto the object, so a positive Id shows the row
            // was stored and the batch below can reference it.
            Assert.True(product.Id > 0);

            var batch = new ManufactureGroup { ProductId = product.Id, Number = "L123", MaturityDate = new DateTime(2030, 1, 31) };
            batch.Insert();

            // The assertions compare a new object built from the id, not the inserted instance.
            var readProduct = new Product(product.Id);
            Assert.Equal("CLONAZEPAM 2MG", readProduct.Name);
            Assert.Equal("1.0033.0041.001-1", readProduct.RegisterMS);

            // Looks the batch up by number and product together; an equal Id shows the same row
            // came back.
            var readBatch = ManufactureGroup.SelectByNumberAndProduct("L123", product.Id);
            Assert.Equal(batch.Id, readBatch.Id);
            Assert.Equal(new DateTime(2030, 1, 31), readBatch.MaturityDate);
        }

        [Fact]
        public void FixDuplicatedMergesOnlyCopiesOfTheSameDocument()
        {
            // Two copies of each of two customers with number 123 (RG and CNH) and of two doctors
            // with register 123 (CRM and CRO); a prescription of the second CNH copy and CRO copy.
            var customers = new[] { 1, 1, 2, 2 }.Select(type =>
            {
                // Types 1 and 2 each get two identical copies, so the id array is ordered as
                // type-1 copy, type-1 copy, type-2 copy, type-2 copy.
                var customer = new Customer { Name = "MARIA LIMA", DocumentType = type, DocumentNumber = "123", Dispatcher = type == 1 ? "SSP" : "DETRAN", DocumentState = "SP" };
                customer.Insert();
                return customer.Id;
            }).ToArray();
            var doctors = new[] { "CRM", "CRM", "CRO", "CRO" }.Select(council =>
            {
                var doctor = new Doctor { Name = "PAULO REIS", ProfessionalConcil = council, ConcilState = "SP", ProfessionalRegister = 123 };
                doctor.Insert();
                return doctor.Id;
            }).ToArray();
            // Index 3 of each array is the second copy of the type-2 customer and of the CRO
            // doctor, a row the merge may remove.
            var prescription = PsicoDatabase.Insert("INSERT INTO PRESCRIPTION (CUSTOMER_ID, DOCTOR_ID, NUMBER) VALUES (?, ?, ?)", customers[3], doctors[3], "RX3");

            // Both fix routines run before anything is read back.
            Customer.FixDuplicatedCustomer();
            Doctor.FixDuplicatedDoctor();

            // Ordering by type and by council puts type 1 and CRM at index 0, and type 2 and CRO
            // at index 1.
            var keptCustomers = DataObjectRow.Select("SELECT DOCUMENT_TYPE, ID FROM CUSTOMER WHERE DOCUMENT_NUMBER = ? ORDER BY DOCUMENT_TYPE", "123");
            var keptDoctors = DataObjectRow.Select("SELECT PROFESSIONAL_CONCIL, ID FROM DOCTOR WHERE PROFESSIONAL_REGISTER = ? ORDER BY PROFESSIONAL_CONCIL", 123);
            // Exactly one row per type shows that copies merged within a type, while different
            // types sharing the number stayed apart.
            Assert.Equal(new object[] { 1, 2 }, keptCustomers.Select(x => x["DOCUMENT_TYPE"]).ToArray());
            Assert.Equal(new object[] { "CRM", "CRO" }, keptDoctors.Select(x => x["PROFESSIONAL_CONCIL"]).ToArray());
            var moved = new Prescription(prescription);
            // The prescription must now reference the type-2 customer and the CRO doctor that
            // survived, so its references were moved onto the kept rows.
            Assert.Equal(Convert.ToInt64(keptCustomers[1]["ID"]), moved.CustomerId);
            Assert.Equal(Convert.ToInt64(keptDoctors[1]["ID"]), moved.DoctorId);
        }
    }
}
