/*
 * Builds a throwaway embedded Firebird database for the report tests, installs it as the default
 * connection factory, and fills it with a fixed schema and rows. The constructor runs before the
 * tests of any class that takes it as a class fixture. Dispose then removes the file and its lock
 * folder. Because the factory is installed globally, every data-object call made during those
 * tests goes to this database.
 */
using System;
using System.IO;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib.Factories;
using FirebirdSql.Data.FirebirdClient;

namespace Reports.Tests
{
    /// <summary>
    /// An embedded Firebird database holding just the tables the tested providers read (VW_MEDICINE
    /// as a table with the view's columns), with a few movements: product 1 (list 1) bought on
    /// 05/03/2026 and sold on 10/03/2026 under a prescription of doctor 1, product 2 (list 2) bought
    /// on 06/03/2026, and a purchase of product 1 on 02/04/2026, outside March. Doctor 2 prescribed
    /// nothing. The loss views VW_BSPO_LOST and VW_BMPO_LOST, also tables with the views' columns,
    /// hold a damaged 25.5 ml of product 2 on 12/03/2026 and a negative inventory adjustment of
    /// product 1 (motive -1, with its justification) on 20/03/2026. Without pooling and with a lock
    /// folder of its own (see notes/firebird-embedded.md).
    /// </summary>
    public class ReportsDatabase : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps concurrent or leftover runs from sharing a file.
        /// </summary>
        private readonly string _path = Path.Combine(Path.GetTempPath(), "reports_" + Guid.NewGuid().ToString("N") + ".fdb");
        /// <summary>
        /// Each instance gets its own lock folder in the same way.
        /// </summary>
        private readonly string _lockDir = Path.Combine(Path.GetTempPath(), "reports_lock_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Statements run in order, so every table exists before its rows are inserted, and each
        /// INSERT lists values in its table's column order. Products 1 and 3 are medicines (type 0)
        /// with an MS register and no list. Products 2 and 4 are substances (type 1) on lists 1 and
        /// 2, and they share the DCB codes of 1 and 3. VW_MEDICINE's stock column reads 10 after
        /// the first purchase, 8 after the sale of 2, and 18 after the later purchase of 10.
        /// </summary>
        private static readonly string[] Schema =
        {
            "CREATE TABLE MANUFACTURE (ID BIGINT PRIMARY KEY, NAME VARCHAR(100))",
            "CREATE TABLE PRODUCT (ID BIGINT PRIMARY KEY, NAME VARCHAR(100), CODE_DCB VARCHAR(20), PRODUCT_TYPE INTEGER, LIST INTEGER, REGISTER_MS VARCHAR(20), MANUFACTURE_ID BIGINT, PROD_LENGTH NUMERIC(15,4))",
            "CREATE TABLE MANUFACTURE_GROUP (ID BIGINT PRIMARY KEY, PRODUCT_ID BIGINT, NUMBER VARCHAR(20))",
            "CREATE TABLE PURCHASE (ID BIGINT PRIMARY KEY, PURCHASE_DATE TIMESTAMP)",
            "CREATE TABLE SELL (ID BIGINT PRIMARY KEY, SELL_DATE TIMESTAMP)",
            "CREATE TABLE TRANSFER (ID BIGINT PRIMARY KEY, TRANSFER_DATE TIMESTAMP)",
            "CREATE TABLE LOST (ID BIGINT PRIMARY KEY, LOST_DATE TIMESTAMP)",
            "CREATE TABLE INVENTORY (ID BIGINT PRIMARY KEY, INVENTORY_DATE TIMESTAMP, INVENTORY_TYPE INTEGER)",
            "CREATE TABLE REL_PURCHASE_MANUFACTURE_GROUP (ID BIGINT PRIMARY KEY, PURCHASE_ID BIGINT, MANUFACTURE_GROUP_ID BIGINT, PROD_LENGTH NUMERIC(15,4))",
            "CREATE TABLE REL_SELL_MANUFACTURE_GROUP (ID BIGINT PRIMARY KEY, SELL_ID BIGINT, MANUFACTURE_GROUP_ID BIGINT, PROD_LENGTH NUMERIC(15,4), PRESCRIPTION_ID BIGINT)",
            "CREATE TABLE REL_TRANSFER_MANUFACTURE_GROUP (ID BIGINT PRIMARY KEY, TRANSFER_ID BIGINT, MANUFACTURE_GROUP_ID BIGINT, PROD_LENGTH NUMERIC(15,4))",
            "CREATE TABLE REL_LOST_MANUFACTURE_GROUP (ID BIGINT PRIMARY KEY, LOST_ID BIGINT, MANUFACTURE_GROUP_ID BIGINT, PROD_LENGTH NUMERIC(15,4))",
            "CREATE TABLE REL_INVENTORY_MANUFACTURE_GROUP (ID BIGINT PRIMARY KEY, INVENTORY_ID BIGINT, MANUFACTURE_GROUP_ID BIGINT, PROD_LENGTH NUMERIC(15,4))",
            "CREATE TABLE DOCTOR (ID BIGINT PRIMARY KEY, NAME VARCHAR(100), PROFESSIONAL_CONCIL VARCHAR(10), CONCIL_STATE VARCHAR(2), PROFESSIONAL_REGISTER VARCHAR(20))",
            "CREATE TABLE PRESCRIPTION (ID BIGINT PRIMARY KEY, DOCTOR_ID BIGINT, NUMBER VARCHAR(20))",
            "CREATE TABLE VW_MEDICINE (ID BIGINT, OPERATION_TYPE INTEGER, OPERATION_DATE TIMESTAMP, OPERATION VARCHAR(100), DOCUMENT_NUMBER VARCHAR(20), PRODUCT_NAME VARCHAR(100), " +
                "MANUFACTURE_GROUP_NUMBER VARCHAR(20), PRODUCT_LENGTH NUMERIC(15,4), STOCK_LENGTH NUMERIC(15,4), PRODUCT_ID BIGINT, MANUFACTURE_GROUP_ID BIGINT, PRODUCT_CLASS INTEGER, " +
                "CORRECTION_ID BIGINT, CUSTOMER_ID BIGINT, PATIENT_ID BIGINT, SUPPLIER_ID BIGINT)",
            "CREATE TABLE VW_BSPO_LOST (ID BIGINT, LOST_DATE TIMESTAMP, LIST INTEGER, PRODUCT_ID BIGINT, CHEMISTRY_NAME VARCHAR(100), CODE_DCB VARCHAR(20), " +
                "MANUFACTURE_GROUP_NUMBER VARCHAR(20), PROD_LENGTH NUMERIC(15,4), MEASURE_TYPE SMALLINT, MOTIVE SMALLINT, PRODUCT_CLASS INTEGER, NAME_MEASURE_TYPE VARCHAR(50))",
            "CREATE TABLE VW_BMPO_LOST (ID BIGINT, LOST_DATE TIMESTAMP, LIST INTEGER, PRODUCT_ID BIGINT, MEDICINE_NAME VARCHAR(100), REGISTER_MS VARCHAR(20), " +
                "MANUFACTURE_NAME VARCHAR(100), MANUFACTURE_GROUP_NUMBER VARCHAR(20), PROD_LENGTH NUMERIC(15,4), MOTIVE SMALLINT, PRODUCT_CLASS INTEGER, JUSTIFY BLOB SUB_TYPE TEXT)",
            "INSERT INTO MANUFACTURE VALUES (1, 'LABORATORIO ALFA')",
            "INSERT INTO PRODUCT VALUES (1, 'RIVOTRIL 2MG 30 COMP', 'DCB1', 0, NULL, '1010001', 1, 18)",
            "INSERT INTO PRODUCT VALUES (2, 'CLONAZEPAM', 'DCB1', 1, 1, NULL, 1, 0)",
            "INSERT INTO PRODUCT VALUES (3, 'ZOLPIDEM 10MG 20 COMP', 'DCB2', 0, NULL, '1010002', 1, 5)",
            "INSERT INTO PRODUCT VALUES (4, 'ZOLPIDEM', 'DCB2', 1, 2, NULL, 1, 0)",
            "INSERT INTO MANUFACTURE_GROUP VALUES (1, 1, 'LT100')",
            "INSERT INTO MANUFACTURE_GROUP VALUES (2, 3, 'LT200')",
            "INSERT INTO PURCHASE VALUES (1, '2026-03-05')",
            "INSERT INTO PURCHASE VALUES (2, '2026-03-06')",
            "INSERT INTO PURCHASE VALUES (3, '2026-04-02')",
            "INSERT INTO SELL VALUES (1, '2026-03-10')",
            "INSERT INTO REL_PURCHASE_MANUFACTURE_GROUP VALUES (1, 1, 1, 10)",
            "INSERT INTO REL_PURCHASE_MANUFACTURE_GROUP VALUES (2, 2, 2, 5)",
            "INSERT INTO REL_PURCHASE_MANUFACTURE_GROUP VALUES (3, 3, 1, 10)",
            "INSERT INTO REL_SELL_MANUFACTURE_GROUP VALUES (1, 1, 1, 2, 1)",
            "INSERT INTO DOCTOR VALUES (1, 'DR. JOAO SOUZA', 'CRM', 'SP', '12345')",
            "INSERT INTO DOCTOR VALUES (2, 'DRA. MARIA LIMA', 'CRM', 'RJ', '54321')",
            "INSERT INTO PRESCRIPTION VALUES (1, 1, 'REC-77')",
            "INSERT INTO VW_MEDICINE VALUES (1, 1, '2026-03-05', 'DISTRIBUIDORA BETA', 'NF-501', 'RIVOTRIL 2MG 30 COMP', 'LT100', 10, 10, 1, 1, 0, NULL, NULL, NULL, 1)",
            "INSERT INTO VW_MEDICINE VALUES (2, 1, '2026-03-06', 'DISTRIBUIDORA BETA', 'NF-502', 'ZOLPIDEM 10MG 20 COMP', 'LT200', 5, 5, 3, 2, 0, NULL, NULL, NULL, 1)",
            "INSERT INTO VW_MEDICINE VALUES (3, 1, '2026-04-02', 'DISTRIBUIDORA BETA', 'NF-503', 'RIVOTRIL 2MG 30 COMP', 'LT100', 10, 18, 1, 1, 0, NULL, NULL, NULL, 1)",
            "INSERT INTO VW_MEDICINE VALUES (1, 2, '2026-03-10', 'CLIENTE CARLOS', 'REC-77', 'RIVOTRIL 2MG 30 COMP', 'LT100', 2, 8, 1, 1, 0, NULL, 1, 1, NULL)",
            "INSERT INTO VW_BSPO_LOST VALUES (1, '2026-03-12', 1, 2, 'CLONAZEPAM', 'DCB1', 'LT300', 25.5, 2, 2, 0, NULL)",
            "INSERT INTO VW_BMPO_LOST VALUES (1, '2026-03-20', 1, 1, 'RIVOTRIL 2MG 30 COMP', '1010001', 'LABORATORIO ALFA', 'LT100', 1, -1, 0, 'Caixa faltante na contagem')",
        };

        /// <summary>
        /// Order matters here. The lock folder and FIREBIRD_LOCK are set before the first embedded
        /// connection, and the factory is installed before CreateDatabase reads its connection
        /// string. The schema then runs through that new default factory. Pooling=false keeps no
        /// pooled connection holding the file open when Dispose deletes it.
        /// </summary>
        public ReportsDatabase()
        {
            Directory.CreateDirectory(_lockDir);
            // The variable is set for the whole process, so embedded Firebird in this process uses
            // this instance's folder.
            Environment.SetEnvironmentVariable("FIREBIRD_LOCK", _lockDir);
            FactoryManager.Instance.InstallFactory("User=SYSDBA;Password=masterkey;Database=" + _path + ";ServerType=1;Charset=UTF8;Pooling=false;");
            FbConnection.CreateDatabase(FactoryManager.Instance.DefaultFactory.Connection.ConnectionString);
            foreach (var sql in Schema)
                DataObjectRow.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Deletes the database file and the lock folder with its contents; the installed factory
        /// is left in place.
        /// </summary>
        public void Dispose()
        {
            File.Delete(_path);
            Directory.Delete(_lockDir, true);
        }
    }
}
