/*
 * Registers the database migration steps numbered 330 through 932 with the shared DatabaseUpdater
 * instance, for a Firebird database (GEN_ID, RDB$DATABASE, EXECUTE BLOCK and SUSPEND are Firebird
 * syntax). Each number is bound to one of three kinds of step: SQL text written inline, a script
 * read from the app's embedded SQL resources, or a method delegate that changes data in code. Much
 * of the order comes from dependencies. PROC_UPDATE_STOCK selects from VW_MEDICINE, so that
 * procedure is dropped before the view and created again after it. Columns are added before the
 * views, procedures and methods that name them. The last line calls one method directly instead of
 * registering it under a number.
 */
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;
using Constants = Caldazo.Psicotropicos.Lib.Utils.Constants;
using Caldazo.Sngpc.App.res;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.Updater;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Data
{
    partial class DatabaseUpdates
    {
        /// <summary>
        /// Builds the whole step list in one pass. It reads no database state and has no branches,
        /// so every call registers the same statements under the same numbers. The numbers rise by
        /// one, in call order, from 330 to 932. Many neighbouring steps depend on each other, so
        /// inserting or renumbering a step would change which statement each existing number names.
        /// </summary>
        public void UpdateVersion()
        {
            // The argument 329 is one less than 330, the first number registered below it.
            DatabaseUpdater.Instance.ResetCount(329);

            // Step 330 loads its script through SqlRes.Get, which takes a bare file name. From 417
            // on, most scripts are loaded with AddSQLFromRes and a full resource name instead. The
            // same PROC_UPDATE_STOCK_V3.sql is registered again at 381 and 407, each time right
            // after a DROP PROCEDURE PROC_UPDATE_STOCK and a rebuild of VW_MEDICINE.
            DatabaseUpdater.Instance.AddSQL(330, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_UPDATE_STOCK_V3.sql"));
            //Encerramento Sngpc10
            DatabaseUpdater.Instance.AddSQL(331, "DROP TRIGGER TRIG_RLMG_UPDATE_LENGTH");
            // Steps 331 to 338 drop eight triggers, two for each of the prefixes RLMG, RTMG, RPMG
            // and RSMG: one with the plain name and one ending in _UPDATE. Each DROP TRIGGER is
            // its own numbered step, so each one succeeds or fails on its own.
            DatabaseUpdater.Instance.AddSQL(332, "DROP TRIGGER TRIG_RLMG_UPDATE_LENGTH_UPDATE");
            DatabaseUpdater.Instance.AddSQL(333, "DROP TRIGGER TRIG_RTMG_UPDATE_LENGTH");
            DatabaseUpdater.Instance.AddSQL(334, "DROP TRIGGER TRIG_RTMG_UPDATE_LENGTH_UPDATE");
            DatabaseUpdater.Instance.AddSQL(335, "DROP TRIGGER TRIG_RPMG_UPDATE_LENGTH");
            DatabaseUpdater.Instance.AddSQL(336, "DROP TRIGGER TRIG_RPMG_UPDATE_LENGTH_UPDATE");
            DatabaseUpdater.Instance.AddSQL(337, "DROP TRIGGER TRIG_RSMG_UPDATE_LENGTH");
            DatabaseUpdater.Instance.AddSQL(338, "DROP TRIGGER TRIG_RSMG_UPDATE_LENGTH_UPDATE");

            // Steps 339 to 342 load the four movement procedure scripts in the order purchase,
            // sell, transfer, lost. The REMOVE scripts at 343 to 346 and the V4 scripts at 357 to
            // 360 use the same order.
            DatabaseUpdater.Instance.AddSQL(339, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_PURCHASE_MEDICNE_V3.sql"));
            DatabaseUpdater.Instance.AddSQL(340, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_SELL_MEDICINE_V5.sql"));
            DatabaseUpdater.Instance.AddSQL(341, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_TRANSFER_MEDICINE_V3.sql"));
            DatabaseUpdater.Instance.AddSQL(342, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_LOST_MEDICINE_V3.sql"));

            DatabaseUpdater.Instance.AddSQL(343, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_PURCHASE_MEDICNE_REMOVE.sql"));
            DatabaseUpdater.Instance.AddSQL(344, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_SELL_MEDICINE_REMOVE.sql"));
            DatabaseUpdater.Instance.AddSQL(345, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_TRANSFER_MEDICINE_REMOVE.sql"));
            DatabaseUpdater.Instance.AddSQL(346, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_LOST_MEDICINE_REMOVE.sql"));

            // The four CLEAN trigger scripts are registered only after all eight trigger drops of
            // 331 to 338.
            DatabaseUpdater.Instance.AddSQL(347, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("TRIG_RPMG_CLEAN.sql"));
            DatabaseUpdater.Instance.AddSQL(348, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("TRIG_RSMG_CLEAN.sql"));
            DatabaseUpdater.Instance.AddSQL(349, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("TRIG_RTMG_CLEAN.sql"));
            DatabaseUpdater.Instance.AddSQL(350, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("TRIG_RLMG_CLEAN.sql"));

            // PROC_CONFIRM_INVENTORY is installed here and executed at 352. After the V2 script at
            // 355 it runs again at 356, and it runs twice more at 361 and 362 after the V4
            // movement procedures. Each run uses whichever definition is installed at that point
            // in the sequence.
            DatabaseUpdater.Instance.AddSQL(351, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_CONFIRM_INVENTORY.sql"));
            // Executes the procedure in the step right after the one that creates it.
            DatabaseUpdater.Instance.AddSQL(352, "EXECUTE PROCEDURE PROC_CONFIRM_INVENTORY;");

            // Both new IMPORT_MOVIMENTATION_TICKET columns are nullable, so rows that already
            // exist read NULL in them.
            DatabaseUpdater.Instance.AddSQL(353, "ALTER TABLE IMPORT_MOVIMENTATION_TICKET ADD REL_MOVIMENTATION_ID BIGINT;");
            DatabaseUpdater.Instance.AddSQL(354, "ALTER TABLE IMPORT_MOVIMENTATION_TICKET ADD LINE_TYPE SMALLINT;");

            DatabaseUpdater.Instance.AddSQL(355, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_CONFIRM_INVENTORY_V2.sql"));
            DatabaseUpdater.Instance.AddSQL(356, "EXECUTE PROCEDURE PROC_CONFIRM_INVENTORY;");

            // The V4 movement scripts for purchase, sell, transfer and lost come between the
            // inventory columns at 353 and 354 and the two runs of PROC_CONFIRM_INVENTORY at 361
            // and 362.
            DatabaseUpdater.Instance.AddSQL(357, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_PURCHASE_MEDICNE_V4.sql"));
            DatabaseUpdater.Instance.AddSQL(358, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_SELL_MEDICINE_V6.sql"));
            DatabaseUpdater.Instance.AddSQL(359, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_TRANSFER_MEDICINE_V4.sql"));
            DatabaseUpdater.Instance.AddSQL(360, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_LOST_MEDICINE_V4.sql"));

            // The same EXECUTE statement is registered under two numbers, so it forms two separate
            // steps.
            DatabaseUpdater.Instance.AddSQL(361, "EXECUTE PROCEDURE PROC_CONFIRM_INVENTORY;");
            DatabaseUpdater.Instance.AddSQL(362, "EXECUTE PROCEDURE PROC_CONFIRM_INVENTORY;");

            // TYPE is written in double quotes, so the parser reads it as a column name and not as
            // a keyword. ID has no default and is filled by the trigger at 365.
            DatabaseUpdater.Instance.AddSQL(363, "CREATE TABLE CORRECTION (    ID BIGINT NOT NULL,    \"TYPE\" INTEGER NOT NULL)");

            // The primary key is its own step, run after the table exists. The tab characters
            // inside the string are ordinary whitespace to Firebird.
            DatabaseUpdater.Instance.AddSQL(364, "ALTER TABLE CORRECTION\tADD CONSTRAINT PK_CORRECTION\tPRIMARY KEY (ID)");

            // Before each insert, this trigger fills ID from the shared GENERAL_GENERATOR_ID only
            // when the caller left it NULL; an ID supplied by the caller is kept. GEN_ID(..., 1)
            // increments the generator and returns the new value, so a generator at 500 gives 501
            // to the next insert without an ID. OBSERVATION, LOG, COVISA_BOOK and
            // REL_BOOK_MAN_GROUP draw from the same generator, so generated IDs never repeat
            // across these tables, but the IDs inside any one table have gaps.
            DatabaseUpdater.Instance.AddSQL(365, @"CREATE OR ALTER TRIGGER TRIG_CORRECTION_GEN FOR CORRECTION
                                                                ACTIVE BEFORE INSERT POSITION 0
                                                                AS
                                                                BEGIN
                                                                      IF(NEW.ID IS NULL) THEN NEW.ID = GEN_ID(GENERAL_GENERATOR_ID,1);
                                                                    END");

            // OBSERVATION points to a correction through CORRECTION_ID, which is NOT NULL. This
            // statement declares no foreign key, so the database does not check the link.
            // OBSERVATION text is capped at 200 characters.
            DatabaseUpdater.Instance.AddSQL(366, @"CREATE TABLE OBSERVATION (
								                ID BIGINT NOT NULL,
								                CORRECTION_ID BIGINT NOT NULL,
								                OBSERVATION VARCHAR(200) NOT NULL)");

            DatabaseUpdater.Instance.AddSQL(367, @"ALTER TABLE OBSERVATION
								                ADD CONSTRAINT PK_OBSERVATION
								                PRIMARY KEY (ID)");

            // Fills OBSERVATION.ID from the shared generator in the same way as
            // TRIG_CORRECTION_GEN.
            DatabaseUpdater.Instance.AddSQL(368, @"CREATE OR ALTER TRIGGER TRIG_OBSERVATION_GEN FOR OBSERVATION
										            ACTIVE BEFORE INSERT POSITION 0
										            AS
										            BEGIN
											              IF(NEW.ID IS NULL) THEN NEW.ID = GEN_ID(GENERAL_GENERATOR_ID,1);
											            END");

            // Steps 369 to 373 add a nullable CORRECTION_ID to five manufacture-group relation
            // tables: inventory, lost, purchase, sell and transfer. VW_MEDICINE at 380 selects
            // CORRECTION_ID from four of them, so these columns must exist before that view is
            // created.
            DatabaseUpdater.Instance.AddSQL(369, @"ALTER TABLE REL_INVENTORY_MANUFACTURE_GROUP
                                                   ADD CORRECTION_ID BIGINT");

            DatabaseUpdater.Instance.AddSQL(370, @"ALTER TABLE REL_LOST_MANUFACTURE_GROUP
                                                   ADD CORRECTION_ID BIGINT");

            DatabaseUpdater.Instance.AddSQL(371, @"ALTER TABLE REL_PURCHASE_MANUFACTURE_GROUP
                                                   ADD CORRECTION_ID BIGINT");

            DatabaseUpdater.Instance.AddSQL(372, @"ALTER TABLE REL_SELL_MANUFACTURE_GROUP
                                                   ADD CORRECTION_ID BIGINT");

            DatabaseUpdater.Instance.AddSQL(373, @"ALTER TABLE REL_TRANSFER_MANUFACTURE_GROUP
                                                   ADD CORRECTION_ID BIGINT");

            // LOG holds two binary BLOBs (SUB_TYPE 0), PREVIOUS_DATA and NEXT_DATA, and a numeric
            // NATURE code. Steps 839 to 841 later rewrite both the BLOBs and NATURE. ID has no
            // default and is filled by the trigger at 375.
            DatabaseUpdater.Instance.AddSQL(374, @"CREATE TABLE LOG (
                                                    ID             BIGINT NOT NULL,
                                                    LOG_DATE       TIMESTAMP NOT NULL,
                                                    NATURE         INTEGER NOT NULL,
                                                    PREVIOUS_DATA  BLOB SUB_TYPE 0 SEGMENT SIZE 80,
                                                    NEXT_DATA      BLOB SUB_TYPE 0 SEGMENT SIZE 80
                                                );");

            // The ID trigger is created before the primary key at 376. Firebird accepts either
            // order, because the key only needs the ID column, which already exists.
            DatabaseUpdater.Instance.AddSQL(375, @"CREATE OR ALTER TRIGGER TRIG_LOG_GEN FOR LOG
                                                    ACTIVE BEFORE INSERT POSITION 0
                                                    AS
                                                    BEGIN
                                                          IF(NEW.ID IS NULL) THEN NEW.ID = GEN_ID(GENERAL_GENERATOR_ID,1);
                                                        END");

            // The key is added after the table and its trigger. Adding it fails if two rows
            // already share an ID.
            DatabaseUpdater.Instance.AddSQL(376, @"alter table LOG
                                                add constraint PK_LOG
                                                primary key (ID)");

            // VERSION is quoted here and again at 870. The new VERSION_TYPE column is nullable, so
            // existing rows read NULL.
            DatabaseUpdater.Instance.AddSQL(377, "ALTER TABLE \"VERSION\" ADD VERSION_TYPE SMALLINT;");

            // The stock procedure is dropped before its view because PROC_UPDATE_STOCK selects
            // from VW_MEDICINE (as its body at 415 shows), and Firebird refuses to drop a view
            // that a procedure still depends on. The same order (drop procedure, drop view, create
            // view, create procedure) recurs at 404 to 407, 488 to 491, 704 to 707, 713 to 716,
            // 721 to 724, 828 to 833, 842 to 847 and 854 to 859.
            DatabaseUpdater.Instance.AddSQL(378, "DROP PROCEDURE PROC_UPDATE_STOCK");
            // CREATE VIEW at 380 fails while the name is still in use, so this drop has to come
            // first. In the new view, the sell branch inner-joins DOCTOR, so a sell whose
            // prescription has no matching DOCTOR row does not appear.
            DatabaseUpdater.Instance.AddSQL(379, "DROP VIEW VW_MEDICINE");
            // VW_MEDICINE merges every medicine movement into one row shape with UNION ALL and
            // tags each branch with OPERATION_TYPE: 1 purchase, 2 sell, 3 transfer, 4 lost, 0
            // inventory marker. Only products with PRODUCT_TYPE = 0 appear. TOP_MESSAGE is
            // left-joined, so movements without a message still show, with NULL SEND_DATE,
            // VALIDATED and ACCEPTED. OPERATION and DOCUMENT_NUMBER mean different things per
            // branch: supplier and ticket number for purchases, customer and prescription number
            // for sells, 'origin -> destiny' and ticket number for transfers, motive and
            // REGISTER_MS for losses.
            DatabaseUpdater.Instance.AddSQL(380, @"CREATE  VIEW VW_MEDICINE(
    ID,
    TOP_MESSAGE_ID,
    OPERATION_TYPE,
    OPERATION_DATE,
    OPERATION,
    DOCUMENT_NUMBER,
    PRODUCT_NAME,
    MANUFACTURE_GROUP_NUMBER,
    PRODUCT_LENGTH,
    STOCK_LENGTH,
    SEND_DATE,
    PRODUCT_ID,
    VALIDATED,
    ACCEPTED,
    MANUFACTURE_GROUP_ID,
    PREVIOUS,
    PRODUCT_CLASS,
    CORRECTION_ID)
AS
SELECT REL_PURCHASE_MANUFACTURE_GROUP.ID AS ID,
                                                  PURCHASE.TOP_MESSAGE_ID,
                                                  1 AS OPERATION_TYPE,
                                                  PURCHASE.PURCHASE_DATE AS OPERATION_DATE,
                                                  COMPANY.NAME AS OPERATION,
                                                  CAST(TICKET_SALE.NUMBER AS VARCHAR(20)) AS DOCUMENT_NUMBER,
                                                  PRODUCT.NAME AS PRODUCT_NAME,
                                                  MANUFACTURE_GROUP.NUMBER AS MANUFACTURE_GROUP_NUMBER,
                                                  REL_PURCHASE_MANUFACTURE_GROUP.PROD_LENGTH AS PRODUCT_LENGTH,
                                                  REL_PURCHASE_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                                  TOP_MESSAGE.SEND_DATE,
                                                  PRODUCT.ID AS PRODUCT_ID,
                                                  TOP_MESSAGE.VALIDATED as VALIDATED,
                                                  TOP_MESSAGE.ACCEPTED as ACCEPTED,
                                                  MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                                  REL_PURCHASE_MANUFACTURE_GROUP.PREVIOUS,
                                                  product.product_class,
	                                              REL_PURCHASE_MANUFACTURE_GROUP.CORRECTION_ID
                                                  
                                                  FROM TICKET_SALE INNER JOIN PURCHASE ON TICKET_SALE.ID = PURCHASE.TICKET_SALE_ID
                                                  INNER JOIN REL_PURCHASE_MANUFACTURE_GROUP ON PURCHASE.ID = REL_PURCHASE_MANUFACTURE_GROUP.PURCHASE_ID
                                                  INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_PURCHASE_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                                  INNER JOIN COMPANY ON COMPANY.ID = TICKET_SALE.ORIGIN_COMPANY_ID
                                                  INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID
                                                  LEFT  JOIN TOP_MESSAGE ON TOP_MESSAGE.ID = PURCHASE.TOP_MESSAGE_ID
                                                  WHERE PRODUCT.PRODUCT_TYPE = 0

                                            UNION ALL


                                                  SELECT REL_SELL_MANUFACTURE_GROUP.ID AS ID,				
                                                  TOP_MESSAGE.ID AS TOP_MESSAGE_ID,
                                                  2 AS OPERATION_TYPE,
                                                  SELL.SELL_DATE AS OPERATION_DATE,
                                                  CUSTOMER.NAME AS OPERATION,
                                                  CAST(PRESCRIPTION.NUMBER AS VARCHAR(20)) AS DOCUMENT_NUMBER,
                                                  PRODUCT.NAME AS PRODUCT_NAME,
                                                  MANUFACTURE_GROUP.NUMBER AS MANUFACTURE_GROUP_NUMBER,
                                                  REL_SELL_MANUFACTURE_GROUP.PROD_LENGTH AS PRODUCT_LENGTH,
                                                  REL_SELL_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                                  TOP_MESSAGE.SEND_DATE,
                                                  PRODUCT.ID AS PRODUCT_ID,
                                                  TOP_MESSAGE.VALIDATED as VALIDATED,
                                                  TOP_MESSAGE.ACCEPTED as ACCEPTED,
                                                  MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                                  REL_SELL_MANUFACTURE_GROUP.PREVIOUS,
                                                  product.product_class,
	                                              REL_SELL_MANUFACTURE_GROUP.CORRECTION_ID
                                                  
                                                  FROM PRESCRIPTION   INNER JOIN REL_SELL_MANUFACTURE_GROUP ON PRESCRIPTION.ID = REL_SELL_MANUFACTURE_GROUP.PRESCRIPTION_ID
                                                  INNER JOIN SELL ON SELL.ID = REL_SELL_MANUFACTURE_GROUP.SELL_ID
                                                  INNER JOIN DOCTOR ON DOCTOR.ID = PRESCRIPTION.DOCTOR_ID
                                                  INNER JOIN CUSTOMER ON CUSTOMER.ID = SELL.CUSTOMER_ID
                                                  INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_SELL_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                                  INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID
                                                  LEFT JOIN TOP_MESSAGE ON TOP_MESSAGE.ID = SELL.TOP_MESSAGE_ID
                                                  WHERE PRODUCT.PRODUCT_TYPE = 0
                                                  
                                            UNION ALL
                                                  
                                                  
                                                  SELECT REL_TRANSFER_MANUFACTURE_GROUP.ID AS ID,
                                                  TOP_MESSAGE.ID AS TOP_MESSAGE_ID,
                                                  3 AS OPERATION_TYPE,
                                                  TRANSFER.TRANSFER_DATE AS OPERATION_DATE,
                                                  CAST(ORIGIN_COMPANY.NAME || ' -> ' || DESTINY_COMPANY.NAME AS VARCHAR(256)) AS OPERATION,
                                                  CAST(TICKET_SALE.NUMBER AS VARCHAR(20)) AS DOCUMENT_NUMBER,
                                                  PRODUCT.NAME AS PRODUCT_NAME,
                                                  MANUFACTURE_GROUP.NUMBER AS MANUFACTURE_GROUP_NUMBER,
                                                  REL_TRANSFER_MANUFACTURE_GROUP.PROD_LENGTH AS PRODUCT_LENGTH,
                                                  REL_TRANSFER_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                                  TOP_MESSAGE.SEND_DATE,
                                                  PRODUCT.ID AS PRODUCT_ID,
                                                  TOP_MESSAGE.VALIDATED as VALIDATED,
                                                  TOP_MESSAGE.ACCEPTED as ACCEPTED,
                                                  MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                                  REL_TRANSFER_MANUFACTURE_GROUP.PREVIOUS,
                                                  product.product_class,
	                                              REL_TRANSFER_MANUFACTURE_GROUP.CORRECTION_ID
                                                  
                                                  
                                                  FROM TICKET_SALE INNER JOIN TRANSFER ON TICKET_SALE.ID = TRANSFER.TICKET_SALE_ID
                                                  INNER JOIN REL_TRANSFER_MANUFACTURE_GROUP ON TRANSFER.ID = REL_TRANSFER_MANUFACTURE_GROUP.TRANSFER_ID
                                                  INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_TRANSFER_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                                  INNER JOIN COMPANY ORIGIN_COMPANY ON ORIGIN_COMPANY.ID = TICKET_SALE.ORIGIN_COMPANY_ID
                                                  INNER JOIN COMPANY DESTINY_COMPANY ON DESTINY_COMPANY.ID = TICKET_SALE.DESTINY_COMPANY_ID
                                                  INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID 
                                                  LEFT JOIN TOP_MESSAGE ON TOP_MESSAGE.ID = TRANSFER.TOP_MESSAGE_ID
                                                  WHERE PRODUCT.PRODUCT_TYPE = 0
                                                  
                                            UNION ALL
                                                  
                                                  
                                                  SELECT REL_LOST_MANUFACTURE_GROUP.ID AS ID,
                                                  TOP_MESSAGE.ID AS TOP_MESSAGE_ID,
                                                  4 AS OPERATION_TYPE,
                                                  LOST.LOST_DATE AS OPERATION_DATE,
                                                  CAST(REL_LOST_MANUFACTURE_GROUP.MOTIVE AS VARCHAR(256)) AS OPERATION,
                                                  PRODUCT.REGISTER_MS AS DOCUMENT_NUMBER,
                                                  PRODUCT.NAME AS PRODUCT_NAME,
                                                  MANUFACTURE_GROUP.NUMBER AS MANUFACTURE_GROUP_NUMBER,
                                                  REL_LOST_MANUFACTURE_GROUP.PROD_LENGTH AS PRODUCT_LENGTH,
                                                  REL_LOST_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                                  TOP_MESSAGE.SEND_DATE,
                                                  PRODUCT.ID AS PRODUCT_ID,
                                                  TOP_MESSAGE.VALIDATED as VALIDATED,
                                                  TOP_MESSAGE.ACCEPTED as ACCEPTED,
                                                  MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                                  REL_LOST_MANUFACTURE_GROUP.PREVIOUS,
                                                  product.product_class,
	                                              REL_LOST_MANUFACTURE_GROUP.CORRECTION_ID
                                                  
                                                  FROM LOST INNER JOIN REL_LOST_MANUFACTURE_GROUP ON LOST.ID = REL_LOST_MANUFACTURE_GROUP.LOST_ID
                                                  INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_LOST_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                                  INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID 
                                                  LEFT JOIN TOP_MESSAGE ON TOP_MESSAGE.ID = LOST.TOP_MESSAGE_ID
                                                  WHERE PRODUCT.PRODUCT_TYPE = 0
							  
												UNION ALL
												
                                                SELECT
                                                (
	                                                SELECT NEXT VALUE FOR GENERAL_GENERATOR_ID FROM RDB$DATABASE) AS ID,
	                                                NULL AS TOP_MESSAGE_ID,
	                                                0 AS OPERATION_TYPE,
	                                                OPERATION_DATE AS OPERATION_DATE,
	                                                OPERATION AS OPERATION,
	                                                '' AS DOCUMENT_NUMBER,
	                                                '' AS PRODUCT_NAME,
	                                                '' AS MANUFACTURE_GROUP_NUMBER,
	                                                0 AS PRODUCT_LENGTH,
	                                                0 AS STOCK_LENGTH,
	                                                NULL AS SEND_DATE,
	                                                NULL AS PRODUCT_ID,
	                                                0 AS VALIDATED,
	                                                0 AS ACCEPTED,
	                                                NULL AS MANUFACTURE_GROUP_ID,
	                                                0 AS PREVIOUS,
	                                                0 AS product_class,
	                                                NULL AS CORRECTION_ID

                                                FROM
                                                (
	                                                SELECT
	                                                INVENTORY.INVENTORY_DATE AS OPERATION_DATE,
	                                                'Inventario' AS OPERATION
	                                                FROM INVENTORY
	                                                WHERE INVENTORY.inventory_date IS NOT NULL
	                                                AND INVENTORY.ID NOT IN (SELECT FIRST 1 INVENTORY.ID FROM INVENTORY WHERE INVENTORY.inventory_date IS NOT NULL ORDER BY INVENTORY.inventory_date ASC)

	                                                UNION ALL

	                                                SELECT * FROM 
	                                                (
		                                                SELECT
		                                                FIRST 1
		                                                INVENTORY.INVENTORY_DATE AS OPERATION_DATE,
		                                                'Inventario Inicial' AS OPERATION

		                                                FROM INVENTORY WHERE INVENTORY.inventory_date IS NOT NULL ORDER BY INVENTORY.inventory_date ASC
	                                                )
                                                )
                                                ");


            // Loaded again only once the new VW_MEDICINE exists. This completes the order begun at
            // 378: drop procedure, drop view, create view, create procedure.
            DatabaseUpdater.Instance.AddSQL(381, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_UPDATE_STOCK_V3.sql"));

            // Steps 382 to 385 load one correction-length script per movement kind. They come
            // after the CORRECTION table (363) and the CORRECTION_ID columns (369 to 373) are in
            // place.
            DatabaseUpdater.Instance.AddSQL(382, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_CORRECTION_PURCHASE_LENGTH.sql"));
            DatabaseUpdater.Instance.AddSQL(383, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_CORRECTION_SELL_LENGTH.sql"));
            DatabaseUpdater.Instance.AddSQL(384, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_CORRECTION_TRANSFER_LENGTH.sql"));
            DatabaseUpdater.Instance.AddSQL(385, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_CORRECTION_LOST_LENGTH.sql"));

            // EMAIL and PWD are nullable VARCHAR(120). The unique constraint on EMAIL comes later,
            // at 391, and is removed at 513.
            DatabaseUpdater.Instance.AddSQL(386, "ALTER TABLE EMPLOYEE ADD EMAIL VARCHAR(120)");
            DatabaseUpdater.Instance.AddSQL(387, "ALTER TABLE EMPLOYEE ADD PWD VARCHAR(120);");

            // The unquoted lower-case name is stored upper-case as RESPONSIBILITY, as Firebird
            // does with every unquoted identifier, so later SQL can use either case without
            // quotes.
            DatabaseUpdater.Instance.AddSQL(388, @"ALTER TABLE EMPLOYEE ADD responsibility INTEGER;");
            // A method step sits between the SQL steps here. COVISA_DisruptiveInventory is passed
            // as a delegate and registered under 389, which places it after the three EMPLOYEE
            // column steps and before the DRUGSTORE column.
            DatabaseUpdater.Instance.AddMethod(389, COVISA_DisruptiveInventory);
            // rt_employee_id starts as a 32-bit INTEGER. Step 435 widens it to BIGINT.
            DatabaseUpdater.Instance.AddSQL(390, @"ALTER TABLE DRUGSTORE ADD rt_employee_id INTEGER;");
            // UQ_EMPLOYEE makes EMAIL unique among rows that have one. Firebird unique constraints
            // allow any number of NULLs, so employees with no email don't clash, but the step
            // fails if two rows already share an address. Step 513 drops the constraint again.
            DatabaseUpdater.Instance.AddSQL(391, @"ALTER TABLE EMPLOYEE ADD CONSTRAINT UQ_EMPLOYEE UNIQUE (EMAIL)");
            // PWD_EXPIRATION is a nullable DATE, so existing employees read NULL.
            DatabaseUpdater.Instance.AddSQL(392, @"ALTER TABLE EMPLOYEE ADD PWD_EXPIRATION DATE;");

            // MATURITY_DATE is added to both batch tables. The purchase procedure at 402 inserts
            // maturity_date into manufacture_group, and Firebird checks column names when it
            // compiles a procedure, so this step must come before 402.
            DatabaseUpdater.Instance.AddSQL(393, "ALTER TABLE MANUFACTURE_GROUP ADD MATURITY_DATE DATE;");
            DatabaseUpdater.Instance.AddSQL(394, "ALTER TABLE MANUFACTURE_GROUP_CHEMISTRY ADD MATURITY_DATE DATE;");

            // Frees the name so that 396 can create VW_PROD_MEDICINE_MANUFACTURE again with plain
            // CREATE VIEW.
            DatabaseUpdater.Instance.AddSQL(395, "DROP VIEW VW_PROD_MEDICINE_MANUFACTURE;");

            // Lists each product with PRODUCT_TYPE 0 and PRODUCT_CLASS 0, with its manufacturer
            // and the sum of PROD_LENGTH over its batches. The LEFT JOIN keeps products that have
            // no batch, and for them SUM gives NULL, not 0. FULL_NAME joins name, manufacturer and
            // register: 'A', 'B' and '123' give 'A ( B )( 123 )'. With ||, a NULL in any part
            // makes FULL_NAME NULL. The GROUP BY repeats the FULL_NAME expression because every
            // output column without an aggregate must be grouped.
            DatabaseUpdater.Instance.AddSQL(396, @"CREATE VIEW VW_PROD_MEDICINE_MANUFACTURE(
                                                      PRODUCT_ID,
                                                      PRODUCT_NAME,
                                                      MANUFACTURE_ID,
                                                      MANUFACTURE_NAME,
                                                      REGISTER_MS,
                                                      FULL_NAME,
                                                      PRODUCT_LENGTH)
                                                    AS
                                                    SELECT
	                                                    p.id,
	                                                    p.name,
	                                                    m.id,
	                                                    m.name,
	                                                    p.register_ms,
	                                                    p.name || ' ( ' || m.name || ' )'|| '( ' || p.register_ms || ' )',
	                                                    SUM (mg.PROD_LENGTH)

	                                                    FROM product p INNER JOIN manufacture m ON (p.manufacture_id=m.id)
	                                                    LEFT JOIN MANUFACTURE_GROUP mg ON (p.id = mg.product_id)
	                                                    WHERE p.product_type = 0 AND p.product_class = 0 GROUP BY

                                                        p.id,
	                                                    p.name,
	                                                    m.id,
	                                                    m.name,
	                                                    p.register_ms,
	                                                    p.name || ' ( ' || m.name || ' )'|| '( ' || p.register_ms || ' )'");

            // Frees the antibiotics view name for the CREATE at 398.
            DatabaseUpdater.Instance.AddSQL(397, "DROP VIEW VW_PROD_ANTIBIOTICS_MANUFACTURE;");

            // Same shape as the medicine view at 396, but filtered on PRODUCT_CLASS = 1. Class 0
            // and class 1 products therefore land in different views, and a product with any other
            // class appears in neither.
            DatabaseUpdater.Instance.AddSQL(398, @"CREATE VIEW VW_PROD_ANTIBIOTICS_MANUFACTURE(
                                                      PRODUCT_ID,
                                                      PRODUCT_NAME,
                                                      MANUFACTURE_ID,
                                                      MANUFACTURE_NAME,
                                                      REGISTER_MS,
                                                      FULL_NAME,
                                                      PRODUCT_LENGTH)
                                                    AS
                                                    SELECT
	                                                    p.id,
	                                                    p.name,
	                                                    m.id,
	                                                    m.name,
	                                                    p.register_ms,
	                                                    p.name || ' ( ' || m.name || ' )'|| '( ' || p.register_ms || ' )',
	                                                    SUM (mg.PROD_LENGTH)
                                                    	
	                                                    FROM PRODUCT p INNER JOIN manufacture m ON (p.manufacture_id=m.id)
	                                                    LEFT JOIN MANUFACTURE_GROUP mg ON (p.id = mg.product_id) WHERE p.product_type = 0 AND p.product_class = 1

                                                        GROUP BY
                                                    	
                                                        p.id,
                                                        p.name,
                                                        m.id,
                                                        m.name,
                                                        p.register_ms,
                                                        p.name || ' ( ' || m.name || ' )'|| '( ' || p.register_ms || ' )'");

            // The column is created as ADRESS and renamed to ADDRESS at 401. Statements that name
            // it by its final spelling must come after 401.
            DatabaseUpdater.Instance.AddSQL(399, "ALTER TABLE CUSTOMER add ADRESS VARCHAR(120)");
            // The new PRESCRIPTION.PATIENT_ID is nullable. The sell procedure at 403 inserts
            // patient_id into prescription, so this column must exist first.
            DatabaseUpdater.Instance.AddSQL(400, "ALTER TABLE PRESCRIPTION add PATIENT_ID BIGINT");
            // ALTER ... TO renames the column in place and keeps its data. The sell procedure at
            // 403 inserts into customer.address, which only resolves after this rename.
            DatabaseUpdater.Instance.AddSQL(401, "ALTER TABLE CUSTOMER ALTER ADRESS TO ADDRESS;");

            //Recriando o proc de compra
            DatabaseUpdater.Instance.AddSQL(402, @"CREATE OR ALTER PROCEDURE PROC_PURCHASE_MEDICINE (
                                                        in_ticket_sale_destiny_id bigint,
                                                        in_ticket_sale_origin_id bigint,
                                                        in_ticket_sale_operation_type integer,
                                                        in_ticket_sale_date date,
                                                        in_ticket_sale_number bigint,
                                                        in_purchase_date date,
                                                        in_manufacture_group_id bigint,
                                                        in_manufacture_group_product_id bigint,
                                                        in_manufacture_group_number varchar(20),
                                                        in_manufacture_group_maturity date,
                                                        in_rpmg_product_length numeric(18,4),
                                                        in_rpmg_id bigint,
                                                        in_previous integer)
                                                    returns (
                                                        out_document_number bigint,
                                                        out_operation varchar(100),
                                                        out_product_id bigint,
                                                        out_product_name varchar(200),
                                                        out_manufacture_group_number varchar(50),
                                                        out_manufacture_group_id bigint,
                                                        out_id bigint,
                                                        out_product_length numeric(18,4),
                                                        out_operation_type smallint,
                                                        out_operation_date date)
                                                    as
                                                    declare variable before_length numeric(18,2);
                                                    declare variable int_purchase_id bigint;
                                                    declare variable int_ticket_sale_id bigint;
                                                    declare variable int_new_ticket_sale smallint;
                                                    declare variable before_manufacture_group_id bigint;
                                                    begin
                                                        int_new_ticket_sale = 0;
                                                        before_manufacture_group_id = 0;
                                                        before_length = 0;

                                                        
                                                        select first 1 id from ticket_sale where number = :in_ticket_sale_number and origin_company_id = :in_ticket_sale_origin_id
                                                        into :int_ticket_sale_id;

                                                        
                                                        if ((int_ticket_sale_id is null) or (int_ticket_sale_id = 0) ) then
                                                        begin
                                                        
                                                            insert into ticket_sale (number, operation_type, ticket_date, origin_company_id, destiny_company_id)
                                                            values (:in_ticket_sale_number, :in_ticket_sale_operation_type, :in_ticket_sale_date, :in_ticket_sale_origin_id, :in_ticket_sale_destiny_id)
                                                            returning id
                                                            into :int_ticket_sale_id;

                                                            int_new_ticket_sale = 1;
                                                        end

                                                        
                                                        if (int_new_ticket_sale = 0) then
                                                        begin
                                                        
                                                            select first 1 id from purchase where ticket_sale_id = :int_ticket_sale_id and purchase_date = :in_purchase_date
                                                            into :int_purchase_id;
                                                        end

                                                        
                                                        if (int_purchase_id is null) then
                                                        begin
                                                        
                                                            insert into purchase (top_message_id, ticket_sale_id, purchase_date)
                                                            values (0, :int_ticket_sale_id, :in_purchase_date)
                                                            returning id
                                                            into :int_purchase_id;
                                                        end


                                                        if ((in_manufacture_group_id is not null) and (in_manufacture_group_id <> 0) ) then
                                                        begin

                                                            out_manufacture_group_id = in_manufacture_group_id;
                                                        end
                                                        else
                                                        begin

                                                            insert into manufacture_group (number, product_id, maturity_date)
                                                            values (:in_manufacture_group_number, :in_manufacture_group_product_id, :in_manufacture_group_maturity)
                                                            returning id
                                                            into :out_manufacture_group_id;
                                                        end


                                                        if ((in_rpmg_id is null) or (in_rpmg_id = 0) ) then
                                                        begin

                                                            insert into rel_purchase_manufacture_group (purchase_id, manufacture_group_id, prod_length, previous)
                                                            values (:int_purchase_id, :out_manufacture_group_id, :in_rpmg_product_length, :in_previous)
                                                            returning id
                                                            into :out_id;
                                                        end
                                                        else
                                                        begin
                                                            select prod_length,manufacture_group_id from rel_purchase_manufacture_group where id = :in_rpmg_id
                                                            into :before_length,:before_manufacture_group_id;

                                                            update rel_purchase_manufacture_group set
                                                            purchase_id = :int_purchase_id, manufacture_group_id = :out_manufacture_group_id, prod_length = :in_rpmg_product_length, previous = :in_previous
                                                            where id = :in_rpmg_id;

                                                            out_id = in_rpmg_id;
                                                        end

                                                        if (in_previous = 0) then
                                                        begin
                                                            update manufacture_group set prod_length = prod_length - :before_length
                                                            where id = :before_manufacture_group_id;

                                                            update manufacture_group set prod_length = prod_length + :in_rpmg_product_length 
                                                            where id = :out_manufacture_group_id;
                                                            
                                                        end


                                                        select t.number, c.name from ticket_sale t inner join company c on (t.origin_company_id = c.id)
                                                        where t.id = :int_ticket_sale_id
                                                        into :out_document_number, :out_operation;

                                                        
                                                        out_product_id = in_manufacture_group_product_id;

                                                        
                                                        select name from product where id = :out_product_id
                                                        into :out_product_name;

                                                        
                                                        out_manufacture_group_number = in_manufacture_group_number;

                                                        
                                                        out_product_length = in_rpmg_product_length;

                                                        
                                                        out_operation_type = 1;

                                                        
                                                        out_operation_date = in_purchase_date;
                                                        suspend;
                                                    end");

            //Recriando o proc de venda
            DatabaseUpdater.Instance.AddSQL(403, @"CREATE OR ALTER PROCEDURE PROC_SELL_MEDICINE (
                                                        in_sell_date date,
                                                        in_doctor_id bigint,
                                                        in_customer_id bigint,
                                                        in_customer_name varchar(256),
                                                        in_customer_document_type integer,
                                                        in_customer_document_number varchar(100),
                                                        in_customer_dispatcher varchar(256),
                                                        in_customer_document_state char(2),
                                                        in_customer_address varchar(120),
                                                        in_prescription_id bigint,
                                                        in_prescription_number varchar(11),
                                                        in_prescription_date date,
                                                        in_prescription_type integer,
                                                        in_prescription_use_type integer,
                                                        in_manufacture_group_id bigint,
                                                        in_manufacture_group_number varchar(20),
                                                        in_product_id bigint,
                                                        in_rsmg_id bigint,
                                                        in_rsmg_product_length numeric(13,4),
                                                        in_rsmg_prescription_length numeric(13,4),
                                                        in_rsmg_product_sub_length numeric(13,4),
                                                        in_rsmg_sub_mesuare_type integer,
                                                        in_previous integer,
                                                        in_patient_id bigint,
                                                        in_patient_name varchar(256),
                                                        in_patient_address varchar(120))
                                                    returns (
                                                        out_rsmg_id bigint,
                                                        out_product_id bigint,
                                                        out_prescription_id bigint,
                                                        out_sell_date date,
                                                        out_sell_id bigint,
                                                        out_customer_id bigint,
                                                        out_manufacture_group_id bigint,
                                                        out_manufacture_group_number varchar(20),
                                                        out_rsmg_product_length numeric(13,4),
                                                        out_prescription_number varchar(11),
                                                        out_customer_name varchar(256),
                                                        out_product_name varchar(256),
                                                        out_operation_type smallint)
                                                    as
                                                    declare variable before_length numeric(15,2);
                                                    declare variable int_new_customer smallint;
                                                    declare variable before_manufacture_group_id bigint;
                                                    begin

                                                        int_new_customer = 0;
                                                        before_length = 0;
                                                        before_manufacture_group_id = 0;

                                                        out_sell_date = in_sell_date;
                                                        out_product_id = in_product_id;
                                                        out_manufacture_group_number = in_manufacture_group_number;
                                                        out_rsmg_product_length = in_rsmg_product_length;
                                                        out_customer_name = in_customer_name;
                                                        out_prescription_number = in_prescription_number;

                                                        if ((in_customer_id is null) or (in_customer_id = 0)) then
                                                        begin
                                                            insert into customer(name, document_type, document_number, dispatcher, document_state, address)
                                                            values(:out_customer_name, :in_customer_document_type, :in_customer_document_number,
                                                            :in_customer_dispatcher, :in_customer_document_state, :in_customer_address)
                                                            returning id
                                                            into :out_customer_id;

                                                            int_new_customer = 1;
                                                        end
                                                        else
                                                        begin
                                                            out_customer_id = in_customer_id;
                                                        end
                                                        
                                                        if (in_patient_name is not null) then
                                                        begin
                                                            if ((in_patient_id is null) or (in_patient_id = 0)) then
                                                            begin
                                                                insert into customer(name, address)
                                                                values(:in_patient_name, :in_patient_address)
                                                                returning id
                                                                into :in_patient_id;
                                                            end
                                                        end
                                                        else
                                                        begin
                                                            in_patient_id = out_customer_id;
                                                        end

                                                        if (int_new_customer = 0) then
                                                        begin
                                                            select first 1 id from sell where sell_date = :out_sell_date and customer_id = :out_customer_id
                                                            into :out_sell_id;
                                                        end

                                                        if ((out_sell_id is null) or (out_sell_id = 0)) then
                                                        begin
                                                            insert into sell(top_message_id, customer_id, sell_date)
                                                            values(0, :out_customer_id, :out_sell_date)
                                                            returning id
                                                            into :out_sell_id;
                                                        end

                                                        if ((in_prescription_id is null) or (in_prescription_id = 0)) then
                                                        begin
                                                            insert into prescription(doctor_id, customer_id, prescription_type, prescription_date, number, use_type, patient_id)
                                                            values(:in_doctor_id, :out_customer_id, :in_prescription_type, :in_prescription_date, :in_prescription_number,
                                                            :in_prescription_use_type, :in_patient_id)
                                                            returning id
                                                            into :out_prescription_id;
                                                        end
                                                        else
                                                        begin
                                                           out_prescription_id = in_prescription_id;
                                                        end

                                                        if ((in_manufacture_group_id is null) or (in_manufacture_group_id = 0) ) then
                                                        begin

                                                            insert into manufacture_group (number, product_id)
                                                            values (:out_manufacture_group_number, :out_product_id)
                                                            returning id
                                                            into :out_manufacture_group_id;
                                                        end
                                                        else
                                                        begin

                                                            out_manufacture_group_id = in_manufacture_group_id;
                                                        end

                                                        if ((in_rsmg_id is null) or (in_rsmg_id = 0) ) then
                                                        begin
                                                            insert into rel_sell_manufacture_group(manufacture_group_id, sell_id, prescription_id, prod_length, sub_length,
                                                            sub_measure_type, prod_prescription_length, previous)
                                                            values(:out_manufacture_group_id, :out_sell_id, :out_prescription_id ,:out_rsmg_product_length, :in_rsmg_product_sub_length,
                                                            :in_rsmg_sub_mesuare_type, :in_rsmg_prescription_length, :in_previous)
                                                            returning id
                                                            into :out_rsmg_id;
                                                            
                                                        end
                                                        else
                                                        begin
                                                            select prod_length,manufacture_group_id from rel_sell_manufacture_group where id = :in_rsmg_id
                                                            into :before_length,:before_manufacture_group_id;

                                                            update rel_sell_manufacture_group set
                                                            sell_id = :out_sell_id, manufacture_group_id = :out_manufacture_group_id, prod_length = :out_rsmg_product_length,prod_prescription_length = :in_rsmg_prescription_length, previous = :in_previous
                                                            where id = :in_rsmg_id;

                                                            out_rsmg_id = in_rsmg_id;
                                                        end

                                                        if (in_previous = 0) then
                                                        begin
                                                            update manufacture_group set prod_length = prod_length  +  :before_length
                                                            where id = :before_manufacture_group_id;
                                                            update manufacture_group set prod_length = prod_length - :out_rsmg_product_length 
                                                            where id = :out_manufacture_group_id;
                                                        end

                                                        select name from product where id = :out_product_id
                                                        into :out_product_name;

                                                        out_operation_type = 2;

                                                        suspend;
                                                    end");

            // Steps 402 and 403 above rebuild the purchase and sell procedures with CREATE OR
            // ALTER, so they need no drop. The purchase procedure reuses a ticket with the same
            // number and origin company and, for an existing ticket, a purchase on the same date;
            // otherwise it inserts both. When in_previous is 0 it shifts batch stock: changing a
            // 10-unit line in batch A to 12 units in batch A subtracts 10 and then adds 12, a net
            // +2. A new line subtracts 0 from batch ID 0 and then adds its length. This step drops
            // the stock procedure before its view.
            DatabaseUpdater.Instance.AddSQL(404, "DROP PROCEDURE PROC_UPDATE_STOCK");
            // Frees the name so that 406 can add PATIENT_ID. There, the purchase branch takes
            // TOP_MESSAGE_ID straight from PURCHASE, while the other branches take TOP_MESSAGE.ID
            // from the left join. A purchase whose message row does not exist therefore shows its
            // stored value, which the procedure at 402 sets to 0, where the other branches show
            // NULL.
            DatabaseUpdater.Instance.AddSQL(405, "DROP VIEW VW_MEDICINE");
            // The fifth branch adds one OPERATION_TYPE 0 row per dated inventory, with empty texts
            // and zero lengths. The earliest dated inventory is labelled 'Inventario Inicial' and
            // every other dated one 'Inventario': inventories dated 5 Jan, 1 Mar and 1 Jun give
            // one initial row and two plain rows. Undated inventories never appear. Each marker's
            // ID comes from NEXT VALUE FOR GENERAL_GENERATOR_ID, so every read of the view
            // advances that shared generator and the markers get new IDs on each query. Only the
            // sell branch fills PATIENT_ID, from PRESCRIPTION.
            DatabaseUpdater.Instance.AddSQL(406, @"CREATE VIEW VW_MEDICINE(
    ID,
    TOP_MESSAGE_ID,
    OPERATION_TYPE,
    OPERATION_DATE,
    OPERATION,
    DOCUMENT_NUMBER,
    PRODUCT_NAME,
    MANUFACTURE_GROUP_NUMBER,
    PRODUCT_LENGTH,
    STOCK_LENGTH,
    SEND_DATE,
    PRODUCT_ID,
    VALIDATED,
    ACCEPTED,
    MANUFACTURE_GROUP_ID,
    PREVIOUS,
    PRODUCT_CLASS,
    CORRECTION_ID,
    PATIENT_ID)
AS
SELECT REL_PURCHASE_MANUFACTURE_GROUP.ID AS ID,
                                                  PURCHASE.TOP_MESSAGE_ID,
                                                  1 AS OPERATION_TYPE,
                                                  PURCHASE.PURCHASE_DATE AS OPERATION_DATE,
                                                  COMPANY.NAME AS OPERATION,
                                                  CAST(TICKET_SALE.NUMBER AS VARCHAR(20)) AS DOCUMENT_NUMBER,
                                                  PRODUCT.NAME AS PRODUCT_NAME,
                                                  MANUFACTURE_GROUP.NUMBER AS MANUFACTURE_GROUP_NUMBER,
                                                  REL_PURCHASE_MANUFACTURE_GROUP.PROD_LENGTH AS PRODUCT_LENGTH,
                                                  REL_PURCHASE_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                                  TOP_MESSAGE.SEND_DATE,
                                                  PRODUCT.ID AS PRODUCT_ID,
                                                  TOP_MESSAGE.VALIDATED as VALIDATED,
                                                  TOP_MESSAGE.ACCEPTED as ACCEPTED,
                                                  MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                                  REL_PURCHASE_MANUFACTURE_GROUP.PREVIOUS,
                                                  product.product_class,
	                                              REL_PURCHASE_MANUFACTURE_GROUP.CORRECTION_ID,
                                                  NULL AS PATIENT_ID
                                                  
                                                  FROM TICKET_SALE INNER JOIN PURCHASE ON TICKET_SALE.ID = PURCHASE.TICKET_SALE_ID
                                                  INNER JOIN REL_PURCHASE_MANUFACTURE_GROUP ON PURCHASE.ID = REL_PURCHASE_MANUFACTURE_GROUP.PURCHASE_ID
                                                  INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_PURCHASE_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                                  INNER JOIN COMPANY ON COMPANY.ID = TICKET_SALE.ORIGIN_COMPANY_ID
                                                  INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID
                                                  LEFT  JOIN TOP_MESSAGE ON TOP_MESSAGE.ID = PURCHASE.TOP_MESSAGE_ID
                                                  WHERE PRODUCT.PRODUCT_TYPE = 0

                                            UNION ALL


                                                  SELECT REL_SELL_MANUFACTURE_GROUP.ID AS ID,				
                                                  TOP_MESSAGE.ID AS TOP_MESSAGE_ID,
                                                  2 AS OPERATION_TYPE,
                                                  SELL.SELL_DATE AS OPERATION_DATE,
                                                  CUSTOMER.NAME AS OPERATION,
                                                  CAST(PRESCRIPTION.NUMBER AS VARCHAR(20)) AS DOCUMENT_NUMBER,
                                                  PRODUCT.NAME AS PRODUCT_NAME,
                                                  MANUFACTURE_GROUP.NUMBER AS MANUFACTURE_GROUP_NUMBER,
                                                  REL_SELL_MANUFACTURE_GROUP.PROD_LENGTH AS PRODUCT_LENGTH,
                                                  REL_SELL_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                                  TOP_MESSAGE.SEND_DATE,
                                                  PRODUCT.ID AS PRODUCT_ID,
                                                  TOP_MESSAGE.VALIDATED as VALIDATED,
                                                  TOP_MESSAGE.ACCEPTED as ACCEPTED,
                                                  MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                                  REL_SELL_MANUFACTURE_GROUP.PREVIOUS,
                                                  product.product_class,
	                                              REL_SELL_MANUFACTURE_GROUP.CORRECTION_ID,
                                                  PRESCRIPTION.patient_id AS PATIENT_ID
                                                  
                                                  FROM PRESCRIPTION   INNER JOIN REL_SELL_MANUFACTURE_GROUP ON PRESCRIPTION.ID = REL_SELL_MANUFACTURE_GROUP.PRESCRIPTION_ID
                                                  INNER JOIN SELL ON SELL.ID = REL_SELL_MANUFACTURE_GROUP.SELL_ID
                                                  INNER JOIN DOCTOR ON DOCTOR.ID = PRESCRIPTION.DOCTOR_ID
                                                  INNER JOIN CUSTOMER ON CUSTOMER.ID = SELL.CUSTOMER_ID
                                                  INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_SELL_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                                  INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID
                                                  LEFT JOIN TOP_MESSAGE ON TOP_MESSAGE.ID = SELL.TOP_MESSAGE_ID
                                                  WHERE PRODUCT.PRODUCT_TYPE = 0
                                                  
                                            UNION ALL
                                                  
                                                  
                                                  SELECT REL_TRANSFER_MANUFACTURE_GROUP.ID AS ID,
                                                  TOP_MESSAGE.ID AS TOP_MESSAGE_ID,
                                                  3 AS OPERATION_TYPE,
                                                  TRANSFER.TRANSFER_DATE AS OPERATION_DATE,
                                                  CAST(ORIGIN_COMPANY.NAME || ' -> ' || DESTINY_COMPANY.NAME AS VARCHAR(256)) AS OPERATION,
                                                  CAST(TICKET_SALE.NUMBER AS VARCHAR(20)) AS DOCUMENT_NUMBER,
                                                  PRODUCT.NAME AS PRODUCT_NAME,
                                                  MANUFACTURE_GROUP.NUMBER AS MANUFACTURE_GROUP_NUMBER,
                                                  REL_TRANSFER_MANUFACTURE_GROUP.PROD_LENGTH AS PRODUCT_LENGTH,
                                                  REL_TRANSFER_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                                  TOP_MESSAGE.SEND_DATE,
                                                  PRODUCT.ID AS PRODUCT_ID,
                                                  TOP_MESSAGE.VALIDATED as VALIDATED,
                                                  TOP_MESSAGE.ACCEPTED as ACCEPTED,
                                                  MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                                  REL_TRANSFER_MANUFACTURE_GROUP.PREVIOUS,
                                                  product.product_class,
	                                              REL_TRANSFER_MANUFACTURE_GROUP.CORRECTION_ID,
												  NULL AS PATIENT_ID
                                                  
                                                  
                                                  FROM TICKET_SALE INNER JOIN TRANSFER ON TICKET_SALE.ID = TRANSFER.TICKET_SALE_ID
                                                  INNER JOIN REL_TRANSFER_MANUFACTURE_GROUP ON TRANSFER.ID = REL_TRANSFER_MANUFACTURE_GROUP.TRANSFER_ID
                                                  INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_TRANSFER_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                                  INNER JOIN COMPANY ORIGIN_COMPANY ON ORIGIN_COMPANY.ID = TICKET_SALE.ORIGIN_COMPANY_ID
                                                  INNER JOIN COMPANY DESTINY_COMPANY ON DESTINY_COMPANY.ID = TICKET_SALE.DESTINY_COMPANY_ID
                                                  INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID 
                                                  LEFT JOIN TOP_MESSAGE ON TOP_MESSAGE.ID = TRANSFER.TOP_MESSAGE_ID
                                                  WHERE PRODUCT.PRODUCT_TYPE = 0
                                                  
                                            UNION ALL
                                                  
                                                  
                                                  SELECT REL_LOST_MANUFACTURE_GROUP.ID AS ID,
                                                  TOP_MESSAGE.ID AS TOP_MESSAGE_ID,
                                                  4 AS OPERATION_TYPE,
                                                  LOST.LOST_DATE AS OPERATION_DATE,
                                                  CAST(REL_LOST_MANUFACTURE_GROUP.MOTIVE AS VARCHAR(256)) AS OPERATION,
                                                  PRODUCT.REGISTER_MS AS DOCUMENT_NUMBER,
                                                  PRODUCT.NAME AS PRODUCT_NAME,
                                                  MANUFACTURE_GROUP.NUMBER AS MANUFACTURE_GROUP_NUMBER,
                                                  REL_LOST_MANUFACTURE_GROUP.PROD_LENGTH AS PRODUCT_LENGTH,
                                                  REL_LOST_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                                  TOP_MESSAGE.SEND_DATE,
                                                  PRODUCT.ID AS PRODUCT_ID,
                                                  TOP_MESSAGE.VALIDATED as VALIDATED,
                                                  TOP_MESSAGE.ACCEPTED as ACCEPTED,
                                                  MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                                  REL_LOST_MANUFACTURE_GROUP.PREVIOUS,
                                                  product.product_class,
	                                              REL_LOST_MANUFACTURE_GROUP.CORRECTION_ID,
												  NULL AS PATIENT_ID
                                                  
                                                  FROM LOST INNER JOIN REL_LOST_MANUFACTURE_GROUP ON LOST.ID = REL_LOST_MANUFACTURE_GROUP.LOST_ID
                                                  INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_LOST_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                                  INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID 
                                                  LEFT JOIN TOP_MESSAGE ON TOP_MESSAGE.ID = LOST.TOP_MESSAGE_ID
                                                  WHERE PRODUCT.PRODUCT_TYPE = 0
							  
												UNION ALL
												
                                                SELECT
                                                (
	                                                SELECT NEXT VALUE FOR GENERAL_GENERATOR_ID FROM RDB$DATABASE) AS ID,
	                                                NULL AS TOP_MESSAGE_ID,
	                                                0 AS OPERATION_TYPE,
	                                                OPERATION_DATE AS OPERATION_DATE,
	                                                OPERATION AS OPERATION,
	                                                '' AS DOCUMENT_NUMBER,
	                                                '' AS PRODUCT_NAME,
	                                                '' AS MANUFACTURE_GROUP_NUMBER,
	                                                0 AS PRODUCT_LENGTH,
	                                                0 AS STOCK_LENGTH,
	                                                NULL AS SEND_DATE,
	                                                NULL AS PRODUCT_ID,
	                                                0 AS VALIDATED,
	                                                0 AS ACCEPTED,
	                                                NULL AS MANUFACTURE_GROUP_ID,
	                                                0 AS PREVIOUS,
	                                                0 AS product_class,
	                                                NULL AS CORRECTION_ID,
													NULL AS PATIENT_ID

                                                FROM
                                                (
	                                                SELECT
	                                                INVENTORY.INVENTORY_DATE AS OPERATION_DATE,
	                                                'Inventario' AS OPERATION
	                                                FROM INVENTORY
	                                                WHERE INVENTORY.inventory_date IS NOT NULL
	                                                AND INVENTORY.ID NOT IN (SELECT FIRST 1 INVENTORY.ID FROM INVENTORY WHERE INVENTORY.inventory_date IS NOT NULL ORDER BY INVENTORY.inventory_date ASC)

	                                                UNION ALL

	                                                SELECT * FROM 
	                                                (
		                                                SELECT
		                                                FIRST 1
		                                                INVENTORY.INVENTORY_DATE AS OPERATION_DATE,
		                                                'Inventario Inicial' AS OPERATION

		                                                FROM INVENTORY WHERE INVENTORY.inventory_date IS NOT NULL ORDER BY INVENTORY.inventory_date ASC
	                                                )
                                                );");


            // The stock procedure is created again from the V3 script, after the view it reads, in
            // the same way as at 381.
            DatabaseUpdater.Instance.AddSQL(407, Caldazo.Sngpc.App.res.Sql.SqlRes.Get("PROC_UPDATE_STOCK_V3.sql"));

            // PRODUCTION_MODE is a nullable INTEGER, so existing SENDER rows read NULL.
            DatabaseUpdater.Instance.AddSQL(408, "ALTER TABLE SENDER add PRODUCTION_MODE INTEGER");


            // LIST_TYPE, INITIAL_DATE and FINAL_DATE are NOT NULL, so every insert must supply
            // them. ID is left to the trigger at 412.
            DatabaseUpdater.Instance.AddSQL(409, @"
                    CREATE TABLE COVISA_BOOK 
                    (
                        ID BIGINT NOT NULL,
                        LIST_TYPE BIGINT NOT NULL,
                        INITIAL_DATE DATE NOT NULL,
                        FINAL_DATE DATE NOT NULL
                    );");

            // The primary key is added in its own step once the table exists. The unique index at
            // 411 is a separately named index on the same ID column.
            DatabaseUpdater.Instance.AddSQL(410, "ALTER TABLE COVISA_BOOK ADD CONSTRAINT PK_COVISA_BOOK PRIMARY KEY (ID);");
            DatabaseUpdater.Instance.AddSQL(411, "CREATE UNIQUE INDEX IDX_COVISA_BOOK_ID ON COVISA_BOOK(ID);");
            // Fills COVISA_BOOK.ID from the shared GENERAL_GENERATOR_ID whenever an insert leaves
            // it NULL.
            DatabaseUpdater.Instance.AddSQL(412, @"
                    CREATE TRIGGER TRIG_COVISA_BOOK_GEN FOR COVISA_BOOK
                        ACTIVE BEFORE INSERT
                        POSITION 0
                        AS
                        BEGIN
                            IF(NEW.ID IS NULL) THEN NEW.ID = GEN_ID(GENERAL_GENERATOR_ID, 1);
                        END;");
            // STATE and SEQ are added as NOT NULL with DEFAULT 0, so books that already exist read
            // 0 in both.
            DatabaseUpdater.Instance.AddSQL(413, "ALTER TABLE COVISA_BOOK ADD STATE SMALLINT DEFAULT 0 NOT NULL");
            DatabaseUpdater.Instance.AddSQL(414, "ALTER TABLE COVISA_BOOK ADD SEQ INTEGER DEFAULT 0 NOT NULL");

            // For each product, the running total starts at the summed PROD_LENGTH of that
            // product's lines in the inventory with the highest ID, or 0 if there are none. It
            // then walks the product's VW_MEDICINE rows dated strictly after that inventory's
            // date, ordered by date, product and ID. Type 1 adds the row's length; types 2, 3 and
            // 4 subtract it. Each result is written to the row's STOCK_LENGTH and read back as the
            // next start. Inventory 10, then purchase 5, sell 3 and lost 2, give 15, 12 and 10. A
            // par_start_date later than the inventory date moves the start forward.
            DatabaseUpdater.Instance.AddSQL(415, @"CREATE OR ALTER PROCEDURE PROC_UPDATE_STOCK (
    par_start_date date = null)
as
declare variable vw_product_length numeric(13,4);
declare variable vw_stock_length numeric(13,4);
declare variable vw_operation_type integer;
declare variable vw_operation_date date;
declare variable vw_id integer;
declare variable dt_inventory_date date;
declare variable dec_last_prod_length numeric(13,4);
declare variable int_last_inventory_id integer;
declare variable par_product_id bigint;
begin
    select max(ID) from INVENTORY
    into : int_last_inventory_id;
    
    for select ID from PRODUCT
    into :par_product_id
    do
    begin

		if (int_last_inventory_id <> 0 and int_last_inventory_id is not null) then
		begin
			select sum(REL_INVENTORY_MANUFACTURE_GROUP.PROD_LENGTH) from REL_INVENTORY_MANUFACTURE_GROUP
			inner join MANUFACTURE_GROUP
			on REL_INVENTORY_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID = MANUFACTURE_GROUP.ID
			where MANUFACTURE_GROUP.PRODUCT_ID = :par_product_id and REL_INVENTORY_MANUFACTURE_GROUP.INVENTORY_ID = :int_last_inventory_id
			into :dec_last_prod_length;
		end

		if(dec_last_prod_length is null) then
		begin
			 dec_last_prod_length = 0;
		end

		select INVENTORY_DATE from INVENTORY where ID = :int_last_inventory_id
		into :dt_inventory_date;
		
		if(dt_inventory_date < par_start_date) then
		begin
			 dt_inventory_date = par_start_date;
		end
		
		for select ID, OPERATION_DATE, OPERATION_TYPE, STOCK_LENGTH, PRODUCT_LENGTH
								  from VW_MEDICINE
								  where PRODUCT_ID = :par_product_id and OPERATION_DATE > :dt_inventory_date
								  order BY OPERATION_DATE, PRODUCT_ID, ID
								  into :vw_id, :vw_operation_date, :vw_operation_type, :vw_stock_length, :vw_product_length
		do
		begin
			if(:vw_operation_type = 1) then
			begin

				update REL_PURCHASE_MANUFACTURE_GROUP set STOCK_LENGTH = :dec_last_prod_length + :vw_product_length where ID = :vw_id;
				select STOCK_LENGTH from REL_PURCHASE_MANUFACTURE_GROUP where id = :vw_id
				into : dec_last_prod_length;

			end
			else if(:vw_operation_type = 2) then
			begin

				update REL_SELL_MANUFACTURE_GROUP set STOCK_LENGTH = :dec_last_prod_length - :vw_product_length where ID = :vw_id;
				select STOCK_LENGTH from REL_SELL_MANUFACTURE_GROUP where id = :vw_id
				into : dec_last_prod_length;

			end
			else if(:vw_operation_type = 3) then
			begin


				update REL_TRANSFER_MANUFACTURE_GROUP set STOCK_LENGTH = :dec_last_prod_length - :vw_product_length where ID = :vw_id;
				select STOCK_LENGTH from REL_TRANSFER_MANUFACTURE_GROUP where id = :vw_id
				into : dec_last_prod_length;


			end
			else if(:vw_operation_type = 4) then
			begin

				update REL_LOST_MANUFACTURE_GROUP set STOCK_LENGTH = :dec_last_prod_length - :vw_product_length where ID = :vw_id;
				select STOCK_LENGTH from REL_LOST_MANUFACTURE_GROUP where id = :vw_id
				into : dec_last_prod_length;

			end
		end

    end

    suspend;
end");
            // STATE is VARCHAR(2). The sell procedure at 426 inserts in_prescription_state into
            // it, so the column must exist before that step.
            DatabaseUpdater.Instance.AddSQL(416, "ALTER TABLE prescription ADD STATE varchar(2)");
            // From here on, most scripts are loaded with AddSQLFromRes, which takes the assembly
            // holding this class and the manifest resource name. .NET builds that name from the
            // default namespace, the folder path and the file name, so moving or renaming a .sql
            // file changes the string each of these calls must carry.
            DatabaseUpdater.Instance.AddSQLFromRes(417, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_SELL_MEDICINE_V7.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(418, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_PURCHASE_MEDICNE_V5.sql");


            // LAST_ACCESS is a nullable TIMESTAMP, so existing VERSION rows read NULL.
            DatabaseUpdater.Instance.AddSQL(419, "ALTER TABLE VERSION ADD  LAST_ACCESS TIMESTAMP;");
            // product_active is NOT NULL DEFAULT 1, so every existing product reads 1. The views
            // rebuilt at 422 and 424 expose it as PRODUCT_ACTIVE.
            DatabaseUpdater.Instance.AddSQL(420, "ALTER TABLE product ADD product_active SMALLINT DEFAULT 1 NOT NULL;");

            // Frees the antibiotics view name for 422.
            DatabaseUpdater.Instance.AddSQL(421, "DROP VIEW VW_PROD_ANTIBIOTICS_MANUFACTURE;");
            // PRODUCT_ACTIVE is added to the column list and to the GROUP BY, since it is selected
            // without an aggregate. The class filter stays at 1, and batch lengths are still
            // summed through the LEFT JOIN.
            DatabaseUpdater.Instance.AddSQL(422, @"CREATE VIEW VW_PROD_ANTIBIOTICS_MANUFACTURE(
  PRODUCT_ID,
  PRODUCT_NAME,
  MANUFACTURE_ID,
  MANUFACTURE_NAME,
  REGISTER_MS,
  FULL_NAME,
  PRODUCT_ACTIVE,
  PRODUCT_LENGTH)
AS
SELECT
	                                                    p.id,
	                                                    p.name,
	                                                    m.id,
	                                                    m.name,
	                                                    p.register_ms,
	                                                    p.name || ' ( ' || m.name || ' )'|| '( ' || p.register_ms || ' )',
							    p.product_active,
	                                                    SUM (mg.PROD_LENGTH)
                                                    	
	                                                    FROM PRODUCT p INNER JOIN manufacture m ON (p.manufacture_id=m.id)
	                                                    LEFT JOIN MANUFACTURE_GROUP mg ON (p.id = mg.product_id) WHERE p.product_type = 0 AND p.product_class = 1

                                                        GROUP BY
                                                    	
                                                        p.id,
                                                        p.name,
                                                        m.id,
                                                        m.name,
                                                        p.register_ms,
                                                        p.name || ' ( ' || m.name || ' )'|| '( ' || p.register_ms || ' )',
							p.product_active
;"
);

            // Frees the medicine view name for 424.
            DatabaseUpdater.Instance.AddSQL(423, "DROP VIEW VW_PROD_MEDICINE_MANUFACTURE;");
            // The class-0 counterpart of 422, with the same added PRODUCT_ACTIVE column and GROUP
            // BY entry.
            DatabaseUpdater.Instance.AddSQL(424, @"CREATE VIEW VW_PROD_MEDICINE_MANUFACTURE(
  PRODUCT_ID,
  PRODUCT_NAME,
  MANUFACTURE_ID,
  MANUFACTURE_NAME,
  REGISTER_MS,
  FULL_NAME,
  PRODUCT_ACTIVE,
  PRODUCT_LENGTH)
AS
SELECT
	                                                    p.id,
	                                                    p.name,
	                                                    m.id,
	                                                    m.name,
	                                                    p.register_ms,
	                                                    p.name || ' ( ' || m.name || ' )'|| '( ' || p.register_ms || ' )',
							    p.product_active,	                                                    
							    SUM (mg.PROD_LENGTH)

	                                                    FROM product p INNER JOIN manufacture m ON (p.manufacture_id=m.id)
	                                                    LEFT JOIN MANUFACTURE_GROUP mg ON (p.id = mg.product_id)
	                                                    WHERE p.product_type = 0 AND p.product_class = 0 GROUP BY

                                                            p.id,
	                                                    p.name,
	                                                    m.id,
	                                                    m.name,
	                                                    p.register_ms,
	                                                    p.name || ' ( ' || m.name || ' )'|| '( ' || p.register_ms || ' )',
							    p.product_active
;");

            // Step 426 uses plain CREATE PROCEDURE, which fails while a procedure of that name
            // exists, so this drop must come first. In the new body, stock moves run only when
            // in_previous is 0, in the opposite direction to purchases: the old length returns to
            // the old batch and the new length is taken from the new batch. Changing a 3-unit line
            // in batch A to 5 units in batch B adds 3 to A and takes 5 from B. A new line adds 0
            // to batch ID 0 and takes its length from its batch.
            DatabaseUpdater.Instance.AddSQL(425, "DROP PROCEDURE PROC_SELL_MEDICINE;");
            // Compared with 403, this body updates an existing customer's name, document fields
            // and address from the inputs. It stores in_prescription_state on new prescriptions
            // and uses the customer as patient when patient and customer name and address are both
            // equal. If any of those values is NULL, the equality is not true and the earlier
            // rules apply: a named patient without an ID is inserted into CUSTOMER, and no patient
            // name means the customer. A sale on the same date is reused only for an existing
            // customer.
            DatabaseUpdater.Instance.AddSQL(426, @"CREATE PROCEDURE PROC_SELL_MEDICINE(
  IN_SELL_DATE DATE,
  IN_DOCTOR_ID BIGINT,
  IN_CUSTOMER_ID BIGINT,
  IN_CUSTOMER_NAME VARCHAR(256) CHARACTER SET NONE,
  IN_CUSTOMER_DOCUMENT_TYPE INTEGER,
  IN_CUSTOMER_DOCUMENT_NUMBER VARCHAR(100) CHARACTER SET NONE,
  IN_CUSTOMER_DISPATCHER VARCHAR(256) CHARACTER SET NONE,
  IN_CUSTOMER_DOCUMENT_STATE CHAR(2) CHARACTER SET NONE,
  IN_CUSTOMER_ADDRESS VARCHAR(120) CHARACTER SET NONE,
  IN_PRESCRIPTION_ID BIGINT,
  IN_PRESCRIPTION_NUMBER VARCHAR(11) CHARACTER SET NONE,
  IN_PRESCRIPTION_DATE DATE,
  IN_PRESCRIPTION_TYPE INTEGER,
  IN_PRESCRIPTION_USE_TYPE INTEGER,
  IN_MANUFACTURE_GROUP_ID BIGINT,
  IN_MANUFACTURE_GROUP_NUMBER VARCHAR(20) CHARACTER SET NONE,
  IN_PRODUCT_ID BIGINT,
  IN_RSMG_ID BIGINT,
  IN_RSMG_PRODUCT_LENGTH NUMERIC(18, 4),
  IN_RSMG_PRESCRIPTION_LENGTH NUMERIC(18, 4),
  IN_RSMG_PRODUCT_SUB_LENGTH NUMERIC(18, 4),
  IN_RSMG_SUB_MESUARE_TYPE INTEGER,
  IN_PREVIOUS INTEGER,
  IN_PATIENT_ID BIGINT,
  IN_PATIENT_NAME VARCHAR(256) CHARACTER SET NONE,
  IN_PATIENT_ADDRESS VARCHAR(120) CHARACTER SET NONE,
  IN_PRESCRIPTION_STATE VARCHAR(2) CHARACTER SET NONE)
RETURNS(
  OUT_RSMG_ID BIGINT,
  OUT_PRODUCT_ID BIGINT,
  OUT_PRESCRIPTION_ID BIGINT,
  OUT_SELL_DATE DATE,
  OUT_SELL_ID BIGINT,
  OUT_CUSTOMER_ID BIGINT,
  OUT_MANUFACTURE_GROUP_ID BIGINT,
  OUT_MANUFACTURE_GROUP_NUMBER VARCHAR(20) CHARACTER SET NONE,
  OUT_RSMG_PRODUCT_LENGTH NUMERIC(18, 4),
  OUT_PRESCRIPTION_NUMBER VARCHAR(11) CHARACTER SET NONE,
  OUT_CUSTOMER_NAME VARCHAR(256) CHARACTER SET NONE,
  OUT_PRODUCT_NAME VARCHAR(256) CHARACTER SET NONE,
  OUT_OPERATION_TYPE SMALLINT,
  OUT_PRESCRIPTION_STATE VARCHAR(2) CHARACTER SET NONE)
AS
declare variable before_length numeric(15,2);
                                                    declare variable int_new_customer smallint;
                                                    declare variable before_manufacture_group_id bigint;
begin

                                                        int_new_customer = 0;
                                                        before_length = 0;
                                                        before_manufacture_group_id = 0;

                                                        out_sell_date = in_sell_date;
                                                        out_product_id = in_product_id;
                                                        out_manufacture_group_number = in_manufacture_group_number;
                                                        out_rsmg_product_length = in_rsmg_product_length;
                                                        out_customer_name = in_customer_name;
                                                        out_prescription_number = in_prescription_number;
														out_prescription_state = in_prescription_state;
														
                                                        if ((in_customer_id is null) or (in_customer_id = 0)) then
                                                        begin
                                                            insert into customer(name, document_type, document_number, dispatcher, document_state, address)
                                                            values(:out_customer_name, :in_customer_document_type, :in_customer_document_number,
                                                            :in_customer_dispatcher, :in_customer_document_state, :in_customer_address)
                                                            returning id
                                                            into :out_customer_id;

                                                            int_new_customer = 1;
                                                        end
                                                        else
                                                        begin
                                                             update customer set
                                                            name = :in_customer_name, document_type = :in_customer_document_type, document_number = :in_customer_document_number,
                                                            dispatcher = :in_customer_dispatcher, document_state = :in_customer_document_state,address = :in_customer_address
                                                            where id = :in_customer_id;
                                                         
                                                            out_customer_id = in_customer_id;
                                                        end
                                                        
                                                        if ((in_patient_name = in_customer_name) and (in_patient_address = in_customer_address)) then
                                                        begin
                                                             in_patient_id = out_customer_id;
                                                        end
                                                        else
                                                        begin
                                                            if (in_patient_name is not null) then
                                                            begin
                                                                if ((in_patient_id is null) or (in_patient_id = 0)) then
                                                                begin
                                                                    insert into customer(name, address)
                                                                    values(:in_patient_name, :in_patient_address)
                                                                    returning id
                                                                    into :in_patient_id;
                                                                end
                                                            end
                                                            else
                                                            begin
                                                                in_patient_id = out_customer_id;
                                                            end
                                                        end

                                                        if (int_new_customer = 0) then
                                                        begin
                                                            select first 1 id from sell where sell_date = :out_sell_date and customer_id = :out_customer_id
                                                            into :out_sell_id;
                                                        end

                                                        if ((out_sell_id is null) or (out_sell_id = 0)) then
                                                        begin
                                                            insert into sell(top_message_id, customer_id, sell_date)
                                                            values(0, :out_customer_id, :out_sell_date)
                                                            returning id
                                                            into :out_sell_id;
                                                        end

                                                        if ((in_prescription_id is null) or (in_prescription_id = 0)) then
                                                        begin
                                                            insert into prescription(doctor_id, customer_id, prescription_type, prescription_date, number, use_type, patient_id,state)
                                                            values(:in_doctor_id, :out_customer_id, :in_prescription_type, :in_prescription_date, :in_prescription_number,
                                                            :in_prescription_use_type, :in_patient_id, :in_prescription_state)
                                                            returning id
                                                            into :out_prescription_id;
                                                        end
                                                        else
                                                        begin
                                                           out_prescription_id = in_prescription_id;
                                                        end

                                                        if ((in_manufacture_group_id is null) or (in_manufacture_group_id = 0) ) then
                                                        begin

                                                            insert into manufacture_group (number, product_id)
                                                            values (:out_manufacture_group_number, :out_product_id)
                                                            returning id
                                                            into :out_manufacture_group_id;
                                                        end
                                                        else
                                                        begin

                                                            out_manufacture_group_id = in_manufacture_group_id;
                                                        end

                                                        if ((in_rsmg_id is null) or (in_rsmg_id = 0) ) then
                                                        begin
                                                            insert into rel_sell_manufacture_group(manufacture_group_id, sell_id, prescription_id, prod_length, sub_length,
                                                            sub_measure_type, prod_prescription_length, previous)
                                                            values(:out_manufacture_group_id, :out_sell_id, :out_prescription_id ,:out_rsmg_product_length, :in_rsmg_product_sub_length,
                                                            :in_rsmg_sub_mesuare_type, :in_rsmg_prescription_length, :in_previous)
                                                            returning id
                                                            into :out_rsmg_id;
                                                            
                                                        end
                                                        else
                                                        begin
                                                            select prod_length,manufacture_group_id from rel_sell_manufacture_group where id = :in_rsmg_id
                                                            into :before_length,:before_manufacture_group_id;

                                                            update rel_sell_manufacture_group set
                                                            sell_id = :out_sell_id, manufacture_group_id = :out_manufacture_group_id, prod_length = :out_rsmg_product_length,prod_prescription_length = :in_rsmg_prescription_length, previous = :in_previous
                                                            where id = :in_rsmg_id;

                                                            out_rsmg_id = in_rsmg_id;
                                                        end

                                                        if (in_previous = 0) then
                                                        begin
                                                            update manufacture_group set prod_length = prod_length  +  :before_length
                                                            where id = :before_manufacture_group_id;
                                                            update manufacture_group set prod_length = prod_length - :out_rsmg_product_length 
                                                            where id = :out_manufacture_group_id;
                                                        end

                                                        select name from product where id = :out_product_id
                                                        into :out_product_name;

                                                        out_operation_type = 2;

                                                        suspend;
                                                    end;"
);
            // The stock procedure is dropped and created again from the V4 script with no view
            // change in between. The same V4 script is loaded again at 491, 707, 716, 724, 833,
            // 847 and 859.
            DatabaseUpdater.Instance.AddSQL(427, "DROP PROCEDURE PROC_UPDATE_STOCK;");
            DatabaseUpdater.Instance.AddSQLFromRes(428, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_UPDATE_STOCK_V4.sql");

            // DOSAGE_MIN and DOSAGE_MAX start as NUMERIC(13,4) and are widened to NUMERIC(18,9) at
            // 886 and 887.
            DatabaseUpdater.Instance.AddSQL(429, "ALTER TABLE PRODUCT ADD DOSAGE_MIN NUMERIC(13, 4);");
            DatabaseUpdater.Instance.AddSQL(430, "ALTER TABLE PRODUCT ADD DOSAGE_MAX NUMERIC(13, 4);");
            // The table text carries \r\n line breaks, which are plain whitespace to Firebird.
            // Every column except the generated ID must be supplied on insert, and REL_TYPE joins
            // that list at 434.
            DatabaseUpdater.Instance.AddSQL(431, "CREATE TABLE REL_BOOK_MAN_GROUP (\r\n                                                      ID BIGINT NOT NULL,\r\n                                                      COVISA_BOOK_ID BIGINT NOT NULL,\r\n                                                      MANUFACTURE_GROUP_ID BIGINT NOT NULL,\r\n                                                      PROD_LENGTH DECIMAL(13,4) NOT NULL,\r\n                                                      MEASURE_TYPE SMALLINT NOT NULL,\r\n                                                      LAST_REF SMALLINT NOT NULL\r\n                                                    );");
            // ADD PRIMARY KEY without a constraint name makes Firebird generate one, so any later
            // statement that names this constraint has to look that name up first.
            DatabaseUpdater.Instance.AddSQL(432, "ALTER TABLE REL_BOOK_MAN_GROUP ADD PRIMARY KEY (ID);");
            // Fills REL_BOOK_MAN_GROUP.ID from the shared GENERAL_GENERATOR_ID whenever an insert
            // leaves it NULL.
            DatabaseUpdater.Instance.AddSQL(433, @"CREATE TRIGGER TRIG_REL_BOOK_MAN_GROUP_GEN FOR REL_BOOK_MAN_GROUP
                                                   ACTIVE BEFORE INSERT
                                                   POSITION 0
                                                   AS
                                                   BEGIN
                                                     IF(NEW.ID IS NULL) THEN NEW.ID = GEN_ID(GENERAL_GENERATOR_ID,1);
                                                   END");
            // REL_TYPE is NOT NULL with no default, so every insert after this step has to supply
            // it.
            DatabaseUpdater.Instance.AddSQL(434, "ALTER TABLE REL_BOOK_MAN_GROUP ADD REL_TYPE SMALLINT NOT NULL;");
            // Widens the column added at 390 from 32-bit INTEGER to 64-bit BIGINT. Every INTEGER
            // value fits in BIGINT, so the stored data is kept.
            DatabaseUpdater.Instance.AddSQL(435, "ALTER TABLE DRUGSTORE ALTER RT_EMPLOYEE_ID TYPE BIGINT;");

            // SEND_BLOCKED is a nullable DATE, so SENDER rows read NULL until it is set.
            DatabaseUpdater.Instance.AddSQL(436, "ALTER TABLE SENDER ADD SEND_BLOCKED DATE;");

            //Efeuta Update nas view do sngpc10
            DatabaseUpdater.Instance.AddSQL(437, "DROP VIEW VW_PURCHASE_MEDICINE");
            // Each view from 437 to 466 follows the same pair of steps: DROP VIEW under its name,
            // then creation from a resource of the same name. The name is therefore free when the
            // script runs.
            DatabaseUpdater.Instance.AddSQLFromRes(438, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PURCHASE_MEDICINE.sql");

            DatabaseUpdater.Instance.AddSQL(439, "DROP VIEW VW_SELL_MEDICINE");
            DatabaseUpdater.Instance.AddSQLFromRes(440, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_SELL_MEDICINE.sql");

            DatabaseUpdater.Instance.AddSQL(441, "DROP VIEW VW_LOST_MEDICINE");
            DatabaseUpdater.Instance.AddSQLFromRes(442, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_LOST_MEDICINE.sql");

            DatabaseUpdater.Instance.AddSQL(443, "DROP VIEW VW_TRANSFER_MEDICINE");
            DatabaseUpdater.Instance.AddSQLFromRes(444, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_TRANSFER_MEDICINE.sql");

            DatabaseUpdater.Instance.AddSQL(445, "DROP VIEW VW_PURCHASE_CHEMISTRY");
            DatabaseUpdater.Instance.AddSQLFromRes(446, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PURCHASE_CHEMISTRY.sql");

            DatabaseUpdater.Instance.AddSQL(447, "DROP VIEW VW_SELL_CHEMISTRY");
            DatabaseUpdater.Instance.AddSQLFromRes(448, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_SELL_CHEMISTRY.sql");

            DatabaseUpdater.Instance.AddSQL(449, "DROP VIEW VW_LOST_CHEMISTRY");
            DatabaseUpdater.Instance.AddSQLFromRes(450, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_LOST_CHEMISTRY.sql");

            DatabaseUpdater.Instance.AddSQL(451, "DROP VIEW VW_TRANSFER_CHEMISTRY");
            DatabaseUpdater.Instance.AddSQLFromRes(452, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_TRANSFER_CHEMISTRY.sql");

            DatabaseUpdater.Instance.AddSQL(453, "DROP VIEW VW_BMPO");
            // The BMPO and BSPO views and their _LOST views are rebuilt again at 680 to 687 and
            // 740 to 747, and the BMPO pair once more at 860 to 863, each time from a
            // higher-numbered script.
            DatabaseUpdater.Instance.AddSQLFromRes(454, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_BMPO.sql");

            DatabaseUpdater.Instance.AddSQL(455, "DROP VIEW VW_BMPO_LOST");
            DatabaseUpdater.Instance.AddSQLFromRes(456, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_BMPO_LOST.sql");

            DatabaseUpdater.Instance.AddSQL(457, "DROP VIEW VW_BSPO");
            DatabaseUpdater.Instance.AddSQLFromRes(458, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_BSPO.sql");

            DatabaseUpdater.Instance.AddSQL(459, "DROP VIEW VW_BSPO_LOST");
            DatabaseUpdater.Instance.AddSQLFromRes(460, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_BSPO_LOST.sql");

            DatabaseUpdater.Instance.AddSQL(461, "DROP VIEW VW_RMNR");
            DatabaseUpdater.Instance.AddSQLFromRes(462, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_RMNR.sql");

            DatabaseUpdater.Instance.AddSQL(463, "DROP VIEW VW_RMP_MEDICINE");
            // VW_RMP_MEDICINE and VW_RMP_CHEMISTRY are rebuilt again at 648 to 651 from their V2
            // scripts.
            DatabaseUpdater.Instance.AddSQLFromRes(464, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_RMP_MEDICINE.sql");

            DatabaseUpdater.Instance.AddSQL(465, "DROP VIEW VW_RMP_CHEMISTRY");
            DatabaseUpdater.Instance.AddSQLFromRes(466, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_RMP_CHEMISTRY.sql");


            // This method is registered under 467 and 468 here and again under 611. Each
            // registration is a separate numbered step.
            DatabaseUpdater.Instance.AddMethod(467, FixNullInventoryError);
            DatabaseUpdater.Instance.AddMethod(468, FixNullInventoryError);
            // Registered right after the two registrations at 467 and 468, before VW_CHEMISTRY is
            // rebuilt at 470 and 471.
            DatabaseUpdater.Instance.AddMethod(469, FixEqualsDateInventoryError);
        

            DatabaseUpdater.Instance.AddSQL(470, "DROP VIEW VW_CHEMISTRY");
            // VW_CHEMISTRY is rebuilt many more times later (669, 709, 718, 726, 832, 846, 858,
            // 903), each time right after its own DROP.
            DatabaseUpdater.Instance.AddSQLFromRes(471, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_CHEMISTRY.sql");

            // Three method steps in a row. FixDuplicatedCustomer is registered again at 782;
            // FixDuplicatedDoctor appears only here.
            DatabaseUpdater.Instance.AddMethod(472, FixPreviousInventory);
            DatabaseUpdater.Instance.AddMethod(473, FixDuplicatedCustomer);
            DatabaseUpdater.Instance.AddMethod(474, FixDuplicatedDoctor);

            /**
              * Recrição das views do sngpc10
              */

            DatabaseUpdater.Instance.AddSQL(475, "DROP VIEW VW_PROD_CHEMISTRY_MANUFACTURE");
            // VW_PROD_CHEMISTRY_MANUFACTURE is rebuilt from V2 at 581 and from V3 at 673, each
            // time after its DROP.
            DatabaseUpdater.Instance.AddSQLFromRes(476, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PROD_CHEMISTRY_MANUFACTURE.sql");

            // Adds PRODUCT.prod_length. Step 478 fills it and 479 installs the trigger script. The
            // column must exist for both, and the fill runs before the trigger, so existing
            // products get a value from the SQL alone.
            DatabaseUpdater.Instance.AddSQL(477, "ALTER TABLE PRODUCT ADD prod_length DECIMAL(13, 4)");
            // Sets each product's prod_length to the sum of its batches' PROD_LENGTH. COALESCE
            // turns the NULL for a product with no batch into 0: batches of 4 and 6 give 10, and
            // no batches give 0. The correlated subquery is evaluated per product row.
            DatabaseUpdater.Instance.AddSQL(478, " UPDATE PRODUCT  SET prod_length = COALESCE(                               (SELECT SUM(PROD_LENGTH)                                FROM MANUFACTURE_GROUP                                WHERE PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID),0); ");
            DatabaseUpdater.Instance.AddSQLFromRes(479, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.TRIG_UPDATE_PRODUCT_LENGTH.sql");

            #region Recriação para o SNGPC 10.29

            // Every inventory that exists at step 481 gets INVENTORY_TYPE 10, so none is left
            // NULL. Later inserts carry whatever type they supply.
            DatabaseUpdater.Instance.AddSQL(480, "ALTER TABLE INVENTORY ADD INVENTORY_TYPE SMALLINT");
            DatabaseUpdater.Instance.AddSQL(481, "UPDATE INVENTORY SET INVENTORY_TYPE=10");

            // Steps 482 to 487 give inventory lines a STOCK_LENGTH and PREVIOUS like the movement
            // relation tables, plus JUSTIFY as a UTF8 text BLOB and two type columns. All are
            // nullable. INVENTORY gets TOP_MESSAGE_ID at 483.
            DatabaseUpdater.Instance.AddSQL(482, "ALTER TABLE REL_INVENTORY_MANUFACTURE_GROUP ADD STOCK_LENGTH DECIMAL(13, 4)");
            DatabaseUpdater.Instance.AddSQL(483, "ALTER TABLE INVENTORY ADD TOP_MESSAGE_ID BIGINT");

            DatabaseUpdater.Instance.AddSQL(484, "ALTER TABLE REL_INVENTORY_MANUFACTURE_GROUP ADD PREVIOUS SMALLINT");
            DatabaseUpdater.Instance.AddSQL(485, "ALTER TABLE REL_INVENTORY_MANUFACTURE_GROUP ADD JUSTIFY BLOB SUB_TYPE TEXT character set utf8");
            DatabaseUpdater.Instance.AddSQL(486, "ALTER TABLE REL_INVENTORY_MANUFACTURE_GROUP ADD OPERATION_TYPE SMALLINT");
            DatabaseUpdater.Instance.AddSQL(487, "ALTER TABLE REL_INVENTORY_MANUFACTURE_GROUP ADD MOVIMENTATION_TYPE SMALLINT");

            // Another round of drop procedure, drop view, create view, create procedure (488 to
            // 491), this time moving to VW_MEDICINE_V2 and PROC_UPDATE_STOCK_V4.
            DatabaseUpdater.Instance.AddSQL(488, "DROP procedure PROC_UPDATE_STOCK");

            DatabaseUpdater.Instance.AddSQL(489, "DROP VIEW VW_MEDICINE");
            DatabaseUpdater.Instance.AddSQLFromRes(490, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_MEDICINE_V2.sql");

            DatabaseUpdater.Instance.AddSQLFromRes(491, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_UPDATE_STOCK_V4.sql");

            // VW_PRODUCT_MANUFACTURE is rebuilt here from V1 and later from V2 (507), V3 (558), V4
            // (560) and an inline definition (532), each after a DROP.
            DatabaseUpdater.Instance.AddSQL(492, "DROP VIEW VW_PRODUCT_MANUFACTURE");
            DatabaseUpdater.Instance.AddSQLFromRes(493, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PRODUCT_MANUFACTURE_V1.sql");

            // The inventory procedure (494) and its REMOVE script (496) sit around the sell
            // procedure V8 at 495.
            DatabaseUpdater.Instance.AddSQLFromRes(494, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_INVENTORY_MEDICINE.sql");

            DatabaseUpdater.Instance.AddSQLFromRes(495, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_SELL_MEDICINE_V8.sql");

            DatabaseUpdater.Instance.AddSQLFromRes(496, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_INVENTORY_MEDICNE_REMOVE.sql");

            // Three static DataMovimentationUtils methods from the Psicotropicos library are
            // registered as 497, 498 and 499 in this order. The same three are registered again as
            // 510 to 512, after the PROD_LENGTH_ANVISA and view changes. RecalcStock alone also
            // recurs at 522, 546, 612 and 797.
            DatabaseUpdater.Instance.AddMethod(497, Caldazo.Psicotropicos.Lib.Utils.DataMovimentationUtils.RemoveOldCorrections);

            DatabaseUpdater.Instance.AddMethod(498, Caldazo.Psicotropicos.Lib.Utils.DataMovimentationUtils.RecalcStock);

            DatabaseUpdater.Instance.AddMethod(499, Caldazo.Psicotropicos.Lib.Utils.DataMovimentationUtils.AdjustmentMovimentationsBetweenInventories);

            // Widens COMPANY.LICENCE to VARCHAR(255). Firebird only lets a VARCHAR grow this way,
            // so every stored value still fits.
            DatabaseUpdater.Instance.AddSQL(500, "ALTER TABLE COMPANY ALTER LICENCE TYPE VARCHAR(255);");

            // Loads the V2 script for VW_BMPO_LOST, between the stock methods above and the
            // JUSTIFY fill at 502.
            DatabaseUpdater.Instance.AddSQLFromRes(501, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_BMPO_LOST_V2.sql");

            // The UPDATE has no WHERE clause, so every inventory line, including any that already
            // had text, gets the same JUSTIFY phrase.
            DatabaseUpdater.Instance.AddSQL(502, "UPDATE rel_inventory_manufacture_group SET justify = 'Ajuste de inventario'");

            #endregion


            // Step 503 adds PROD_LENGTH_ANVISA, 504 installs the V2 length trigger script, and 505
            // fills the column from the batches' PROD_LENGTH_ANVISA, turning NULL into 0 with
            // COALESCE, by the same rule as 478.
            DatabaseUpdater.Instance.AddSQL(503, "ALTER TABLE PRODUCT ADD PROD_LENGTH_ANVISA NUMERIC(13, 4)");
            DatabaseUpdater.Instance.AddSQLFromRes(504, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.TRIG_UPDATE_PRODUCT_LENGTH_V2.sql");
            // Batches holding 2.5 and 1.5 give the product 4, and a product with no batch gets 0.
            DatabaseUpdater.Instance.AddSQL(505, @"UPDATE PRODUCT SET prod_length_anvisa  = COALESCE(
                                                    ( SELECT SUM(PROD_LENGTH_ANVISA) 
                                                      FROM MANUFACTURE_GROUP
                                                      WHERE  PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID                
                                                    ),0);");


            // VW_PRODUCT_MANUFACTURE and VW_RMNR are each dropped before their V2 scripts. VW_RMNR
            // is rebuilt again at 665, 690, 907 and, without a drop, at 905.
            DatabaseUpdater.Instance.AddSQL(506, "DROP VIEW VW_PRODUCT_MANUFACTURE");
            DatabaseUpdater.Instance.AddSQLFromRes(507, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PRODUCT_MANUFACTURE_V2.sql");

            DatabaseUpdater.Instance.AddSQL(508, "DROP VIEW VW_RMNR");
            DatabaseUpdater.Instance.AddSQLFromRes(509, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_RMNR_V2.sql");

            // The second registration of the three DataMovimentationUtils steps first used at 497
            // to 499.
            DatabaseUpdater.Instance.AddMethod(510, Caldazo.Psicotropicos.Lib.Utils.DataMovimentationUtils.RemoveOldCorrections);

            DatabaseUpdater.Instance.AddMethod(511, Caldazo.Psicotropicos.Lib.Utils.DataMovimentationUtils.RecalcStock);

            DatabaseUpdater.Instance.AddMethod(512, Caldazo.Psicotropicos.Lib.Utils.DataMovimentationUtils.AdjustmentMovimentationsBetweenInventories);

            // Removes the constraint from 391, so two employees may share an EMAIL again.
            DatabaseUpdater.Instance.AddSQL(513, "ALTER TABLE EMPLOYEE DROP CONSTRAINT UQ_EMPLOYEE;");

            // The chemistry movement procedures are loaded in the order transfer, lost, sell,
            // purchase. Their REMOVE scripts follow at 518 to 521, and RecalcStock comes at 522.
            DatabaseUpdater.Instance.AddSQLFromRes(514, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_TRANSFER_CHEMISTRY_V1.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(515, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_LOST_CHEMISTRY_V1.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(516, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_SELL_CHEMISTRY_V1.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(517, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_PURCHASE_CHEMISTRY_V1.sql");


            //REMOVE PROCEDURES
            DatabaseUpdater.Instance.AddSQLFromRes(518, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_PURCHASE_CHEMISTRY_REMOVE.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(519, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_SELL_CHEMISTRY_REMOVE.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(520, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_LOST_CHEMISTRY_REMOVE.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(521, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_TRANSFER_CHEMISTRY_REMOVE.sql");

            // RecalcStock runs as a step after all eight chemistry procedure scripts of 514 to
            // 521.
            DatabaseUpdater.Instance.AddMethod(522, Caldazo.Psicotropicos.Lib.Utils.DataMovimentationUtils.RecalcStock);


            // Three drop-then-create pairs follow: sell chemistry remove, sell chemistry and sell
            // medicine. Each drop frees its name before its resource script is loaded.
            DatabaseUpdater.Instance.AddSQL(523, "DROP PROCEDURE PROC_SELL_CHEMISTRY_REMOVE;");
            DatabaseUpdater.Instance.AddSQLFromRes(524, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_SELL_CHEMISTRY_REMOVE_V2.sql");

            DatabaseUpdater.Instance.AddSQL(525, "DROP PROCEDURE PROC_SELL_CHEMISTRY;");
            DatabaseUpdater.Instance.AddSQLFromRes(526, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_SELL_CHEMISTRY_V2.sql");

            DatabaseUpdater.Instance.AddSQL(527, "DROP PROCEDURE PROC_SELL_MEDICINE;");
            DatabaseUpdater.Instance.AddSQLFromRes(528, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_SELL_MEDICINE_V9.sql");

            // ManufactureGroup.ResetCache, a static method of the data-object library, is
            // registered as a step here and again at 566.
            DatabaseUpdater.Instance.AddMethod(529, Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup.ResetCache);

            // BAR_CODE is a nullable VARCHAR(13). The views at 532 and 534 wrap it in COALESCE so
            // that a missing code does not turn FULL_NAME into NULL.
            DatabaseUpdater.Instance.AddSQL(530, "ALTER TABLE PRODUCT ADD BAR_CODE VARCHAR(13)");

            // Frees the name for the inline definition at 532.
            DatabaseUpdater.Instance.AddSQL(531, "DROP VIEW VW_PRODUCT_MANUFACTURE;");
            // Lists every product of any type or class, with no join to batches. PRODUCT_LENGTH
            // and PRODUCT_LENGTH_ANVISA come straight from the PRODUCT columns filled at 478 and
            // 505. NAME reads 'product - manufacturer'. FULL_NAME ends with '(' ||
            // coalesce(bar_code,'') || ' )', so product 'A', maker 'B', register '123' and no bar
            // code give 'A ( B )( 123 )( )'.
            DatabaseUpdater.Instance.AddSQL(532, @"CREATE VIEW VW_PRODUCT_MANUFACTURE(
                                                PRODUCT_ID,
                                                PRODUCT_NAME,
                                                MANUFACTURE_ID,
                                                MANUFACTURE_NAME,
                                                NAME,
                                                CODE_DCB,
                                                REGISTER_MS,
                                                FULL_NAME,
                                                PRODUCT_ACTIVE,
                                                PRODUCT_CLASS,
                                                PRODUCT_LENGTH,
                                                PRODUCT_LENGTH_ANVISA,
                                                PRODUCT_TYPE,
                                                BAR_CODE)
                                            AS
                                            SELECT 
                                            p.id,
                                            p.name,
                                            m.id,
                                            m.name,
                                            p.name || ' - ' || m.name,
                                            P.CODE_DCB,	                                                
                                            p.register_ms,
                                            p.name || ' ( ' || m.name || ' )'|| '( ' || p.register_ms || ' )' || '(' || coalesce(p.bar_code, '') || ' )',
                                            p.product_active,
                                            p.product_class,
                                            p.prod_length,
                                            p.prod_length_anvisa,
                                            p.product_type,
                                            P.bar_code

                                            FROM product p INNER JOIN manufacture m ON (p.manufacture_id=m.id);" );

            // Frees the medicine list view name for 534.
            DatabaseUpdater.Instance.AddSQL(533, "DROP VIEW VW_PROD_MEDICINE_MANUFACTURE;");
            // Adds the same bar-code suffix as 532 to FULL_NAME and to the matching GROUP BY
            // expression. Unlike 532, this view still sums batch PROD_LENGTH instead of reading
            // PRODUCT.prod_length.
            DatabaseUpdater.Instance.AddSQL(534, @"CREATE VIEW VW_PROD_MEDICINE_MANUFACTURE(
                                                                PRODUCT_ID,
                                                                PRODUCT_NAME,
                                                                MANUFACTURE_ID,
                                                                MANUFACTURE_NAME,
                                                                REGISTER_MS,
                                                                FULL_NAME,
                                                                PRODUCT_ACTIVE,
                                                                PRODUCT_LENGTH)
                                                            AS
                                                            SELECT
			                                                    p.id,
			                                                    p.name,
			                                                    m.id,
			                                                    m.name,
			                                                    p.register_ms,
                                                                    p.name || ' ( ' || m.name || ' )'|| '( ' || p.register_ms || ' )' || '(' || coalesce(p.bar_code, '') || ' )',
									    p.product_active,				                                                    
									    SUM (mg.PROD_LENGTH)

			                                                    FROM product p INNER JOIN manufacture m ON (p.manufacture_id=m.id)
			                                                    LEFT JOIN MANUFACTURE_GROUP mg ON (p.id = mg.product_id)
			                                                    WHERE p.product_type = 0 AND p.product_class = 0 GROUP BY

                                                            p.id,
			                                                    p.name,
			                                                    m.id,
			                                                    m.name,
			                                                    p.register_ms,
                                                                    p.name || ' ( ' || m.name || ' )'|| '( ' || p.register_ms || ' )' || '(' || coalesce(p.bar_code, '') || ' )',
									    p.product_active
                                                        ;");

            // Another drop and reload of the sell chemistry procedure, now from V3.
            DatabaseUpdater.Instance.AddSQL(535, "DROP PROCEDURE PROC_SELL_CHEMISTRY;");
            DatabaseUpdater.Instance.AddSQLFromRes(536, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_SELL_CHEMISTRY_V3.sql");

            // SERIAL_NUMBER is VARCHAR(30). Step 538 sets every existing ticket to '00000', so
            // none stays NULL.
            DatabaseUpdater.Instance.AddSQL(537, "ALTER TABLE TICKET_SALE ADD SERIAL_NUMBER VARCHAR(30);");

            DatabaseUpdater.Instance.AddSQL(538, "UPDATE TICKET_SALE SET SERIAL_NUMBER='00000';");


            // The purchase procedure script V6 is loaded after SERIAL_NUMBER exists and has been
            // filled.
            DatabaseUpdater.Instance.AddSQLFromRes(539, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_PURCHASE_MEDICNE_V6.sql");

            // Lists each distinct SERIAL_NUMBER among tickets with OPERATION_TYPE 1, with GROUP BY
            // removing duplicates. Right after 538 every ticket holds '00000', so the view returns
            // one row. It is replaced at 549 and 550.
            DatabaseUpdater.Instance.AddSQL(540, @"CREATE VIEW VW_SERIAL_TICKET_SALE(SERIAL_NUMBER) AS 
                                                               SELECT SERIAL_NUMBER 
                                                               FROM TICKET_SALE
                                                               WHERE OPERATION_TYPE = 1  
                                                               GROUP BY SERIAL_NUMBER");

            // Inventory chemistry procedure and its REMOVE script, loaded before VW_CHEMISTRY is
            // rebuilt from V2.
            DatabaseUpdater.Instance.AddSQLFromRes(541, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_INVENTORY_CHEMISTRY.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(542, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_INVENTORY_CHEMISTRY_REMOVE.sql");

            DatabaseUpdater.Instance.AddSQL(543, "DROP VIEW VW_CHEMISTRY");
            DatabaseUpdater.Instance.AddSQLFromRes(544, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_CHEMISTRY_V2.sql");

            // RemoveOldCorrections and then RecalcStock run after the new VW_CHEMISTRY, in the
            // same order as 497 and 498.
            DatabaseUpdater.Instance.AddMethod(545, Caldazo.Psicotropicos.Lib.Utils.DataMovimentationUtils.RemoveOldCorrections);

            DatabaseUpdater.Instance.AddMethod(546, Caldazo.Psicotropicos.Lib.Utils.DataMovimentationUtils.RecalcStock);

            //desfazendo a mudança do serial_number em fevereiro de 2017

            DatabaseUpdater.Instance.AddSQL(547, @"select * from update_table");
            // Only tickets with OPERATION_TYPE 2 are set back to '00000'; others keep whatever
            // serial they hold.
            DatabaseUpdater.Instance.AddSQL(548, "UPDATE TICKET_SALE SET SERIAL_NUMBER='00000' WHERE OPERATION_TYPE = 2;");
            DatabaseUpdater.Instance.AddSQL(549, "DROP VIEW VW_SERIAL_TICKET_SALE");
            // The new view drops the type filter and returns each distinct pair of serial and
            // operation type. Tickets ('00000',1), ('00000',2) and ('123',1) give three rows.
            DatabaseUpdater.Instance.AddSQL(550, @"CREATE VIEW VW_SERIAL_TICKET_SALE(SERIAL_NUMBER, OPERATION_TYPE) AS
                                                               SELECT SERIAL_NUMBER, OPERATION_TYPE 
                                                               FROM TICKET_SALE
                                                               GROUP BY SERIAL_NUMBER, OPERATION_TYPE");

            // Frees the transfer medicine procedure name before the V5 script is loaded.
            DatabaseUpdater.Instance.AddSQL(551, "DROP PROCEDURE PROC_TRANSFER_MEDICINE;");
            DatabaseUpdater.Instance.AddSQLFromRes(552, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_TRANSFER_MEDICINE_V5.sql");

            // SUPPLIER.OBSERVATION is a UTF8 text BLOB and nullable.
            DatabaseUpdater.Instance.AddSQL(553, "ALTER TABLE SUPPLIER ADD OBSERVATION BLOB SUB_TYPE TEXT character set utf8");

            DatabaseUpdater.Instance.AddSQL(554, "SELECT * FROM UPDATE_TABLE");

            // The purchase chemistry procedure is dropped and reloaded from V2.
            DatabaseUpdater.Instance.AddSQL(555, "DROP PROCEDURE PROC_PURCHASE_CHEMISTRY;");
            DatabaseUpdater.Instance.AddSQLFromRes(556, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_PURCHASE_CHEMISTRY_V2.sql");

            // VW_PRODUCT_MANUFACTURE is dropped and rebuilt twice in a row, first from V3 and then
            // from V4. Only the V4 definition is left after 560.
            DatabaseUpdater.Instance.AddSQL(557, "DROP VIEW VW_PRODUCT_MANUFACTURE;");
            DatabaseUpdater.Instance.AddSQLFromRes(558, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PRODUCT_MANUFACTURE_V3.sql");

            DatabaseUpdater.Instance.AddSQL(559, "DROP VIEW VW_PRODUCT_MANUFACTURE;");
            DatabaseUpdater.Instance.AddSQLFromRes(560, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PRODUCT_MANUFACTURE_V4.sql");

            // TRIG_PRODUCT_CLASS is dropped before the class and LIST updates at 562 and 563, so
            // it cannot fire on those rows.
            DatabaseUpdater.Instance.AddSQL(561, "DROP TRIGGER TRIG_PRODUCT_CLASS");
            //Atualiza as classes de produto, para produto antibiotico
            DatabaseUpdater.Instance.AddSQL(562, @" EXECUTE BLOCK
                                                                AS
                                                                    DECLARE VARIABLE PROD_ID BIGINT;
                                                                BEGIN
                                                                    FOR SELECT P.ID
                                                                    FROM PRODUCT P INNER JOIN
                                                                    (SELECT * FROM PRODUCT WHERE PRODUCT_TYPE = 1 AND LIST = 1000) P2
                                                                    ON P.CODE_DCB = P2.CODE_DCB
                                                                    WHERE P.PRODUCT_TYPE = 0
                                                                    INTO :PROD_ID
                                                                    DO
                                                                    BEGIN
                                                                        UPDATE PRODUCT SET PRODUCT_CLASS = 1 WHERE ID = :PROD_ID;
                                                                    END
                                                                END");
            // Runs after the block at 562, which finds type-1 products by LIST = 1000; resetting
            // LIST first would leave that block nothing to match. The block gives PRODUCT_CLASS 1
            // to every type-0 product whose CODE_DCB equals that of such a product, and a product
            // matched by several rows is simply set to 1 again. After both steps, no product keeps
            // LIST 1000.
            DatabaseUpdater.Instance.AddSQL(563, "UPDATE PRODUCT SET LIST = 0 WHERE LIST = 1000");
            DatabaseUpdater.Instance.AddSQL(564, "DROP VIEW VW_PROD_ANTIBIOTICS_MANUFACTURE;");
            // Rebuilds the antibiotics product view after the class changes that decide which
            // products have class 1.
            DatabaseUpdater.Instance.AddSQLFromRes(565, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PROD_ANTIBIOTICS_MANUFACTURE.sql");


            // ResetCache is registered again after the product class changes.
            DatabaseUpdater.Instance.AddMethod(566, Caldazo.Psicotropicos.Lib.DataObjects.ManufactureGroup.ResetCache);

            DatabaseUpdater.Instance.AddSQL(567, "DROP VIEW VW_DOCTOR");
            // FULL_NAME reads 'NAME ( COUNCIL-STATE REGISTER)': name 'X', council 'C', state 'ST'
            // and register '123' give 'X ( C-ST 123)'. A NULL in any part makes FULL_NAME NULL.
            DatabaseUpdater.Instance.AddSQL(568, @"CREATE VIEW VW_DOCTOR(ID, NAME, FULL_NAME, PROFESSIONAL_CONCIL)
                                                                                    AS
                                                                                     SELECT
                                                                                    ID,
                                                                                    NAME,
                                                                                    NAME || ' ( ' || PROFESSIONAL_CONCIL ||'-' || CONCIL_STATE ||  ' '|| PROFESSIONAL_REGISTER || ')' AS FULL_NAME,
                                                                                    PROFESSIONAL_CONCIL

                                                                                    FROM DOCTOR;");

            // OP, TICKET_SALE_ID and PRESCRIPTION_ID are NOT NULL with DEFAULT 0, so an insert
            // that omits them stores 0 instead of NULL. ID gets its own generator,
            // OPERATION_ID_GEN, at 571, not the shared one.
            DatabaseUpdater.Instance.AddSQL(569, @" CREATE TABLE OPERATION (
                                                    ID BIGINT NOT NULL,
                                                    OP INTEGER DEFAULT 0 NOT NULL,
                                                    TICKET_SALE_ID BIGINT DEFAULT 0 NOT NULL,
                                                    PRESCRIPTION_ID BIGINT DEFAULT 0 NOT NULL,
                                                    OPERATION_DATE TIMESTAMP DEFAULT '00:00:00');");

            DatabaseUpdater.Instance.AddSQL(570, "ALTER TABLE OPERATION ADD PRIMARY KEY (ID);");
            DatabaseUpdater.Instance.AddSQL(571, @"CREATE GENERATOR OPERATION_ID_GEN 
                                                     
                                                    " );

            // With the generator at 0, the first GEN_ID(OPERATION_ID_GEN, 1) in the trigger at 573
            // returns 1.
            DatabaseUpdater.Instance.AddSQL(572, @"SET GENERATOR OPERATION_ID_GEN TO 0");

            // Fills OPERATION.ID from its own generator only when an insert leaves it NULL.
            DatabaseUpdater.Instance.AddSQL(573, @" CREATE TRIGGER BI_OPERATION_ID FOR OPERATION
                                                    ACTIVE BEFORE INSERT POSITION 0
                                                    AS
                                                    BEGIN
                                                        IF (NEW.ID IS NULL) THEN
                                                            NEW.ID = GEN_ID(OPERATION_ID_GEN, 1);
                                                    END");

            // Steps 574 to 577 add OPERATION_ID to the four movement relation tables, and 578 adds
            // INVENTORY_ID to OPERATION. CreateOperations is registered at 579, after all of these
            // columns exist.
            DatabaseUpdater.Instance.AddSQL(574, @"ALTER TABLE REL_PURCHASE_MANUFACTURE_GROUP ADD OPERATION_ID BIGINT;");
            DatabaseUpdater.Instance.AddSQL(575, @"ALTER TABLE REL_SELL_MANUFACTURE_GROUP ADD OPERATION_ID BIGINT;");
            DatabaseUpdater.Instance.AddSQL(576, @"ALTER TABLE REL_LOST_MANUFACTURE_GROUP ADD OPERATION_ID BIGINT;");
            DatabaseUpdater.Instance.AddSQL(577, @"ALTER TABLE REL_TRANSFER_MANUFACTURE_GROUP ADD OPERATION_ID BIGINT;");
            DatabaseUpdater.Instance.AddSQL(578, "ALTER TABLE OPERATION ADD INVENTORY_ID BIGINT;");

            DatabaseUpdater.Instance.AddMethod(579, CreateOperations);

            DatabaseUpdater.Instance.AddSQL(580, "DROP VIEW VW_PROD_CHEMISTRY_MANUFACTURE;");
            DatabaseUpdater.Instance.AddSQLFromRes(581, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PROD_CHEMISTRY_MANUFACTURE_V2.sql");

            // MEDICINE_MEASURE_TYPE is NOT NULL DEFAULT 1 and IS_EXTENDED_USE is NOT NULL DEFAULT
            // 0, so existing batches read 1 and existing sell lines read 0.
            DatabaseUpdater.Instance.AddSQL(582, "ALTER TABLE MANUFACTURE_GROUP ADD MEDICINE_MEASURE_TYPE INTEGER DEFAULT 1 NOT NULL;");
            DatabaseUpdater.Instance.AddSQL(583, "ALTER TABLE REL_SELL_MANUFACTURE_GROUP ADD IS_EXTENDED_USE INTEGER DEFAULT 0 NOT NULL;");

            // Both sell views are rebuilt from V2 after the new columns exist.
            DatabaseUpdater.Instance.AddSQL(584, "DROP VIEW VW_SELL_MEDICINE;");
            DatabaseUpdater.Instance.AddSQLFromRes(585, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_SELL_MEDICINE_V2.sql");

            DatabaseUpdater.Instance.AddSQL(586, "DROP VIEW VW_SELL_CHEMISTRY;");
            DatabaseUpdater.Instance.AddSQLFromRes(587, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_SELL_CHEMISTRY_V2.sql");

            // NAME is quoted. BIRTHDAY is NOT NULL, so every patient insert has to supply a date.
            DatabaseUpdater.Instance.AddSQL(588, @"CREATE TABLE PATIENT (
                                                                  ID BIGINT NOT NULL,
                                                                  ""NAME"" VARCHAR(200) NOT NULL,
                                                                  BIRTHDAY DATE NOT NULL);");

            DatabaseUpdater.Instance.AddSQL(589, @"ALTER TABLE PATIENT ADD PRIMARY KEY (ID);");

            DatabaseUpdater.Instance.AddSQL(590, @"CREATE GENERATOR PATIENT_ID_GEN");
            // PATIENT_ID_GEN is set to 1, not 0, so the first ID the trigger at 592 generates is
            // 2.
            DatabaseUpdater.Instance.AddSQL(591, @"SET GENERATOR PATIENT_ID_GEN TO 1");

            DatabaseUpdater.Instance.AddSQL(592, @"CREATE TRIGGER TRIG_PATIENT_ID FOR PATIENT
                                                                    ACTIVE BEFORE INSERT
                                                                    POSITION 0
                                                                    AS
                                                                    BEGIN
                                                                      IF (NEW.ID IS NULL) THEN
                                                                          NEW.ID = GEN_ID(PATIENT_ID_GEN, 1);
                                                                    END;");

            // Links a patient to a prescription, with age stored as AGE plus AGE_UNIT; every
            // column is NOT NULL. The table is dropped at 827, after CopyPatientsToCustomers (816)
            // and AdaptOldPrescriptionData (822) have been registered.
            DatabaseUpdater.Instance.AddSQL(593, @"CREATE TABLE REL_PATIENT_PRESCRIPTION (
                                                                  ID BIGINT NOT NULL,
                                                                  PATIENT_ID BIGINT NOT NULL,
                                                                  PRESCRIPTION_ID BIGINT NOT NULL,
                                                                  AGE INTEGER NOT NULL,
                                                                  AGE_UNIT SMALLINT NOT NULL);");

            DatabaseUpdater.Instance.AddSQL(594, @"ALTER TABLE REL_PATIENT_PRESCRIPTION ADD PRIMARY KEY (ID);");

            // No SET GENERATOR follows, so the generator keeps Firebird's starting value of 0 and
            // the first ID the trigger at 596 produces is 1.
            DatabaseUpdater.Instance.AddSQL(595, @"CREATE GENERATOR REL_PATIENT_PRESCRIPTION_ID_GEN");

            DatabaseUpdater.Instance.AddSQL(596, @"CREATE TRIGGER TRIG_REL_PAT_PRESCR_ID FOR REL_PATIENT_PRESCRIPTION
                                                                    ACTIVE BEFORE INSERT
                                                                    POSITION 0
                                                                    AS
                                                                    BEGIN
                                                                        IF (NEW.ID IS NULL) THEN
                                                                            NEW.ID = GEN_ID(REL_PATIENT_PRESCRIPTION_ID_GEN, 1);
                                                                    END;");


            // GENDER is NOT NULL with no default, so every patient insert after this step has to
            // supply it. CID on REL_PATIENT_PRESCRIPTION is a nullable VARCHAR(30).
            DatabaseUpdater.Instance.AddSQL(597, @"ALTER TABLE PATIENT ADD GENDER SMALLINT NOT NULL;");
            DatabaseUpdater.Instance.AddSQL(598, @"ALTER TABLE REL_PATIENT_PRESCRIPTION ADD CID VARCHAR(30);");

            // Maps MOTIVE codes 1 to 9 to fixed descriptions; for example, 2 gives 'Avaria' and 3
            // gives 'Vencimento'. The CASE has no ELSE, so any other MOTIVE, or NULL, gives a NULL
            // DESCRIPTION. The other columns pass through unchanged, one view row per
            // REL_LOST_MANUFACTURE_GROUP row.
            DatabaseUpdater.Instance.AddSQL(599, @"CREATE VIEW VW_LOST_DESCRIPTIONS (DESCRIPTION, ID, MANUFACTURE_GROUP_ID, LOST_ID, PROD_LENGTH, MEASURE_TYPE, MOTIVE, STOCK_LENGTH, PREVIOUS, CORRECTION_ID, OPERATION_ID) AS SELECT (case motive when 1 then 'Furto / Roubo' when 2 then 'Avaria' when 3 then 'Vencimento' when 4 then 'Apreensao, Recolhimento pela ANVISA' when 5 then 'Perda no Processo' when 6 then 'Coleta para Controle de Qualidade' when 7 then 'Perda de Exclusao da Portaria 344' when 8 then 'Por Desvio de Qualidade' when 9 then 'Recolhimento do Fabricante' end) as DESCRIPTION, REL_LOST.ID, REL_LOST.MANUFACTURE_GROUP_ID, REL_LOST.LOST_ID, REL_LOST.PROD_LENGTH, REL_LOST.MEASURE_TYPE, REL_LOST.MOTIVE, REL_LOST.STOCK_LENGTH, REL_LOST.PREVIOUS, REL_LOST.CORRECTION_ID, REL_LOST.OPERATION_ID FROM REL_LOST_MANUFACTURE_GROUP REL_LOST");


            // PRODUCT_CLASS is added to inventory lines here, and SetProductClassInRelInventory is
            // registered after it, at 610.
            DatabaseUpdater.Instance.AddSQL(600, "ALTER TABLE REL_INVENTORY_MANUFACTURE_GROUP ADD PRODUCT_CLASS SMALLINT;");

            // Both sell views are rebuilt from V3 before the measure-type method at 605.
            DatabaseUpdater.Instance.AddSQL(601, "DROP VIEW VW_SELL_MEDICINE;");
            DatabaseUpdater.Instance.AddSQLFromRes(602, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_SELL_MEDICINE_V3.sql");

            DatabaseUpdater.Instance.AddSQL(603, "DROP VIEW VW_SELL_CHEMISTRY;");
            DatabaseUpdater.Instance.AddSQLFromRes(604, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_SELL_CHEMISTRY_V3.sql");

            DatabaseUpdater.Instance.AddMethod(605, AdjustMeasureTypes);

            // ReopenInventory (607) comes after OPERATION gains TOP_MESSAGE_ID here.
            // ProcessInventories (609) comes after TOP_MESSAGE gains MESSAGE_TYPE at 608.
            DatabaseUpdater.Instance.AddSQL(606, "ALTER TABLE OPERATION ADD TOP_MESSAGE_ID BIGINT;");

            DatabaseUpdater.Instance.AddMethod(607, ReopenInventory);

            DatabaseUpdater.Instance.AddSQL(608, "ALTER TABLE TOP_MESSAGE ADD MESSAGE_TYPE SMALLINT DEFAULT 0;");

            DatabaseUpdater.Instance.AddMethod(609, ProcessInventories);

            DatabaseUpdater.Instance.AddMethod(610, SetProductClassInRelInventory);

            DatabaseUpdater.Instance.AddMethod(611, FixNullInventoryError);

            DatabaseUpdater.Instance.AddMethod(612, Caldazo.Psicotropicos.Lib.Utils.DataMovimentationUtils.RecalcStock);

            //Remove a obrigatoriedade do CUSTOMER_ID permitindo que o campo possa ser nulo

            DatabaseUpdater.Instance.AddSQL(613, "update rdb$relation_fields set rdb$null_flag = NULL where (rdb$field_name = 'CUSTOMER_ID') and (rdb$relation_name = 'PRESCRIPTION');");
            // This step and 613 above clear the NOT NULL flag of CUSTOMER_ID directly in
            // Firebird's system table RDB$RELATION_FIELDS, for SELL here and for PRESCRIPTION
            // above, so both columns accept NULL afterwards. Step 660 repeats the PRESCRIPTION
            // update.
            DatabaseUpdater.Instance.AddSQL(614, "update rdb$relation_fields set rdb$null_flag = NULL where (rdb$field_name = 'CUSTOMER_ID') and (rdb$relation_name = 'SELL');");
            // SELL.PATIENT_ID is nullable. It is removed again at 836.
            DatabaseUpdater.Instance.AddSQL(615, "ALTER TABLE SELL ADD PATIENT_ID BIGINT;");

            // EmptyFunc is registered under 616, 617, 628, 639 and 642 to 645. Each registration
            // takes one number in the sequence.
            DatabaseUpdater.Instance.AddMethod(616, EmptyFunc);
            DatabaseUpdater.Instance.AddMethod(617, EmptyFunc);

            DatabaseUpdater.Instance.AddSQLFromRes(618, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_MEDICINE_V3.sql");

            // Both sell views are dropped before either is created again from V4.
            DatabaseUpdater.Instance.AddSQL(619, "DROP VIEW VW_SELL_MEDICINE");
            DatabaseUpdater.Instance.AddSQL(620, "DROP VIEW VW_SELL_CHEMISTRY");
            DatabaseUpdater.Instance.AddSQLFromRes(621, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_SELL_MEDICINE_V4.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(622, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_SELL_CHEMISTRY_V4.sql");

            // Method steps 623 to 627 follow the sell views; FixInventoryDuplications recurs at
            // 638.
            DatabaseUpdater.Instance.AddMethod(623, DeleteMovimentationGarbage);

            DatabaseUpdater.Instance.AddSQLFromRes(624, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PROD_ALL_MED_MANUFACTURE.sql");

            DatabaseUpdater.Instance.AddMethod(625, FixSellChemistrySubMeasyreType);

            DatabaseUpdater.Instance.AddMethod(626, FixSellPatientCidError);

            DatabaseUpdater.Instance.AddMethod(627, FixInventoryDuplications);

            DatabaseUpdater.Instance.AddMethod(628, EmptyFunc);

            // The four medicine movement views (purchase, sell, lost, transfer) are each dropped
            // and rebuilt in pairs from 629 to 636.
            DatabaseUpdater.Instance.AddSQL(629, "DROP VIEW VW_PURCHASE_MEDICINE");
            DatabaseUpdater.Instance.AddSQLFromRes(630, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PURCHASE_MEDICINE_V2.sql");

            DatabaseUpdater.Instance.AddSQL(631, "DROP VIEW VW_SELL_MEDICINE");
            DatabaseUpdater.Instance.AddSQLFromRes(632, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_SELL_MEDICINE_V5.sql");

            DatabaseUpdater.Instance.AddSQL(633, "DROP VIEW VW_LOST_MEDICINE");
            DatabaseUpdater.Instance.AddSQLFromRes(634, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_LOST_MEDICINE_V2.sql");

            DatabaseUpdater.Instance.AddSQL(635, "DROP VIEW VW_TRANSFER_MEDICINE");
            DatabaseUpdater.Instance.AddSQLFromRes(636, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_TRANSFER_MEDICINE_V2.sql");

            DatabaseUpdater.Instance.AddMethod(637, FixFutureDateInventories);

            DatabaseUpdater.Instance.AddMethod(638, FixInventoryDuplications);

            DatabaseUpdater.Instance.AddMethod(639, EmptyFunc);

            // FixDuplicatedOperations runs once, between two of the registrations of
            // FixInventoryWithoutOperations (641, and later 652 and 658).
            DatabaseUpdater.Instance.AddMethod(640, FixDuplicatedOperations);

            DatabaseUpdater.Instance.AddMethod(641, FixInventoryWithoutOperations);

            DatabaseUpdater.Instance.AddMethod(642, EmptyFunc);

            DatabaseUpdater.Instance.AddMethod(643, EmptyFunc);

            DatabaseUpdater.Instance.AddMethod(644, EmptyFunc);

            DatabaseUpdater.Instance.AddMethod(645, EmptyFunc);

            DatabaseUpdater.Instance.AddMethod(646, Fix_7_0_39_0_Issue_Message);

            // FixDuplicatedManGroups is registered here and again at 691, 736, 738 and 787.
            DatabaseUpdater.Instance.AddMethod(647, FixDuplicatedManGroups);

            DatabaseUpdater.Instance.AddSQL(648, "DROP VIEW VW_RMP_MEDICINE");
            DatabaseUpdater.Instance.AddSQLFromRes(649, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_RMP_MEDICINE_V2.sql");

            DatabaseUpdater.Instance.AddSQL(650, "DROP VIEW VW_RMP_CHEMISTRY");
            DatabaseUpdater.Instance.AddSQLFromRes(651, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_RMP_CHEMISTRY_V2.sql");

            DatabaseUpdater.Instance.AddMethod(652, FixInventoryWithoutOperations);

            // Every sell line with SUB_LENGTH NULL or 0 gets 1, so the product PROD_LENGTH *
            // SUB_LENGTH used at 654 is never NULL or zero because of SUB_LENGTH.
            DatabaseUpdater.Instance.AddSQL(653, @"UPDATE REL_SELL_MANUFACTURE_GROUP rel SET rel.SUB_LENGTH = 1 WHERE rel.SUB_LENGTH IS NULL OR rel.SUB_LENGTH = 0;");
            // Raises PROD_PRESCRIPTION_LENGTH to PROD_LENGTH * SUB_LENGTH where it is smaller and
            // leaves larger values alone. With PROD_LENGTH 2, SUB_LENGTH 1 and prescription length
            // 1, the length becomes 2; a value of 3 stays 3. A row whose PROD_PRESCRIPTION_LENGTH
            // is NULL fails the comparison and is not changed.
            DatabaseUpdater.Instance.AddSQL(654, @"UPDATE REL_SELL_MANUFACTURE_GROUP rel SET rel.PROD_PRESCRIPTION_LENGTH = (rel.PROD_LENGTH * rel.SUB_LENGTH) WHERE (rel.PROD_LENGTH * rel.SUB_LENGTH) > rel.PROD_PRESCRIPTION_LENGTH;");

            // FixStock is registered under three numbers in a row, each a separate step.
            DatabaseUpdater.Instance.AddMethod(655, FixStock);
            DatabaseUpdater.Instance.AddMethod(656, FixStock);
            DatabaseUpdater.Instance.AddMethod(657, FixStock);

            DatabaseUpdater.Instance.AddMethod(658, FixInventoryWithoutOperations);
            DatabaseUpdater.Instance.AddMethod(659, FixConfirmOldInventoryOpened);

            // Repeats the update of 613 on PRESCRIPTION.CUSTOMER_ID. On a column that is already
            // nullable, it writes NULL over NULL.
            DatabaseUpdater.Instance.AddSQL(660, "update rdb$relation_fields set rdb$null_flag = NULL where (rdb$field_name = 'CUSTOMER_ID') and (rdb$relation_name = 'PRESCRIPTION');");
            // Static methods of the Prescription and Customer data objects are registered here
            // alongside methods of this class.
            DatabaseUpdater.Instance.AddMethod(661, Prescription.FixUpdatePatientIdInPrescriptionError);
            DatabaseUpdater.Instance.AddMethod(662, Customer.DeleteCustomerNullError);
            DatabaseUpdater.Instance.AddMethod(663, FixNullPatientAndCustomer);

            DatabaseUpdater.Instance.AddSQL(664, "DROP VIEW VW_RMNR;");
            DatabaseUpdater.Instance.AddSQLFromRes(665, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_RMNR_V3.sql");
            // Grants the listed privileges on VW_RMNR to SYSDBA with the right to pass them on. It
            // runs right after 665 so that it applies to the view just created.
            DatabaseUpdater.Instance.AddSQL(666, "GRANT SELECT, INSERT, DELETE, REFERENCES, UPDATE ON VW_RMNR TO SYSDBA WITH GRANT OPTION;");

            DatabaseUpdater.Instance.AddMethod(667, UpdateProductClassChemistries);

            DatabaseUpdater.Instance.AddSQL(668, "DROP VIEW VW_CHEMISTRY;");
            DatabaseUpdater.Instance.AddSQLFromRes(669, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_CHEMISTRY_V3.sql");

            DatabaseUpdater.Instance.AddMethod(670, UpdateOperationTopMessage);

            DatabaseUpdater.Instance.AddSQLFromRes(671, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_CHEM_ANTIBIOTICS_MANUFACTURE.sql");
            // Frees the chemistry product view name before its V3 script is loaded.
            DatabaseUpdater.Instance.AddSQL(672, "DROP VIEW VW_PROD_CHEMISTRY_MANUFACTURE;");
            DatabaseUpdater.Instance.AddSQLFromRes(673, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PROD_CHEMISTRY_MANUFACTURE_V3.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(674, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PROD_ALL_CHEM_MANUFACTURE.sql");

            // A key/value table: KEY_NAME holds up to 250 characters and KEY_VALUE is a text BLOB
            // (SUB_TYPE 1). Nothing here makes KEY_NAME unique or NOT NULL, so one name may appear
            // on several rows.
            DatabaseUpdater.Instance.AddSQL(675, @"CREATE TABLE SYSTEM_KEY_SETTINGS (
                              ID BIGINT NOT NULL,
                              KEY_NAME VARCHAR(250),
                              KEY_VALUE  BLOB SUB_TYPE 1 SEGMENT SIZE 128 );  ");

            DatabaseUpdater.Instance.AddSQL(676, @"ALTER TABLE SYSTEM_KEY_SETTINGS ADD PRIMARY KEY (ID);  ");
            // The new generator starts at 0, so the trigger at 678 gives the first row ID 1.
            DatabaseUpdater.Instance.AddSQL(677, "CREATE GENERATOR SYSTEM_KEY_SETTINGS_ID_GEN");
            DatabaseUpdater.Instance.AddSQL(678, @"CREATE TRIGGER BI_SYSTEM_KEY_SETTINGS_ID FOR SYSTEM_KEY_SETTINGS
                                ACTIVE BEFORE INSERT
                                POSITION 0
                                AS
                                BEGIN
                                  IF (NEW.ID IS NULL) THEN
                                      NEW.ID = GEN_ID(SYSTEM_KEY_SETTINGS_ID_GEN, 1);  
                                END;  ");

            DatabaseUpdater.Instance.AddMethod(679, FixStock);

            // The BMPO and BSPO views and their _LOST views are dropped and rebuilt in pairs from
            // 680 to 687.
            DatabaseUpdater.Instance.AddSQL(680, "DROP VIEW VW_BMPO;");
            DatabaseUpdater.Instance.AddSQLFromRes(681, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_BMPO_V2.sql");

            DatabaseUpdater.Instance.AddSQL(682, "DROP VIEW VW_BMPO_LOST;");
            DatabaseUpdater.Instance.AddSQLFromRes(683, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_BMPO_LOST_V3.sql");

            DatabaseUpdater.Instance.AddSQL(684, "DROP VIEW VW_BSPO;");
            DatabaseUpdater.Instance.AddSQLFromRes(685, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_BSPO_V2.sql");

            DatabaseUpdater.Instance.AddSQL(686, "DROP VIEW VW_BSPO_LOST;");
            DatabaseUpdater.Instance.AddSQLFromRes(687, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_BSPO_LOST_V2.sql");

            DatabaseUpdater.Instance.AddSQLFromRes(688, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_MEDICINE_V4.sql");

            DatabaseUpdater.Instance.AddSQL(689, "DROP VIEW VW_RMNR;");
            DatabaseUpdater.Instance.AddSQLFromRes(690, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_RMNR_V4.sql");

            DatabaseUpdater.Instance.AddMethod(691, FixDuplicatedManGroups);

            // SYNC_CACHE has a nullable STATUS and LAST_INVENTORY_DATE. Its ID comes from its own
            // generator at 694, through the trigger at 695.
            DatabaseUpdater.Instance.AddSQL(692, @"CREATE TABLE SYNC_CACHE (
                                                      ID BIGINT NOT NULL,
                                                      STATUS SMALLINT,
                                                      LAST_INVENTORY_DATE DATE);");

            DatabaseUpdater.Instance.AddSQL(693, "ALTER TABLE SYNC_CACHE ADD PRIMARY KEY (ID);");
            DatabaseUpdater.Instance.AddSQL(694, "CREATE GENERATOR SYNC_CACHE_ID_GEN");
            DatabaseUpdater.Instance.AddSQL(695, @"CREATE TRIGGER BI_SYNC_CACHE_ID FOR SYNC_CACHE
                                                        ACTIVE BEFORE INSERT
                                                        POSITION 0
                                                        AS
                                                        BEGIN
                                                            IF (NEW.ID IS NULL) THEN
                                                                NEW.ID = GEN_ID(SYNC_CACHE_ID_GEN, 1);
                                                        END;");

            // ResetSyncStatus is registered here and again under each of 698 to 703.
            DatabaseUpdater.Instance.AddMethod(696, ResetSyncStatus);

            // Prescriptions whose PRESCRIPTION_TYPE is NULL or 0 all get type 1; other values are
            // left as they are.
            DatabaseUpdater.Instance.AddSQL(697, "UPDATE PRESCRIPTION P SET P.PRESCRIPTION_TYPE = 1 WHERE P.PRESCRIPTION_TYPE IS NULL OR P.PRESCRIPTION_TYPE = 0;");
            DatabaseUpdater.Instance.AddMethod(698, ResetSyncStatus);
            DatabaseUpdater.Instance.AddMethod(699, ResetSyncStatus);
            DatabaseUpdater.Instance.AddMethod(700, ResetSyncStatus);
            DatabaseUpdater.Instance.AddMethod(701, ResetSyncStatus);
            DatabaseUpdater.Instance.AddMethod(702, ResetSyncStatus);
            DatabaseUpdater.Instance.AddMethod(703, ResetSyncStatus);

            // Another round of drop procedure, drop view, create view, create procedure, now with
            // VW_MEDICINE_V5. VW_CHEMISTRY follows at 708 and 709.
            DatabaseUpdater.Instance.AddSQL(704, "DROP PROCEDURE PROC_UPDATE_STOCK;");
            DatabaseUpdater.Instance.AddSQL(705, "DROP VIEW VW_MEDICINE;");
            DatabaseUpdater.Instance.AddSQLFromRes(706, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_MEDICINE_V5.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(707, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_UPDATE_STOCK_V4.sql");

            DatabaseUpdater.Instance.AddSQL(708, "DROP VIEW VW_CHEMISTRY;");
            DatabaseUpdater.Instance.AddSQLFromRes(709, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_CHEMISTRY_V4.sql");

            // INVENTORY_SUB_TYPE is NOT NULL DEFAULT 0, so existing inventories read 0.
            // RemoveNegativeInventory is registered right after it.
            DatabaseUpdater.Instance.AddSQL(710, "ALTER TABLE INVENTORY ADD INVENTORY_SUB_TYPE SMALLINT DEFAULT 0 NOT NULL;");

            DatabaseUpdater.Instance.AddMethod(711, RemoveNegativeInventory);

            // MESSAGE_BUFFER is a binary BLOB. Its companion type column, MESSAGE_BUFFER_TYPE, is
            // added at 869.
            DatabaseUpdater.Instance.AddSQL(712, @"ALTER TABLE SYSTEM_MESSAGE ADD MESSAGE_BUFFER BLOB;");

            // The same four-step round as 704 to 707, with VW_MEDICINE_V6, then VW_CHEMISTRY_V5
            // and FixStock at 719.
            DatabaseUpdater.Instance.AddSQL(713, "DROP PROCEDURE PROC_UPDATE_STOCK;");
            DatabaseUpdater.Instance.AddSQL(714, "DROP VIEW VW_MEDICINE;");
            DatabaseUpdater.Instance.AddSQLFromRes(715, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_MEDICINE_V6.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(716, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_UPDATE_STOCK_V4.sql");
            DatabaseUpdater.Instance.AddSQL(717, "DROP VIEW VW_CHEMISTRY;");
            DatabaseUpdater.Instance.AddSQLFromRes(718, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_CHEMISTRY_V5.sql");
            DatabaseUpdater.Instance.AddMethod(719, FixStock);

            DatabaseUpdater.Instance.AddMethod(720, FixNegativeAdjustments);

            // The round repeats with VW_MEDICINE_V7 and VW_CHEMISTRY_V6.
            DatabaseUpdater.Instance.AddSQL(721, "DROP PROCEDURE PROC_UPDATE_STOCK;");
            DatabaseUpdater.Instance.AddSQL(722, "DROP VIEW VW_MEDICINE;");
            DatabaseUpdater.Instance.AddSQLFromRes(723, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_MEDICINE_V7.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(724, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_UPDATE_STOCK_V4.sql");
            DatabaseUpdater.Instance.AddSQL(725, "DROP VIEW VW_CHEMISTRY;");
            DatabaseUpdater.Instance.AddSQLFromRes(726, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_CHEMISTRY_V6.sql");

            // The purchase and transfer views for both medicine and chemistry are dropped and
            // rebuilt in pairs from 727 to 734.
            DatabaseUpdater.Instance.AddSQL(727, "DROP VIEW VW_PURCHASE_MEDICINE;");
            DatabaseUpdater.Instance.AddSQLFromRes(728, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PURCHASE_MEDICINE_V3.sql");

            DatabaseUpdater.Instance.AddSQL(729, "DROP VIEW VW_PURCHASE_CHEMISTRY;");
            DatabaseUpdater.Instance.AddSQLFromRes(730, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PURCHASE_CHEMISTRY_V2.sql");

            DatabaseUpdater.Instance.AddSQL(731, "DROP VIEW VW_TRANSFER_MEDICINE;");
            DatabaseUpdater.Instance.AddSQLFromRes(732, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_TRANSFER_MEDICINE_V3.sql");

            DatabaseUpdater.Instance.AddSQL(733, "DROP VIEW VW_TRANSFER_CHEMISTRY;");
            DatabaseUpdater.Instance.AddSQLFromRes(734, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_TRANSFER_CHEMISTRY_V2.sql");

            // RemoveInvalidInventories is followed by FixDuplicatedManGroups and FixStock twice,
            // alternating, so each FixDuplicatedManGroups call here is followed by a FixStock
            // step.
            DatabaseUpdater.Instance.AddMethod(735, RemoveInvalidInventories);
            DatabaseUpdater.Instance.AddMethod(736, FixDuplicatedManGroups);
            DatabaseUpdater.Instance.AddMethod(737, FixStock);
            DatabaseUpdater.Instance.AddMethod(738, FixDuplicatedManGroups);
            DatabaseUpdater.Instance.AddMethod(739, FixStock);

            DatabaseUpdater.Instance.AddSQL(740, "DROP VIEW VW_BMPO;");
            DatabaseUpdater.Instance.AddSQLFromRes(741, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_BMPO_V3.sql");

            DatabaseUpdater.Instance.AddSQL(742, "DROP VIEW VW_BMPO_LOST;");
            DatabaseUpdater.Instance.AddSQLFromRes(743, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_BMPO_LOST_V4.sql");

            DatabaseUpdater.Instance.AddSQL(744, "DROP VIEW VW_BSPO;");
            DatabaseUpdater.Instance.AddSQLFromRes(745, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_BSPO_V3.sql");

            DatabaseUpdater.Instance.AddSQL(746, "DROP VIEW VW_BSPO_LOST;");
            DatabaseUpdater.Instance.AddSQLFromRes(747, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_BSPO_LOST_V3.sql");

            // Four operation views are loaded from resources. VW_OP_MOVIMENTATION is loaded again
            // at 773, after the indexes, and from V2 at 904.
            DatabaseUpdater.Instance.AddSQLFromRes(748, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_OP_MOVIMENTATION.sql");

            DatabaseUpdater.Instance.AddSQLFromRes(749, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_OPERATION.sql");

            DatabaseUpdater.Instance.AddSQLFromRes(750, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_OPERATION_DESCRIPTION.sql");

            DatabaseUpdater.Instance.AddSQLFromRes(751, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_OP_SEARCH.sql");

            // MANUFACTURE_GROUP_ID and LOST_ID are the join columns of the lost branch of
            // VW_MEDICINE above. CORRECTION_ID and OPERATION_ID get indexes too.
            DatabaseUpdater.Instance.AddSQL(752, "CREATE INDEX IDX_RELLOSTM_GROUP_M_ID ON REL_LOST_MANUFACTURE_GROUP(MANUFACTURE_GROUP_ID);");
            DatabaseUpdater.Instance.AddSQL(753, "CREATE INDEX IDX_RELLOSTM_GROUP_L_ID ON REL_LOST_MANUFACTURE_GROUP(LOST_ID);");
            DatabaseUpdater.Instance.AddSQL(754, "CREATE INDEX IDX_RELLOSTM_GROUP_C_ID ON REL_LOST_MANUFACTURE_GROUP(CORRECTION_ID);");
            DatabaseUpdater.Instance.AddSQL(755, "CREATE INDEX IDX_RELLOSTM_GROUP_O_ID ON REL_LOST_MANUFACTURE_GROUP(OPERATION_ID);");

            // A DESC index serves descending scans such as ORDER BY OPERATION_DATE DESC, because
            // Firebird uses an index only in the direction it was built.
            DatabaseUpdater.Instance.AddSQL(756, "CREATE DESC INDEX IDX_OPERATION_O_DATE ON OPERATION(OPERATION_DATE);");
            DatabaseUpdater.Instance.AddSQL(757, "CREATE DESC INDEX IDX_OPERATION_OP_DATE_OP ON OPERATION(OPERATION_DATE,OP);");
            DatabaseUpdater.Instance.AddSQL(758, "CREATE UNIQUE INDEX IDX_OPERATION_ID ON OPERATION(ID);");
            DatabaseUpdater.Instance.AddSQL(759, "CREATE INDEX IDX_OPERATION_I_ID ON OPERATION(INVENTORY_ID);");
            DatabaseUpdater.Instance.AddSQL(760, "CREATE INDEX IDX_OPERATION_P_ID ON OPERATION(PRESCRIPTION_ID);");
            DatabaseUpdater.Instance.AddSQL(761, "CREATE INDEX IDX_OPERATION_TM_ID ON OPERATION(TOP_MESSAGE_ID);");
            DatabaseUpdater.Instance.AddSQL(762, "CREATE INDEX IDX_OPERATION_TS_ID ON OPERATION(TICKET_SALE_ID);");

            // Indexes on the sell relation table's link columns: correction, batch, operation,
            // prescription and sell.
            DatabaseUpdater.Instance.AddSQL(763, "CREATE INDEX IDX_REL_SELLMGROUP_C_ID ON REL_SELL_MANUFACTURE_GROUP(CORRECTION_ID);");
            DatabaseUpdater.Instance.AddSQL(764, "CREATE INDEX IDX_REL_SELLMGROUP_MG_ID ON REL_SELL_MANUFACTURE_GROUP(MANUFACTURE_GROUP_ID);");
            DatabaseUpdater.Instance.AddSQL(765, "CREATE INDEX IDX_REL_SELLMGROUP_O_ID ON REL_SELL_MANUFACTURE_GROUP(OPERATION_ID);");
            DatabaseUpdater.Instance.AddSQL(766, "CREATE INDEX IDX_REL_SELLMGROUP_P_ID ON REL_SELL_MANUFACTURE_GROUP(PRESCRIPTION_ID);");
            DatabaseUpdater.Instance.AddSQL(767, "CREATE INDEX IDX_REL_SELLMGROUP_S_ID ON REL_SELL_MANUFACTURE_GROUP(SELL_ID);");

            // Indexes on the purchase relation table's link columns, and on OPERATION.OP at 772.
            DatabaseUpdater.Instance.AddSQL(768, "CREATE INDEX IDX_REL_PMGROUP_C_ID ON REL_PURCHASE_MANUFACTURE_GROUP(CORRECTION_ID);");
            DatabaseUpdater.Instance.AddSQL(769, "CREATE INDEX IDX_REL_PMGROUP_MG_ID ON REL_PURCHASE_MANUFACTURE_GROUP(MANUFACTURE_GROUP_ID);");
            DatabaseUpdater.Instance.AddSQL(770, "CREATE INDEX IDX_REL_PMGROUP_O_ID ON REL_PURCHASE_MANUFACTURE_GROUP(OPERATION_ID);");
            DatabaseUpdater.Instance.AddSQL(771, "CREATE INDEX IDX_REL_PMGROUP_P_ID ON REL_PURCHASE_MANUFACTURE_GROUP(PURCHASE_ID);");
            DatabaseUpdater.Instance.AddSQL(772, "CREATE INDEX IDX_OPERATION_OP ON OPERATION(OP);");
            DatabaseUpdater.Instance.AddSQLFromRes(773, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_OP_MOVIMENTATION.sql");

            // The single ? placeholder is bound to ProductTypes.Chemistry converted with
            // To<short>(), the value passed after the SQL text.
            DatabaseUpdater.Instance.AddSQL(774, "UPDATE PRODUCT p SET p.LIST = 0 WHERE p.PRODUCT_TYPE = ? AND p.LIST IS NULL OR p.LIST = -1", ProductTypes.Chemistry.To<short>());

            // Five aggregate-product methods run in the order purchase, sell, lost, transfer,
            // adjust, and FixStock follows at 781.
            DatabaseUpdater.Instance.AddMethod(775, UpdateProductAntibioticList);
            DatabaseUpdater.Instance.AddMethod(776, FixAggregateProductsInPurchase);
            DatabaseUpdater.Instance.AddMethod(777, FixAggregateProductsInSell);
            DatabaseUpdater.Instance.AddMethod(778, FixAggregateProductsInLost);
            DatabaseUpdater.Instance.AddMethod(779, FixAggregateProductsInTransfer);
            DatabaseUpdater.Instance.AddMethod(780, FixAggregateProductsInAdjust);
            DatabaseUpdater.Instance.AddMethod(781, FixStock);

            DatabaseUpdater.Instance.AddMethod(782, FixDuplicatedCustomer);

            // Sets negative PROD_LENGTH to 0 on inventory lines whose inventory type equals either
            // constant. The two ? placeholders take InventoryCommon and InventoryExported in the
            // order they are passed. FixStock is registered right after, at 784.
            DatabaseUpdater.Instance.AddSQL(783, @" UPDATE REL_INVENTORY_MANUFACTURE_GROUP SET PROD_LENGTH = 0  WHERE ID IN (
                                                        SELECT rel.ID FROM REL_INVENTORY_MANUFACTURE_GROUP rel
                                                        INNER JOIN INVENTORY inv ON (inv.ID = rel.INVENTORY_ID)
                                                        WHERE (inv.INVENTORY_TYPE = ? OR inv.INVENTORY_TYPE = ?) AND rel.PROD_LENGTH < 0)", Constants.InventoryTypes.InventoryCommon, Constants.InventoryTypes.InventoryExported);

            DatabaseUpdater.Instance.AddMethod(784, FixStock);

            DatabaseUpdater.Instance.AddSQL(785, "DROP VIEW VW_RMNR;");
            DatabaseUpdater.Instance.AddSQLFromRes(786, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_RMNR_V5.sql");

            DatabaseUpdater.Instance.AddMethod(787, FixDuplicatedManGroups);

            DatabaseUpdater.Instance.AddMethod(788, FixRecalcBirthday);

            DatabaseUpdater.Instance.AddSQL(789, "ALTER TABLE TOP_MESSAGE ADD IS_PENDING SMALLINT DEFAULT 0 NOT NULL ;");
            DatabaseUpdater.Instance.AddSQL(790, "ALTER TABLE TOP_MESSAGE ADD STATE SMALLINT;");

            DatabaseUpdater.Instance.AddMethod(791, FixMessageStates);

            DatabaseUpdater.Instance.AddSQL(792, "ALTER TABLE TOP_MESSAGE ADD IGNORE_VALIDATION SMALLINT DEFAULT 0 NOT NULL;");

            DatabaseUpdater.Instance.AddSQLFromRes(793, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_OPERATION_V2.sql");

            DatabaseUpdater.Instance.AddMethod(794, FixTopMessageIsPending);

            // FixRemoveOperationsOrphans is registered twice, and RecalcStock follows.
            DatabaseUpdater.Instance.AddMethod(795, FixRemoveOperationsOrphans);
            DatabaseUpdater.Instance.AddMethod(796, FixRemoveOperationsOrphans);
            DatabaseUpdater.Instance.AddMethod(797, Caldazo.Psicotropicos.Lib.Utils.DataMovimentationUtils.RecalcStock);

            DatabaseUpdater.Instance.AddSQL(798, @"ALTER TABLE PATIENT ADD ADDRESS VARCHAR(200);");
            // NAME is quoted and uses COLLATE NONE. ID comes from ASSOCIATION_ID_GEN through the
            // trigger at 802.
            DatabaseUpdater.Instance.AddSQL(799, @"
                                                    CREATE TABLE ASSOCIATION (
                                                      ID BIGINT NOT NULL,
                                                      ""NAME"" VARCHAR(150) COLLATE NONE);
                                                    ");
            DatabaseUpdater.Instance.AddSQL(800, @"ALTER TABLE ASSOCIATION ADD PRIMARY KEY (ID);");
            DatabaseUpdater.Instance.AddSQL(801, @"CREATE GENERATOR ASSOCIATION_ID_GEN");
            DatabaseUpdater.Instance.AddSQL(802, @"
                                                    CREATE TRIGGER BI_ASSOCIATION_ID FOR ASSOCIATION
                                                    ACTIVE BEFORE INSERT
                                                    POSITION 0
                                                    AS
                                                    BEGIN
                                                      IF (NEW.ID IS NULL) THEN
                                                          NEW.ID = GEN_ID(ASSOCIATION_ID_GEN, 1);
                                                    END;
                                                    ");
            // Links associations to products; both IDs are NOT NULL. ID comes from its own
            // generator through the trigger at 806.
            DatabaseUpdater.Instance.AddSQL(803, @"
                                                    CREATE TABLE REL_ASSOCIATION_PRODUCT (
                                                      ID BIGINT NOT NULL,
                                                      ASSOCIATION_ID BIGINT NOT NULL,
                                                      PRODUCT_ID BIGINT NOT NULL);
                                                    ");
            DatabaseUpdater.Instance.AddSQL(804, @"ALTER TABLE REL_ASSOCIATION_PRODUCT ADD PRIMARY KEY (ID);");
            DatabaseUpdater.Instance.AddSQL(805, @"CREATE GENERATOR REL_ASSOCIATION_PRODUCT_ID_GEN");
            DatabaseUpdater.Instance.AddSQL(806, @"
                                                    CREATE TRIGGER BI_REL_ASSOCIATION_PRODUCT_ID FOR REL_ASSOCIATION_PRODUCT
                                                    ACTIVE BEFORE INSERT
                                                    POSITION 0
                                                    AS
                                                    BEGIN
                                                      IF (NEW.ID IS NULL) THEN
                                                          NEW.ID = GEN_ID(REL_ASSOCIATION_PRODUCT_ID_GEN, 1);
                                                    END;
                                                    ");
            // Steps 807 to 813 add nullable OPERATION and ID columns to LOG, so log rows written
            // before this step read NULL in all of them.
            DatabaseUpdater.Instance.AddSQL(807, @"ALTER TABLE LOG ADD OPERATION SMALLINT;");
            DatabaseUpdater.Instance.AddSQL(808, @"ALTER TABLE LOG ADD CHEMISTRY_ID BIGINT;");
            DatabaseUpdater.Instance.AddSQL(809, @"ALTER TABLE LOG ADD MEDICINE_ID BIGINT;");
            DatabaseUpdater.Instance.AddSQL(810, @"ALTER TABLE LOG ADD MANUFACTURE_GROUP_ID BIGINT;");
            DatabaseUpdater.Instance.AddSQL(811, @"ALTER TABLE LOG ADD PATIENT_ID BIGINT;");
            DatabaseUpdater.Instance.AddSQL(812, @"ALTER TABLE LOG ADD CUSTOMER_ID BIGINT;");
            DatabaseUpdater.Instance.AddSQL(813, @"ALTER TABLE LOG ADD PRESCRIPTOR_ID BIGINT;");
            // CUSTOMER gains GENDER and BIRTHDAY before CopyPatientsToCustomers is registered at
            // 816.
            DatabaseUpdater.Instance.AddSQL(814, @"ALTER TABLE CUSTOMER ADD GENDER SMALLINT;");
            DatabaseUpdater.Instance.AddSQL(815, @"ALTER TABLE CUSTOMER ADD BIRTHDAY DATE;");
            DatabaseUpdater.Instance.AddMethod(816, CopyPatientsToCustomers);
            // Steps 817 to 821 add CID and the customer and patient age columns to PRESCRIPTION
            // before AdaptOldPrescriptionData at 822.
            DatabaseUpdater.Instance.AddSQL(817, "ALTER TABLE PRESCRIPTION ADD CID VARCHAR(100) COLLATE NONE;");
            DatabaseUpdater.Instance.AddSQL(818, "ALTER TABLE PRESCRIPTION ADD CUSTOMER_AGE INTEGER;");
            DatabaseUpdater.Instance.AddSQL(819, "ALTER TABLE PRESCRIPTION ADD CUSTOMER_AGE_UNIT SMALLINT;");
            DatabaseUpdater.Instance.AddSQL(820, "ALTER TABLE PRESCRIPTION ADD PATIENT_AGE INTEGER;");
            DatabaseUpdater.Instance.AddSQL(821, "ALTER TABLE PRESCRIPTION ADD PATIENT_AGE_UNIT SMALLINT;");
            DatabaseUpdater.Instance.AddMethod(822, AdaptOldPrescriptionData);
            DatabaseUpdater.Instance.AddSQL(823, "DROP VIEW VW_SELL_MEDICINE");
            DatabaseUpdater.Instance.AddSQLFromRes(824, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_SELL_MEDICINE_V6.sql");
            DatabaseUpdater.Instance.AddSQL(825, "DROP VIEW VW_SELL_CHEMISTRY");
            DatabaseUpdater.Instance.AddSQLFromRes(826, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_SELL_CHEMISTRY_V5.sql");
            // Drops the patient-prescription link table created at 593, after the two method steps
            // above.
            DatabaseUpdater.Instance.AddSQL(827, "DROP TABLE REL_PATIENT_PRESCRIPTION");
            // The round again: drop procedure, drop view, create view V8, then VW_CHEMISTRY V7,
            // then the stock procedure at 833.
            DatabaseUpdater.Instance.AddSQL(828, "DROP PROCEDURE PROC_UPDATE_STOCK");
            DatabaseUpdater.Instance.AddSQL(829, "DROP VIEW VW_MEDICINE");
            DatabaseUpdater.Instance.AddSQLFromRes(830, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_MEDICINE_V8.sql");
            DatabaseUpdater.Instance.AddSQL(831, "DROP VIEW VW_CHEMISTRY");
            DatabaseUpdater.Instance.AddSQLFromRes(832, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_CHEMISTRY_V7.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(833, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_UPDATE_STOCK_V4.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(834, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_SELL_TUPLE.sql");
            // The constraint is dropped one step before SELL.PATIENT_ID, added at 615, is removed.
            DatabaseUpdater.Instance.AddSQL(835, "ALTER TABLE SELL DROP CONSTRAINT FK_SELL_CUSTOMER;");
            DatabaseUpdater.Instance.AddSQL(836, "ALTER TABLE SELL DROP PATIENT_ID;");
            DatabaseUpdater.Instance.AddSQL(837, "DROP VIEW VW_OPERATION;");
            DatabaseUpdater.Instance.AddSQLFromRes(838, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_OPERATION_V3.sql");
            // For NATURE 3 and 4, PREVIOUS_DATA moves into NEXT_DATA and PREVIOUS_DATA is cleared.
            // Step 841 then renumbers 4 to 3. Because 839 runs before the renumbering, each row is
            // moved only once: a nature-4 row holding A and B ends with NEXT_DATA A, PREVIOUS_DATA
            // NULL and NATURE 3.
            DatabaseUpdater.Instance.AddSQL(839, "UPDATE LOG SET NEXT_DATA = PREVIOUS_DATA, PREVIOUS_DATA = NULL WHERE NATURE = 3");
            DatabaseUpdater.Instance.AddSQL(840, "UPDATE LOG SET NEXT_DATA = PREVIOUS_DATA, PREVIOUS_DATA = NULL WHERE NATURE = 4");
            DatabaseUpdater.Instance.AddSQL(841, "UPDATE LOG SET NATURE = 3 WHERE NATURE = 4");
            // Another round with VW_MEDICINE_V9 and VW_CHEMISTRY_V8, followed by rebuilds of the
            // sell and operation views.
            DatabaseUpdater.Instance.AddSQL(842, "DROP PROCEDURE PROC_UPDATE_STOCK");
            DatabaseUpdater.Instance.AddSQL(843, "DROP VIEW VW_MEDICINE");
            DatabaseUpdater.Instance.AddSQLFromRes(844, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_MEDICINE_V9.sql");
            DatabaseUpdater.Instance.AddSQL(845, "DROP VIEW VW_CHEMISTRY");
            DatabaseUpdater.Instance.AddSQLFromRes(846, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_CHEMISTRY_V8.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(847, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_UPDATE_STOCK_V4.sql");
            DatabaseUpdater.Instance.AddSQL(848, "DROP VIEW VW_SELL_MEDICINE");
            DatabaseUpdater.Instance.AddSQLFromRes(849, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_SELL_MEDICINE_V7.sql");
            DatabaseUpdater.Instance.AddSQL(850, "DROP VIEW VW_OPERATION");
            DatabaseUpdater.Instance.AddSQLFromRes(851, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_OPERATION_V4.sql");
            DatabaseUpdater.Instance.AddSQL(852, "DROP VIEW VW_SELL_CHEMISTRY");
            DatabaseUpdater.Instance.AddSQLFromRes(853, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_SELL_CHEMISTRY_V6.sql");
            // Another round with VW_MEDICINE_V10 and VW_CHEMISTRY_V9, then the BMPO, purchase and
            // transfer views.
            DatabaseUpdater.Instance.AddSQL(854, "DROP PROCEDURE PROC_UPDATE_STOCK");
            DatabaseUpdater.Instance.AddSQL(855, "DROP VIEW VW_MEDICINE");
            DatabaseUpdater.Instance.AddSQLFromRes(856, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_MEDICINE_V10.sql");
            DatabaseUpdater.Instance.AddSQL(857, "DROP VIEW VW_CHEMISTRY");
            DatabaseUpdater.Instance.AddSQLFromRes(858, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_CHEMISTRY_V9.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(859, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.PROC_UPDATE_STOCK_V4.sql");
            DatabaseUpdater.Instance.AddSQL(860, "DROP VIEW VW_BMPO;");
            DatabaseUpdater.Instance.AddSQLFromRes(861, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_BMPO_V4.sql");
            DatabaseUpdater.Instance.AddSQL(862, "DROP VIEW VW_BMPO_LOST;");
            DatabaseUpdater.Instance.AddSQLFromRes(863, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_BMPO_LOST_V5.sql");
            DatabaseUpdater.Instance.AddSQL(864, "DROP VIEW VW_PURCHASE_MEDICINE;");
            DatabaseUpdater.Instance.AddSQLFromRes(865, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PURCHASE_MEDICINE_V4.sql");
            DatabaseUpdater.Instance.AddSQL(866, "DROP VIEW VW_TRANSFER_MEDICINE;");
            DatabaseUpdater.Instance.AddSQLFromRes(867, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_TRANSFER_MEDICINE_V4.sql");
            // JUSTIFY on lost lines is a UTF8 text BLOB, like JUSTIFY on inventory lines at 485.
            DatabaseUpdater.Instance.AddSQL(868, @"ALTER TABLE REL_LOST_MANUFACTURE_GROUP ADD JUSTIFY BLOB SUB_TYPE 1 CHARACTER SET UTF8 COLLATE UTF8");
            DatabaseUpdater.Instance.AddSQL(869, "ALTER TABLE SYSTEM_MESSAGE ADD MESSAGE_BUFFER_TYPE SMALLINT DEFAULT 0 NOT NULL");
            // AGREEMENT_DATA is nullable. VERSION is quoted as at 377.
            DatabaseUpdater.Instance.AddSQL(870, "ALTER TABLE \"VERSION\" ADD AGREEMENT_DATA SMALLINT;");
            DatabaseUpdater.Instance.AddSQLFromRes(871, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_OP_LOST_DESCRIPTIONS.sql");
            // The three operation views are dropped in one order and created again in the reverse
            // order, so the view created last is the first one dropped.
            DatabaseUpdater.Instance.AddSQL(872, "DROP VIEW VW_OP_SEARCH;");
            DatabaseUpdater.Instance.AddSQL(873, "DROP VIEW VW_OPERATION_DESCRIPTION;");
            DatabaseUpdater.Instance.AddSQL(874, "DROP VIEW VW_OPERATION;");
            DatabaseUpdater.Instance.AddSQLFromRes(875, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_OPERATION_DESCRIPTION_V1.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(876, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_OPERATION_V5.sql");
            DatabaseUpdater.Instance.AddSQLFromRes(877, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_OP_SEARCH.sql");
            // IS_APPROVED has DEFAULT 0 but no NOT NULL. VW_PURCHASE_CHEMISTRY is rebuilt next
            // from the same V2 script used at 730.
            DatabaseUpdater.Instance.AddSQL(878, "ALTER TABLE PRODUCT ADD IS_APPROVED SMALLINT DEFAULT 0;");
            DatabaseUpdater.Instance.AddSQL(879, "DROP VIEW VW_PURCHASE_CHEMISTRY;");
            DatabaseUpdater.Instance.AddSQLFromRes(880, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_PURCHASE_CHEMISTRY_V2.sql");
            // CUSTOM_COVER_TEXT is a nullable UTF8 text BLOB. HAS_CUSTOM_COVER_TEXT is NOT NULL
            // DEFAULT 0, so existing drugstores read 0.
            DatabaseUpdater.Instance.AddSQL(881, "ALTER TABLE DRUGSTORE ADD CUSTOM_COVER_TEXT BLOB SUB_TYPE TEXT CHARACTER SET UTF8;");
            DatabaseUpdater.Instance.AddSQL(882, "ALTER TABLE DRUGSTORE ADD HAS_CUSTOM_COVER_TEXT SMALLINT DEFAULT 0 NOT NULL;");

            // Steps 883 to 901 widen the listed length and dosage columns to NUMERIC(18,9): 18
            // digits with 9 after the point, up to 999,999,999.999999999 in steps of 0.000000001.
            // A NUMERIC(13,4) value keeps its exact value, since its 9 integer digits and 4
            // decimals both fit.
            DatabaseUpdater.Instance.AddSQL(883, "ALTER TABLE MANUFACTURE_GROUP ALTER PROD_LENGTH_ANVISA TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(884, "ALTER TABLE MANUFACTURE_GROUP ALTER PROD_LENGTH TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(885, "ALTER TABLE MANUFACTURE_GROUP_CHEMISTRY ALTER PROD_LENGTH_ANVISA TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(886, "ALTER TABLE PRODUCT ALTER DOSAGE_MIN TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(887, "ALTER TABLE PRODUCT ALTER DOSAGE_MAX TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(888, "ALTER TABLE PRODUCT ALTER PROD_LENGTH TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(889, "ALTER TABLE PRODUCT ALTER PROD_LENGTH_ANVISA TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(890, "ALTER TABLE REL_INVENTORY_MANUFACTURE_GROUP ALTER PROD_LENGTH TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(891, "ALTER TABLE REL_INVENTORY_MANUFACTURE_GROUP ALTER STOCK_LENGTH TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(892, "ALTER TABLE REL_LOST_MANUFACTURE_GROUP ALTER PROD_LENGTH TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(893, "ALTER TABLE REL_LOST_MANUFACTURE_GROUP ALTER STOCK_LENGTH TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(894, "ALTER TABLE REL_PURCHASE_MANUFACTURE_GROUP ALTER PROD_LENGTH TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(895, "ALTER TABLE REL_PURCHASE_MANUFACTURE_GROUP ALTER STOCK_LENGTH TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(896, "ALTER TABLE REL_TRANSFER_MANUFACTURE_GROUP ALTER PROD_LENGTH TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(897, "ALTER TABLE REL_TRANSFER_MANUFACTURE_GROUP ALTER STOCK_LENGTH TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(898, "ALTER TABLE REL_SELL_MANUFACTURE_GROUP ALTER PROD_LENGTH TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(899, "ALTER TABLE REL_SELL_MANUFACTURE_GROUP ALTER STOCK_LENGTH TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(900, "ALTER TABLE REL_SELL_MANUFACTURE_GROUP ALTER SUB_LENGTH TYPE NUMERIC(18, 9);");
            DatabaseUpdater.Instance.AddSQL(901, "ALTER TABLE REL_SELL_MANUFACTURE_GROUP ALTER PROD_PRESCRIPTION_LENGTH TYPE NUMERIC(18, 9);");

            // VW_CHEMISTRY is rebuilt from V10 after the type widening above.
            DatabaseUpdater.Instance.AddSQL(902, "DROP VIEW VW_CHEMISTRY;");
            DatabaseUpdater.Instance.AddSQLFromRes(903, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_CHEMISTRY_V10.sql");

            DatabaseUpdater.Instance.AddSQLFromRes(904, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_OP_MOVIMENTATION_V2.sql");

            // VW_RMNR_V6 is loaded, then the view is dropped and rebuilt from V7, so V7 is the
            // definition left after 907.
            DatabaseUpdater.Instance.AddSQLFromRes(905, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_RMNR_V6.sql");
            DatabaseUpdater.Instance.AddSQL(906, "DROP VIEW VW_RMNR");
            DatabaseUpdater.Instance.AddSQLFromRes(907, GetType().Assembly, "Caldazo.Sngpc.App.res.Sql.VW_RMNR_V7.sql");

            // LAST_VERIFICATION_TIME is a nullable TIMESTAMP.
            DatabaseUpdater.Instance.AddSQL(908, "ALTER TABLE PRODUCT ADD LAST_VERIFICATION_TIME TIMESTAMP;");

            // A unique descending index on PRESCRIPTION.ID, a descending index on ID and
            // PRESCRIPTION_TYPE, and an ascending index on PRESCRIPTION_TYPE.
            DatabaseUpdater.Instance.AddSQL(909, "CREATE UNIQUE DESC INDEX IDX_PRESCRIPTION_ID_DESC ON PRESCRIPTION(ID);");
            DatabaseUpdater.Instance.AddSQL(910, "CREATE DESC INDEX IDX_PRESCRIPTION_TYP_ID ON PRESCRIPTION(ID,PRESCRIPTION_TYPE);");
            DatabaseUpdater.Instance.AddSQL(911, "CREATE INDEX IDX_PRESCRIPTION_PRESC_TYPE ON PRESCRIPTION(PRESCRIPTION_TYPE);");


            // Steps 912 to 929 set TOP_MESSAGE column positions one at a time, from 2 to 19. Each
            // ALTER moves one column and shifts the others, so applying them in ascending order
            // leaves the columns in exactly the listed order. Positions change only the default
            // column order, such as for SELECT *, and not the stored data.
            DatabaseUpdater.Instance.AddSQL(912, "ALTER TABLE TOP_MESSAGE ALTER COLUMN START_DATE POSITION 2;");
            DatabaseUpdater.Instance.AddSQL(913, "ALTER TABLE TOP_MESSAGE ALTER COLUMN END_DATE POSITION 3;");
            DatabaseUpdater.Instance.AddSQL(914, "ALTER TABLE TOP_MESSAGE ALTER COLUMN SEND_DATE POSITION 4;");
            DatabaseUpdater.Instance.AddSQL(915, "ALTER TABLE TOP_MESSAGE ALTER COLUMN DRUGSTORE_CNPJ POSITION 5;");
            DatabaseUpdater.Instance.AddSQL(916, "ALTER TABLE TOP_MESSAGE ALTER COLUMN EMPLOYEE_CPF POSITION 6;");
            DatabaseUpdater.Instance.AddSQL(917, "ALTER TABLE TOP_MESSAGE ALTER COLUMN XML_FILE POSITION 7;");
            DatabaseUpdater.Instance.AddSQL(918, "ALTER TABLE TOP_MESSAGE ALTER COLUMN SEND_RESULT POSITION 8;");
            DatabaseUpdater.Instance.AddSQL(919, "ALTER TABLE TOP_MESSAGE ALTER COLUMN HAS_SUCCESS POSITION 9;");
            DatabaseUpdater.Instance.AddSQL(920, "ALTER TABLE TOP_MESSAGE ALTER COLUMN \"HASH\" POSITION 10;");
            DatabaseUpdater.Instance.AddSQL(921, "ALTER TABLE TOP_MESSAGE ALTER COLUMN VALIDATION_RESULT POSITION 11;");
            DatabaseUpdater.Instance.AddSQL(922, "ALTER TABLE TOP_MESSAGE ALTER COLUMN VALIDATED POSITION 12;");
            DatabaseUpdater.Instance.AddSQL(923, "ALTER TABLE TOP_MESSAGE ALTER COLUMN ACCEPTED POSITION 13;");
            DatabaseUpdater.Instance.AddSQL(924, "ALTER TABLE TOP_MESSAGE ALTER COLUMN VALIDATION_DATE POSITION 14;");
            DatabaseUpdater.Instance.AddSQL(925, "ALTER TABLE TOP_MESSAGE ALTER COLUMN VALIDATION_ERROR POSITION 15;");
            DatabaseUpdater.Instance.AddSQL(926, "ALTER TABLE TOP_MESSAGE ALTER COLUMN MESSAGE_TYPE POSITION 16;");
            DatabaseUpdater.Instance.AddSQL(927, "ALTER TABLE TOP_MESSAGE ALTER COLUMN IS_PENDING POSITION 17;");
            DatabaseUpdater.Instance.AddSQL(928, "ALTER TABLE TOP_MESSAGE ALTER COLUMN STATE POSITION 18;");
            DatabaseUpdater.Instance.AddSQL(929, "ALTER TABLE TOP_MESSAGE ALTER COLUMN IGNORE_VALIDATION POSITION 19;");
            // HASH stays in double quotes here, as in the position step at 920.
            DatabaseUpdater.Instance.AddSQL(930, "CREATE INDEX IDX_TOP_MESSAGE_HASH ON TOP_MESSAGE(\"HASH\");");

            // FixAntibioticsList and UnlockSender are the last two registered steps, 931 and 932.
            DatabaseUpdater.Instance.AddMethod(931, FixAntibioticsList);

            DatabaseUpdater.Instance.AddMethod(932, UnlockSender);

            // Unlike every step above, this method is called directly and not passed to
            // DatabaseUpdater. It has no step number and runs each time UpdateVersion is called.
            FixChemUnitOfMeasurement();
        }
    }
}
