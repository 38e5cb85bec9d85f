/*
 * One-off data migrations for the local Firebird database. The steps fix product lists, move
 * prescription patient data onto PRESCRIPTION, turn patients into customers, delete orphan
 * operations, add a missing TOP_MESSAGE column, merge duplicate product relation rows and rebuild
 * patient birthdays. Some steps queue a lambda on a TransactionQueue that runs when Execute is
 * called; the rest issue DataObjectRow statements one by one. The five FixAggregateProductsIn
 * methods only differ in how they find duplicate rows, and all pass them to AggregateProducts.
 */
using System;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using static Caldazo.Psicotropicos.Lib.Utils.Constants;
using Caldazo.Sngpc.App.Sections;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Sngpc.App.Data
{
    partial class DatabaseUpdates
    {
        // versao:  7.6.20
        private void UnlockSender()
        {
            // Acts on the drugstore held by the singleton rather than on a table.
            var drugStore = Singleton.CurrentDrugstore.Instance;
            drugStore.UnlockSender();
        }

        // versao:  7.6.20
        private void FixAntibioticsList()
        {
            // Overwrites LIST for every product of the antibiotics class, whatever it held before;
            // products of other classes are left alone.
            DataObjectRow.ExecuteNonQuery("UPDATE PRODUCT SET LIST = ? WHERE PRODUCT_CLASS = ?", 585, ProductClassTypes.Antibiotics);
        }

        // versao:  7.6.29
        private void AdaptOldPrescriptionData()
        {
            // Nothing queued here runs until Execute is called below; every read and write inside
            // the lambda goes through the same trans.
            var queue = new TransactionQueue();
            queue.Enqueue(trans =>
            {
                var rows = trans.ExecuteQuery("SELECT * FROM REL_PATIENT_PRESCRIPTION");

                foreach (var row in rows)
                {
                    var patientId = row["PATIENT_ID"].To<long>();
                    var patientAge = row["AGE"].To<int>();
                    var ageUnit = row["AGE_UNIT"].To<short>();
                    var cid = row["CID"].To<string>();
                    var prescriptionId = row["PRESCRIPTION_ID"].To<long>();

                    // If several relation rows share a PRESCRIPTION_ID, each one overwrites the
                    // previous update, so the last row read wins.
                    trans.ExecuteNonQuery("UPDATE PRESCRIPTION SET PATIENT_ID = ?, PATIENT_AGE = ?, PATIENT_AGE_UNIT = ?, CID = ? WHERE ID = ?",
                        patientId, patientAge, ageUnit, cid, prescriptionId);
                }
            });
            queue.Execute();

        }

        // versao:  7.6.31
        private void CopyPatientsToCustomers()
        {
            var queue = new TransactionQueue();
            queue.Enqueue(trans =>
            {
                // Each patient gets a fresh customer row whose document fields are null, because
                // patients carry no document data to copy.
                var rows = trans.ExecuteQuery("SELECT * FROM PATIENT");

                foreach (var row in rows)
                {
                    var id = row["ID"].To<long>();
                    var name = row["NAME"].To<string>();
                    var address = row["ADDRESS"].To<string>();
                    var gender = row["GENDER"].To<short>();
                    var birthday= row["BIRTHDAY"].To<DateTime>();
                    // RETURNING ID makes ExecuteScalar yield the generated customer ID, which the
                    // remap below needs.
                    var newId = trans.ExecuteScalar<long>("INSERT INTO CUSTOMER (NAME, DOCUMENT_TYPE, DOCUMENT_NUMBER, DISPATCHER, DOCUMENT_STATE, ADDRESS, GENDER, BIRTHDAY) VALUES (?, ?, ?, ?, ?, ?, ?, ?) RETURNING ID",
                                                            name, null, null, null, null, address, gender, birthday);

                    // SELL, REL_PATIENT_PRESCRIPTION and PRESCRIPTION all keep their PATIENT_ID
                    // columns, which now hold customer IDs. They are stored negated first and
                    // turned positive after the loop, so no row is remapped twice.
                    trans.ExecuteNonQuery("UPDATE SELL SET PATIENT_ID = ? WHERE PATIENT_ID = ?", -newId, id);
                    trans.ExecuteNonQuery("UPDATE REL_PATIENT_PRESCRIPTION SET PATIENT_ID = ? WHERE PATIENT_ID = ?", -newId, id);
                    trans.ExecuteNonQuery("UPDATE PRESCRIPTION SET PATIENT_ID = ? WHERE PATIENT_ID = ?", -newId, id);
                    
                }

                // Example: patient 5 becomes customer 2, and later patient 2 becomes customer 9.
                // Rows moved from 5 were stored as -2, so the WHERE PATIENT_ID = 2 updates for
                // patient 2 do not catch them. These three statements then flip -2 back to 2.
                trans.ExecuteNonQuery("UPDATE SELL SET PATIENT_ID = -PATIENT_ID WHERE PATIENT_ID < 0");
                trans.ExecuteNonQuery("UPDATE REL_PATIENT_PRESCRIPTION SET PATIENT_ID = -PATIENT_ID WHERE PATIENT_ID < 0");
                trans.ExecuteNonQuery("UPDATE PRESCRIPTION SET PATIENT_ID = -PATIENT_ID WHERE PATIENT_ID < 0");
            });
            queue.Execute();

        }

        /// <summary>
        /// Removes operation rows whose linked inventory, sell, transfer or purchase no longer has
        /// any manufacture group relation, using one check per operation kind.
        /// </summary>
        private void FixRemoveOperationsOrphans()
        {
            // Finds OP 4 operations that point at an inventory with no rows in
            // REL_INVENTORY_MANUFACTURE_GROUP; a null or zero inventory_id is not treated as a
            // link.
            var targets = DataObjectRow.Select(@"SELECT op.* FROM operation op
                                            WHERE NOT EXISTS (SELECT * FROM REL_INVENTORY_MANUFACTURE_GROUP rel
                                                           WHERE op.inventory_id = rel.INVENTORY_ID)
                                            AND op.inventory_id IS NOT NULL
                                            AND op.inventory_id <> 0
                                            AND op.OP = 4;");

            // remove operations orfas
            foreach (var target in targets)
            {
                var id = target["ID"].To<long>();
                var inventoryId = target["INVENTORY_ID"].To<long>();
                DataObjectRow.ExecuteNonQuery(@"DELETE FROM OPERATION WHERE ID = ?;", id);
                // This kind also deletes the inventory row itself. The later statements delete
                // only the operation.
                DataObjectRow.ExecuteNonQuery("DELETE FROM INVENTORY WHERE ID = ?;", inventoryId);
            }


            // Set-based form of the same check for OP 1: an operation goes when its
            // PRESCRIPTION_ID has no sell relation row. The op1.ID = op.ID condition ties the
            // subquery to the row being deleted.
            DataObjectRow.ExecuteNonQuery(@"DELETE FROM operation op1
                                        WHERE EXISTS
                                          ( SELECT op.* FROM operation op
                                            WHERE NOT EXISTS (SELECT * FROM REL_SELL_MANUFACTURE_GROUP rel
                                                           WHERE op.PRESCRIPTION_ID = rel.PRESCRIPTION_ID)
                                            AND op.PRESCRIPTION_ID IS NOT NULL
                                            AND op.PRESCRIPTION_ID <> 0
                                            AND op.OP = 1
	                                        AND op1.ID = op.ID);"
            );

            // For OP 2 the link is indirect: the operation survives only if some transfer with the
            // same TICKET_SALE_ID has at least one manufacture group relation.
            DataObjectRow.ExecuteNonQuery(@"DELETE FROM operation op1
                                        WHERE EXISTS
                                          ( SELECT op.* FROM operation op
                                            WHERE NOT EXISTS (SELECT * FROM REL_TRANSFER_MANUFACTURE_GROUP rel
                                            INNER JOIN TRANSFER p on (p.ID = rel.TRANSFER_ID)
                                                           WHERE  op.TICKET_SALE_ID = p.TICKET_SALE_ID)
                                            AND op.TICKET_SALE_ID IS NOT NULL
                                            AND op.TICKET_SALE_ID <> 0
	                                        AND op.OP = 2
	                                        AND op1.ID = op.ID);");

            // Same indirect check for OP 0, matched through PURCHASE by TICKET_SALE_ID.
            DataObjectRow.ExecuteNonQuery(@"DELETE FROM operation op1
                                        WHERE EXISTS
                                          ( SELECT op.* FROM operation op
                                            WHERE NOT EXISTS (SELECT * FROM REL_PURCHASE_MANUFACTURE_GROUP rel
                                            INNER JOIN PURCHASE p on (p.ID = rel.PURCHASE_ID)
                                                           WHERE  op.TICKET_SALE_ID = p.TICKET_SALE_ID)
                                            AND op.TICKET_SALE_ID IS NOT NULL
                                            AND op.TICKET_SALE_ID <> 0
	                                        AND op.OP = 0
	                                        AND op1.ID = op.ID);");


        }

        // versao 7.6.32
        private void FixTopMessageIsPending()
        {
            // Looks in the Firebird system table RDB$RELATION_FIELDS for the column, so the step
            // can run again without failing on an existing column.
            var tableRows = DataObjectRow.Select(@"SELECT 1 FROM RDB$RELATION_FIELDS REL WHERE (REL.RDB$RELATION_NAME = 'TOP_MESSAGE' AND REL.RDB$FIELD_NAME = 'IS_PENDING')");

            // DEFAULT 0 fills existing rows, which lets NOT NULL be added to a table that already
            // holds data.
            if (!tableRows.Any())
               DataObjectRow.ExecuteNonQuery(@"ALTER TABLE TOP_MESSAGE ADD IS_PENDING SMALLINT DEFAULT 0 NOT NULL;");

        }

        // versao 7.6.33
        private void FixAggregateProductsInPurchase()
        {
            // The inner query counts rows per purchase and manufacture group. The join brings back
            // every row of a pair that occurs more than once. For example, three rows for purchase
            // 7 and group 3 end up under the lookup key "7:3".
            var relGroups = DataObjectRow.Select(@"SELECT * FROM (SELECT rel.PURCHASE_ID, rel.MANUFACTURE_GROUP_ID, COUNT(rel.MANUFACTURE_GROUP_ID) as counter 
                                        FROM REL_PURCHASE_MANUFACTURE_GROUP rel GROUP BY rel.PURCHASE_ID, rel.MANUFACTURE_GROUP_ID) AS result INNER JOIN REL_PURCHASE_MANUFACTURE_GROUP rel
                                        ON (rel.PURCHASE_ID = result.PURCHASE_ID AND rel.MANUFACTURE_GROUP_ID = result.MANUFACTURE_GROUP_ID) WHERE result.COUNTER > 1").ToLookup(x => string.Format("{0}:{1}", x["PURCHASE_ID"], x["MANUFACTURE_GROUP_ID"]));

            // aqui esta acontecendo um conflito pois unificamos os ids, agrupando os produtos, e os ids das relacoes foram deletados
            AggregateProducts(relGroups, "REL_PURCHASE_MANUFACTURE_GROUP");
        }

        // versao 7.6.33
        private void FixAggregateProductsInSell()
        {
            // Unlike the other four tables, sell duplicates are only merged when the product type
            // is medicine; rows for other product types stay as they are.
            var relGroups = DataObjectRow.Select(@"SELECT * FROM(SELECT rel.SELL_ID, rel.MANUFACTURE_GROUP_ID, COUNT(rel.MANUFACTURE_GROUP_ID) AS counter
                                                            FROM REL_SELL_MANUFACTURE_GROUP rel INNER JOIN MANUFACTURE_GROUP mg ON (mg.ID = rel.MANUFACTURE_GROUP_ID) 
                                                            INNER JOIN PRODUCT p ON(p.ID=mg.PRODUCT_ID) WHERE p.PRODUCT_TYPE = ? GROUP BY rel.SELL_ID, rel.MANUFACTURE_GROUP_ID) AS result
                                                            INNER JOIN REL_SELL_MANUFACTURE_GROUP rel ON (rel.SELL_ID = result.SELL_ID AND rel.MANUFACTURE_GROUP_ID = result.MANUFACTURE_GROUP_ID) WHERE result.COUNTER > 1", ProductTypes.Medicine.To<int>()).ToLookup(x => string.Format("{0}:{1}", x["SELL_ID"], x["MANUFACTURE_GROUP_ID"]));

            // aqui esta acontecendo um conflito pois unificamos os ids, agrupando os produtos, e os ids das relacoes foram deletados
            AggregateProducts(relGroups, "REL_SELL_MANUFACTURE_GROUP");
        }

        // versao 7.6.33
        private void FixAggregateProductsInLost()
        {
            // Same duplicate search keyed by LOST_ID.
            var relGroups = DataObjectRow.Select(@"SELECT * FROM (SELECT rel.LOST_ID, rel.MANUFACTURE_GROUP_ID, COUNT(rel.MANUFACTURE_GROUP_ID) as counter 
                                        FROM REL_LOST_MANUFACTURE_GROUP rel GROUP BY rel.LOST_ID, rel.MANUFACTURE_GROUP_ID) AS result INNER JOIN REL_LOST_MANUFACTURE_GROUP rel
                                        ON (rel.LOST_ID = result.LOST_ID AND rel.MANUFACTURE_GROUP_ID = result.MANUFACTURE_GROUP_ID) WHERE result.COUNTER > 1").ToLookup(x => string.Format("{0}:{1}", x["LOST_ID"], x["MANUFACTURE_GROUP_ID"]));

            // aqui esta acontecendo um conflito pois unificamos os ids, agrupando os produtos, e os ids das relacoes foram deletados
            AggregateProducts(relGroups, "REL_LOST_MANUFACTURE_GROUP");
        }

        // versao 7.6.33
        private void FixAggregateProductsInTransfer()
        {
            // Same duplicate search keyed by TRANSFER_ID.
            var relGroups = DataObjectRow.Select(@"SELECT * FROM (SELECT rel.TRANSFER_ID, rel.MANUFACTURE_GROUP_ID, COUNT(rel.MANUFACTURE_GROUP_ID) as counter 
                                        FROM REL_TRANSFER_MANUFACTURE_GROUP rel GROUP BY rel.TRANSFER_ID, rel.MANUFACTURE_GROUP_ID) AS result INNER JOIN REL_TRANSFER_MANUFACTURE_GROUP rel
                                        ON (rel.TRANSFER_ID = result.TRANSFER_ID AND rel.MANUFACTURE_GROUP_ID = result.MANUFACTURE_GROUP_ID) WHERE result.COUNTER > 1").ToLookup(x => string.Format("{0}:{1}", x["TRANSFER_ID"], x["MANUFACTURE_GROUP_ID"]));

            // aqui esta acontecendo um conflito pois unificamos os ids, agrupando os produtos, e os ids das relacoes foram deletados
            AggregateProducts(relGroups, "REL_TRANSFER_MANUFACTURE_GROUP");
        }

        // versao 7.6.33
        private void FixAggregateProductsInAdjust()
        {
            // Same duplicate search keyed by INVENTORY_ID, the adjust records.
            var relGroups = DataObjectRow.Select(@"SELECT * FROM (SELECT rel.INVENTORY_ID, rel.MANUFACTURE_GROUP_ID, COUNT(rel.MANUFACTURE_GROUP_ID) as counter 
                                        FROM REL_INVENTORY_MANUFACTURE_GROUP rel GROUP BY rel.INVENTORY_ID, rel.MANUFACTURE_GROUP_ID) AS result INNER JOIN REL_INVENTORY_MANUFACTURE_GROUP rel
                                        ON (rel.INVENTORY_ID = result.INVENTORY_ID AND rel.MANUFACTURE_GROUP_ID = result.MANUFACTURE_GROUP_ID) WHERE result.COUNTER > 1").ToLookup(x => string.Format("{0}:{1}", x["INVENTORY_ID"], x["MANUFACTURE_GROUP_ID"]));

            // aqui esta acontecendo um conflito pois unificamos os ids, agrupando os produtos, e os ids das relacoes foram deletados
            AggregateProducts(relGroups, "REL_INVENTORY_MANUFACTURE_GROUP");
        }

        /// <summary>
        /// Recomputes the state of every top message with ValidationUtils and saves each message
        /// with its own Update call.
        /// </summary>
        private void FixMessageStates()
        {
            var messages = TopMessage.SelectAll();
            foreach (var message in messages)
            {
                var state = ValidationUtils.GetMessageState(message);
                message.State = state;
                message.Update();
            }
        }

        /// <summary>
        /// Merges each group of duplicate relation rows into its first row. Example: rows 10, 11
        /// and 12 with PROD_LENGTH 2, 3 and 5 leave row 10 holding 10, and rows 11 and 12 are
        /// deleted. tableName is put into the SQL as text; the callers here pass fixed table names.
        /// </summary>
        private void AggregateProducts(System.Collections.Generic.IEnumerable<System.Linq.IGrouping<string, DataObjectRow>> relGroups, string tableName)
        {
            foreach (var s in relGroups)
            {
                var objs = s.ToList();
                var baseRow = s.First();
                decimal totalLength = baseRow["PROD_LENGTH"].To<decimal>();
                // Takes the kept row out of the working list so the delete loop only reaches the
                // duplicates.
                objs.Remove(baseRow);
                foreach (var row in objs)
                {
                    long id = row["ID"].To<long>();
                    totalLength += row["PROD_LENGTH"].To<decimal>();
                    DataObjectRow.ExecuteNonQuery(string.Format("DELETE FROM {0} WHERE ID = ?", tableName), id);
                }
                // The sum is written only after the duplicates are gone, so the kept row ends up
                // with the whole quantity.
                DataObjectRow.ExecuteNonQuery(string.Format("UPDATE {0} SET PROD_LENGTH = ? WHERE ID = ?", tableName), totalLength, baseRow["ID"].To<long>());
            }
        }

        // versao 7.6.55
        private void FixRecalcBirthday()
        {
            // One row per patient, prescription and matching sell. Ordering by SELL_DATE means a
            // patient with several rows gets the birthday from the latest sell, because each later
            // update overwrites the earlier one.
            var patientQueryRows = DataObjectRow.Select(@"SELECT p.ID as PATIENT_ID, relp.AGE, relp.AGE_UNIT, s.SELL_DATE FROM PATIENT p
                                    INNER JOIN REL_PATIENT_PRESCRIPTION relp ON (relp.PATIENT_ID = p.ID)
                                    INNER JOIN SELL s ON (s.PATIENT_ID = p.ID)
                                    WHERE EXISTS (SELECT 1 FROM REL_SELL_MANUFACTURE_GROUP rs WHERE rs.SELL_ID = s.ID AND rs.PRESCRIPTION_ID = relp.PRESCRIPTION_ID)
                                    ORDER BY SELL_DATE ASC");

            foreach (var queryRow in patientQueryRows)
            {
                var patientId = queryRow["PATIENT_ID"].To<long>();
                var unit = (AgeUnit)queryRow["AGE_UNIT"].To<short>();
                var age = queryRow["AGE"].To<int>();
                var sellDate = queryRow["SELL_DATE"].To<DateTime>();

                DateTime age1;

                // Builds a DateTime whose distance from 0001-01-01 equals the recorded age. Years:
                // age 30 gives 0031-01-01, which is 30 years on. Months: age 30 gives monthYear 2
                // and monthRem 6, so 0003-07-01, which is 2 years 6 months on.
                switch (unit)
                {
                    case AgeUnit.Years:
                        age1 = new DateTime(age + 1, 1, 1);
                        break;
                    case AgeUnit.Months:
                        var monthYear = (int)Math.Floor(age / 12m);
                        var monthRem = age % 12;
                        age1 = new DateTime(monthYear + 1, monthRem + 1, 1);
                        break;
                    default:
                        // Any other age unit throws and stops the step at that row.
                        throw new ArgumentOutOfRangeException();
                }

                // Ticks count from 0001-01-01, so this span is the age. An age of 0 gives a zero
                // span, which makes the birthday equal the sell date. Leap days in the early years
                // can shift the result by about a day.
                var span1 = TimeSpan.FromTicks(age1.Ticks);
                var diff = sellDate - span1;
                // Date drops the time of day carried over from SELL_DATE.
                DataObjectRow.ExecuteNonQuery("UPDATE PATIENT SET BIRTHDAY = ? WHERE ID = ?", diff.Date, patientId);
            }
        }


    }
}
