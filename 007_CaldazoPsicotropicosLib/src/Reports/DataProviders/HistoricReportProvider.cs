/*
 * Builds a per-manufacture-group history of one product's movements, starting from the inventory
 * that Inventory.SelectInventoryDetails returns. GetData parses the parameter array and reads the
 * inventory date and starting quantity. It then loads movements from the medicine or chemistry
 * view, adds working columns, and inserts shadow rows that carry each group's inventoried
 * quantity. A backward pass over that table relabels operations and computes running previous and
 * current quantities. It copies rows into a cloned table, along with opening inventory rows, and
 * the result is flattened into DataObjectRow instances.
 */
namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces;
    using Bridevan.Biblioteca.DatabaseLib.DataObject;

    public class HistoricReportProvider : IReportDataProvider
    {
        #region Constants

        /// <summary>
        /// Positions in the parameter array given to GetData: index 3 holds the product id, 4 the
        /// manufacture group id and 5 the product type.
        /// </summary>
        private const int IND_MAN_GROUP_ID = 4;
        private const int IND_PROD_ID = 3;
        private const int IND_PROD_TYPE = 5;

        /// <summary>
        /// Product type 0 selects the medicine view and keeps CORRECTION_ID and PATIENT_ID when
        /// rows are copied; any other type uses the chemistry view.
        /// </summary>
        private const int PROD_TYPE_MEDICINE = 0;
        /// <summary>
        /// Group id used when parameter 4 is empty: the balance then runs across all groups without
        /// per-group resets, and a single combined inventory row is appended at the end.
        /// </summary>
        private const int FILTER_ALL_MAN_GROUPS = -1;
        /// <summary>
        /// Inventory id meaning there is no inventory; the starting quantity then stays 0 and the
        /// confirm date stays DateTime.MinValue.
        /// </summary>
        private const int NO_INVENTORY = 0;

        /// <summary>
        /// Written into the first two columns and PRODUCT_ID of every opening inventory row.
        /// </summary>
        private const int OP_TYPE_INPUT = 1;

        /// <summary>
        /// Second all-groups value; it only makes CreateShadowMovimentations load relations by
        /// product, while the post-processing still treats it as a per-group run.
        /// </summary>
        private const int FILTER_ALL_MAN_GROUP_GROUPED = -2;

        /// <summary>
        /// Marker written into OPERATION of shadow rows; the post-processing compares against it to
        /// keep those rows out of balance updates and out of the output.
        /// </summary>
        private const string SHADOW_SIGN = "_SHADOW_";

        #endregion

        #region Constructors and Destructors

        public HistoricReportProvider()
        {
        }

        #endregion

        #region Public Methods

        public List<DataObjectRow> GetData(params string[] parameters)
        {
            int productType;
            long productID;
            long maufactureGroupID;

            ExtractIntialDataFromRow(parameters, out productType, out productID, out maufactureGroupID);

            var previousLength = 0.0;
            var dblInventoryLength = 0.0;
            var objInventory = Inventory.SelectInventoryDetails();
            var confirmDate = DateTime.MinValue;

            // With no inventory, confirmDate stays DateTime.MinValue and both lengths stay 0.
            ExtractInventoryData(productID, maufactureGroupID, objInventory, ref confirmDate, ref previousLength, ref dblInventoryLength);

            var objDataSet = this.GetMovimentationsDataSet(confirmDate, maufactureGroupID, productID, productType);

            // The added columns must exist before shadow rows and the post-processing write
            // CURRENT_LENGTH, PREVIOUS_LENGTH and the other new fields.
            this.CreateExtraColumnsOnMovimentationsDataset(objDataSet);

            this.CreateShadowMovimentations(objDataSet, maufactureGroupID, productID, objInventory.Id);

            // Clone copies the schema, including the added columns, but no rows; the
            // post-processing fills it.
            var objDataSetNew = objDataSet.Clone();
            // Starting at 0 makes the first processed row count as a group change, so it gets an
            // opening inventory row unless its group id is 0.
            var previousManufactureGroup = 0L;

            // dblInventoryLength is passed by ref because per-group processing overwrites it; in
            // all-groups mode it keeps the value from ExtractInventoryData, which the combined row
            // then shows.
            this.MovimentationsDataSetPostProcessing(ref dblInventoryLength, productID, objDataSetNew, productType, confirmDate, objDataSet, objInventory, maufactureGroupID, previousLength, previousManufactureGroup);

            if (maufactureGroupID == FILTER_ALL_MAN_GROUPS)
            {
                MovimentationDatasetPostProcessingForAllManGroups(productType, confirmDate, dblInventoryLength, objDataSetNew, objDataSet);
            }

            // Only the first table of the output is returned.
            var result = objDataSetNew.Tables[0];

            return this.ConvertToDataObjectRow(result);
        }

        /// <summary>
        /// Adds one shadow row per inventory relation, with its ProductLength in PRODUCT_LENGTH and
        /// CURRENT_LENGTH. Relations are loaded by product for either all-groups value and by group
        /// otherwise. A shadow row goes just before the first row of its group, or at the end when
        /// the group has no rows, so a group that has inventory but no movements still produces a
        /// group change, and an opening row, in the backward pass.
        /// </summary>
        private void CreateShadowMovimentations(DataSet objDataSet, long lngMaufactureGroupId, long lngProductId, long lngInventoryId)
        {
            IEnumerable<RelInventoryManufactureGroup> lstRelInventoryManufactureGroups = null;

            if (lngMaufactureGroupId == FILTER_ALL_MAN_GROUP_GROUPED || lngMaufactureGroupId == FILTER_ALL_MAN_GROUPS)
            {
                lstRelInventoryManufactureGroups = RelInventoryManufactureGroup.SelectFromProdId(lngInventoryId, lngProductId);
            }
            else
            {
                lstRelInventoryManufactureGroups = RelInventoryManufactureGroup.SelectFromManGroupId(lngInventoryId, lngMaufactureGroupId);
            }


            foreach (var item in lstRelInventoryManufactureGroups)
            {
                var newRow = objDataSet.Tables[0].NewRow();

                var objManGroup = new ManufactureGroup(item.ManufactureGroupId);

                newRow["OPERATION"] = SHADOW_SIGN;
                newRow["PRODUCT_LENGTH"] = item.ProductLength;
                newRow["CURRENT_LENGTH"] = item.ProductLength;
                newRow["MANUFACTURE_GROUP_ID"] = item.ManufactureGroupId;
                newRow["MANUFACTURE_GROUP_NUMBER"] = objManGroup.Number;

                // The match may be a movement or a shadow row added earlier in this loop.
                var rw = objDataSet.Tables[0].Rows.Cast<DataRow>().FirstOrDefault(x => Convert.ToInt64(x["MANUFACTURE_GROUP_ID"]) == item.ManufactureGroupId);

                if (rw == null)
                {
                    objDataSet.Tables[0].Rows.Add(newRow);
                }
                else
                {
                    var intPos = objDataSet.Tables[0].Rows.IndexOf(rw);
                    objDataSet.Tables[0].Rows.InsertAt(newRow, intPos);
                }
            }
        }

        /// <summary>
        /// Adds one opening inventory row covering all groups, with the overall inventory length
        /// and dashes for group number. intIndex is the source table's row count, which is never
        /// below the output's, and DataRowCollection.InsertAt appends when the index is past the
        /// end, so the row lands after every copied movement.
        /// </summary>
        private static void MovimentationDatasetPostProcessingForAllManGroups(
            int intProductType, 
            DateTime dtConfirmDate, 
            double dblInventoryLength, 
            DataSet objDataSetNew, DataSet objDataSet)
        {
            var intIndex = objDataSet.Tables[0].Rows.Count;
            var objRowNewInventory = objDataSetNew.Tables[0].NewRow();

            objRowNewInventory["OPERATION_DATE"] = dtConfirmDate.ToString("dd/MM/yyyy");
            objRowNewInventory["OPERATION_DATE_STRING"] = dtConfirmDate.ToString("dd/MM/yyyy");
            objRowNewInventory["OPERATION"] = "INVENTÁRIO INICIAL";
            objRowNewInventory["DOCUMENT_NUMBER"] = "-----";
            objRowNewInventory["PRODUCT_NAME"] = "-----";
            objRowNewInventory["MANUFACTURE_GROUP_NUMBER"] = "-----";
            objRowNewInventory["PREVIOUS_LENGTH"] = "0";
            objRowNewInventory["PRODUCT_LENGTH"] = dblInventoryLength;
            objRowNewInventory["CURRENT_LENGTH"] = dblInventoryLength;
            objRowNewInventory["OPERATION_TYPE_CHAR"] = "I";
            objRowNewInventory[0] = OP_TYPE_INPUT;
            objRowNewInventory["OPERATION_TYPE"] = "5";
            objRowNewInventory[1] = OP_TYPE_INPUT;
            objRowNewInventory["SEND_DATE"] = dtConfirmDate;
            objRowNewInventory["PRODUCT_ID"] = OP_TYPE_INPUT;

            objDataSetNew.Tables[0].Rows.InsertAt(objRowNewInventory, intIndex);
        }

        /// <summary>
        /// Walks the source rows from last to first. Every row may get its OPERATION label and
        /// OPERATION_TYPE adjusted, but only rows without a correction get balances and are copied.
        /// Each copy is inserted at index 0 of the output, so the output keeps source order while
        /// balances accumulate from the bottom row upward. Shadow rows take part in group tracking
        /// but are never copied.
        /// </summary>
        private void MovimentationsDataSetPostProcessing(
            ref double dblInventoryLength, 
            long lngProductID, 
            DataSet objDataSetNew, 
            int intProductType, 
            DateTime dtConfirmDate, 
            DataSet objDataSet, 
            Inventory objInventory, 
            long lngMaufactureGroupID, 
            double dblPreviousLength, 
            long lngPreviousManufactureGroup)
        {
            DataRow objRow = null;
            // Balance after the latest real movement; shadow rows leave it untouched, and after
            // each row it becomes dblPreviousLength for the next one.
            var dblCurrentLength = dblPreviousLength;

            for (var intIndex = objDataSet.Tables[0].Rows.Count - 1; intIndex >= 0; intIndex--)
            {
                objRow = objDataSet.Tables[0].Rows[intIndex];

                // For OPERATION_TYPE 4, OPERATION holds a numeric code: codes 1 to 8 are replaced
                // by their text labels, and any other code is left as it is.
                if (objRow["OPERATION"] != SHADOW_SIGN && Convert.ToDouble(objRow["OPERATION_TYPE"]) == 4)
                {
                    if (Convert.ToInt32(objRow["OPERATION"]) == 1)
                    {
                        objRow["OPERATION"] = "Furto / Roubo";
                    }
                    else if (Convert.ToInt32(objRow["OPERATION"]) == 2)
                    {
                        objRow["OPERATION"] = "Avaria";
                    }
                    else if (Convert.ToInt32(objRow["OPERATION"]) == 3)
                    {
                        objRow["OPERATION"] = "Vencimento";
                    }
                    else if (Convert.ToInt32(objRow["OPERATION"]) == 4)
                    {
                        objRow["OPERATION"] = "Apreensão / Recolhimento pela Visa";
                    }
                    else if (Convert.ToInt32(objRow["OPERATION"]) == 5)
                    {
                        objRow["OPERATION"] = "Perda no processo";
                    }
                    else if (Convert.ToInt32(objRow["OPERATION"]) == 6)
                    {
                        objRow["OPERATION"] = "Coleta para controle de qualidade";
                    }
                    else if (Convert.ToInt32(objRow["OPERATION"]) == 7)
                    {
                        objRow["OPERATION"] = "Perda de exclusão da portaria 344";
                    }
                    else if (Convert.ToInt32(objRow["OPERATION"]) == 8)
                    {
                        objRow["OPERATION"] = "Por desvio de qualidade";
                    }
                }

                // A type-0 row takes its direction from the sign of PRODUCT_LENGTH: negative
                // becomes type 2 with the length made positive (-5 becomes 5), positive becomes
                // type 1, and zero stays type 0.
                if (objRow["OPERATION"] != SHADOW_SIGN
                    && Convert.ToDouble(objRow["OPERATION_TYPE"]) == 0
                    && Convert.ToDouble(objRow["PRODUCT_LENGTH"]) < 0)
                {
                    objRow["OPERATION_TYPE"] = 2;
                    objRow["PRODUCT_LENGTH"] = Convert.ToDouble(objRow["PRODUCT_LENGTH"]) * -1;
                }

                if (objRow["OPERATION"] != SHADOW_SIGN
                    && Convert.ToDouble(objRow["OPERATION_TYPE"]) == 0
                    && Convert.ToDouble(objRow["PRODUCT_LENGTH"]) > 0)
                {
                    objRow["OPERATION_TYPE"] = 1;
                }

                if (!HaveCorrection(objRow))
                {
                    // Outside all-groups mode, the first processed row of a new group resets the
                    // balance to that group's inventoried quantity and sets dblInventoryLength for
                    // its opening row.
                    if (lngMaufactureGroupID != FILTER_ALL_MAN_GROUPS && 
                        lngPreviousManufactureGroup != Convert.ToInt64(objRow["MANUFACTURE_GROUP_ID"]))
                    {
                        dblPreviousLength = CalcInventoryLenForCurrentManGroup(out dblInventoryLength, lngProductID, objInventory, objRow);
                    }

                    objRow["PREVIOUS_LENGTH"] = dblPreviousLength;

                    if (objRow["OPERATION"] != SHADOW_SIGN)
                    {
                        // Type 1 adds to the balance and is marked E; any other type subtracts, is
                        // marked S and has PRODUCT_LENGTH negated. Example: previous 10 and length
                        // 3 give 13 for E, or 7 for S with length -3.
                        if (Convert.ToDouble(objRow["OPERATION_TYPE"]) == 1)
                        {
                            objRow["OPERATION_TYPE_CHAR"] = "E";
                            objRow["CURRENT_LENGTH"] = dblPreviousLength + Convert.ToDouble(objRow["PRODUCT_LENGTH"]);
                            dblCurrentLength = Convert.ToDouble(objRow["CURRENT_LENGTH"]);
                        }
                        else
                        {
                            objRow["OPERATION_TYPE_CHAR"] = "S";
                            objRow["CURRENT_LENGTH"] = dblPreviousLength - Convert.ToDouble(objRow["PRODUCT_LENGTH"]);
                            objRow["PRODUCT_LENGTH"] = Convert.ToDouble(objRow["PRODUCT_LENGTH"]) * -1;
                            dblCurrentLength = Convert.ToDouble(objRow["CURRENT_LENGTH"]);
                        }

                        // Both date columns receive the operation date as dd/MM/yyyy text.
                        objRow["OPERATION_DATE"] = ((DateTime)objRow["OPERATION_DATE"]).ToString("dd/MM/yyyy");
                        objRow["OPERATION_DATE_STRING"] = ((DateTime)objRow["OPERATION_DATE"]).ToString("dd/MM/yyyy");
                    }

                    dblPreviousLength = dblCurrentLength;

                    // The opening row is inserted first, and this group's rows are then inserted
                    // above it. For source rows a, b, c of one group, the output reads a, b, c,
                    // then the opening row, and balances build from c upward.
                    if (lngMaufactureGroupID != FILTER_ALL_MAN_GROUPS && lngPreviousManufactureGroup != Convert.ToInt64(objRow["MANUFACTURE_GROUP_ID"]))
                    {
                        var objRowNewInventory = objDataSetNew.Tables[0].NewRow();

                        this.CreateInventoryMovimentation(dblInventoryLength, intProductType, dtConfirmDate, objRowNewInventory, objRow);

                        objDataSetNew.Tables[0].Rows.InsertAt(objRowNewInventory, 0);
                    }

                    var objRowNew = objDataSetNew.Tables[0].NewRow();
                    this.CopyRow(intProductType, objRowNew, objRow);

                    // A shadow row is copied into a new row, but that row is never added to the
                    // output.
                    if (objRow["OPERATION"] != SHADOW_SIGN)
                    {
                        objDataSetNew.Tables[0].Rows.InsertAt(objRowNew, 0);
                    }

                    // Lets the next row, which comes before this one in the source, detect a group
                    // change; corrected rows do not update it.
                    lngPreviousManufactureGroup = Convert.ToInt64(objRow["MANUFACTURE_GROUP_ID"]);
                }
            }
        }

        /// <summary>
        /// Returns the group's inventoried ProductLength and puts the same value in
        /// dblInventoryLength; both are 0 when there is no inventory or the stored length is 0.
        /// </summary>
        private static double CalcInventoryLenForCurrentManGroup(
            out double dblInventoryLength,
            long lngProductID,
            Inventory objInventory,
            DataRow objRow)
        {
            var dblPreviousLength = 0.0;
            dblInventoryLength = 0.0;

            if (objInventory.Id != NO_INVENTORY)
            {
                var objRelInvManGroup = RelInventoryManufactureGroup.SelectToDetailsProduct(
                        objInventory.Id,
                        lngProductID,
                        Convert.ToInt64(objRow["MANUFACTURE_GROUP_ID"]));

                if (objRelInvManGroup.ProductLength != 0)
                {
                    dblPreviousLength = Convert.ToDouble(objRelInvManGroup.ProductLength);
                    dblInventoryLength = Convert.ToDouble(objRelInvManGroup.ProductLength);
                }
            }

            return dblPreviousLength;
        }

        /// <summary>
        /// Fills an opening inventory row for one group, taking the group number from the row that
        /// triggered the change. PREVIOUS_LENGTH is 0, and PRODUCT_LENGTH and CURRENT_LENGTH both
        /// hold the inventoried quantity.
        /// </summary>
        private void CreateInventoryMovimentation(double dblInventoryLength, int intProductType, DateTime dtConfirmDate, DataRow objRowNewInventory, DataRow objRow)
        {
            objRowNewInventory["OPERATION_DATE"] = dtConfirmDate.ToString("dd/MM/yyyy");
            objRowNewInventory["OPERATION_DATE_STRING"] = dtConfirmDate.ToString("dd/MM/yyyy");
            objRowNewInventory["OPERATION"] = "INVENTÁRIO INICIAL";
            objRowNewInventory["DOCUMENT_NUMBER"] = "-----";
            objRowNewInventory["PRODUCT_NAME"] = "-----";
            objRowNewInventory["MANUFACTURE_GROUP_NUMBER"] = objRow["MANUFACTURE_GROUP_NUMBER"];
            objRowNewInventory["PREVIOUS_LENGTH"] = "0";
            objRowNewInventory["PRODUCT_LENGTH"] = dblInventoryLength;
            objRowNewInventory["CURRENT_LENGTH"] = dblInventoryLength;
            objRowNewInventory["OPERATION_TYPE_CHAR"] = "I";
            objRowNewInventory[0] = OP_TYPE_INPUT;
            objRowNewInventory["OPERATION_TYPE"] = "5";
            objRowNewInventory[1] = OP_TYPE_INPUT;
            objRowNewInventory["SEND_DATE"] = dtConfirmDate;
            objRowNewInventory["PRODUCT_ID"] = OP_TYPE_INPUT;
        }

        /// <summary>
        /// Copies each column by name; for non-medicine types, CORRECTION_ID and PATIENT_ID are
        /// skipped and keep the new row's defaults.
        /// </summary>
        private void CopyRow(int intProductType, DataRow objRowNew, DataRow objRow)
        {
            foreach (DataColumn dtCol in objRow.Table.Columns)
            {
                if (intProductType == PROD_TYPE_MEDICINE || 
                    (dtCol.ColumnName != "CORRECTION_ID" && dtCol.ColumnName != "PATIENT_ID"))
                {
                    objRowNew[dtCol.ColumnName] = objRow[dtCol];
                }
            }
        }

        /// <summary>
        /// True only when CORRECTION_ID is non-null and nonzero; a null or 0 value lets the row be
        /// processed and copied normally.
        /// </summary>
        private static bool HaveCorrection(DataRow objRow)
        {
            var blnRowHasCorrection = false;

            if (!Convert.IsDBNull(objRow["CORRECTION_ID"]))
            {
                blnRowHasCorrection = !0L.Equals(Convert.ToInt64(objRow["CORRECTION_ID"]));
            }

            return blnRowHasCorrection;
        }

        /// <summary>
        /// DataColumnCollection.Add(name) creates string columns, so the lengths and dates written
        /// into these columns are stored as text.
        /// </summary>
        private void CreateExtraColumnsOnMovimentationsDataset(DataSet objDataSet)
        {
            objDataSet.Tables[0].Columns.Add("PREVIOUS_LENGTH");
            objDataSet.Tables[0].Columns.Add("CURRENT_LENGTH");
            objDataSet.Tables[0].Columns.Add("OPERATION_DATE_STRING");
            objDataSet.Tables[0].Columns.Add("OPERATION_TYPE_CHAR");
        }

        /// <summary>
        /// Both views receive the same product, confirm date and group filter; only the product
        /// type decides between them.
        /// </summary>
        private DataSet GetMovimentationsDataSet(DateTime dtConfirmDate, long lngMaufactureGroupID, long lngProductID, int intProductType)
        {
            DataSet objDataSet;

            if (intProductType == PROD_TYPE_MEDICINE)
            {
                objDataSet = ViewMedicine.SelectToDetailsAbove(lngProductID, dtConfirmDate, lngMaufactureGroupID);
            }
            else
            {
                objDataSet = ViewChemistry.SelectToDetailsAbove(lngProductID, dtConfirmDate, lngMaufactureGroupID);
            }
            return objDataSet;
        }

        /// <summary>
        /// With an inventory, sets the confirm date from InventoryDate, and sets both lengths to
        /// the relation's ProductLength when it is nonzero; without one, all three ref values keep
        /// the caller's values.
        /// </summary>
        private void ExtractInventoryData(long lngProductID, long lngMaufactureGroupID, Inventory objInventory, ref DateTime dtConfirmDate, ref double dblPreviousLength, ref double dblInventoryLength)
        {
            if (objInventory.Id != NO_INVENTORY)
            {
                var objRelInvManGroup = RelInventoryManufactureGroup.SelectToDetailsProduct(
                    objInventory.Id,
                    lngProductID,
                    lngMaufactureGroupID);

                if (objRelInvManGroup.ProductLength != 0)
                {
                    dblPreviousLength = Convert.ToDouble(objRelInvManGroup.ProductLength);
                    dblInventoryLength = Convert.ToDouble(objRelInvManGroup.ProductLength);
                }

                dtConfirmDate = Convert.ToDateTime(objInventory.InventoryDate);
            }
        }

        /// <summary>
        /// Needs at least six entries. An empty product id gives 0, and an empty group id gives
        /// FILTER_ALL_MAN_GROUPS. The type goes through Convert.ToInt16, so empty or non-numeric
        /// text there throws FormatException.
        /// </summary>
        private void ExtractIntialDataFromRow(string[] parameters, out int intProductType, out long lngProductID, out long lngMaufactureGroupID)
        {
            lngProductID = 0;

            if (!parameters[IND_PROD_ID].Equals(string.Empty))
            {
                lngProductID = Convert.ToInt64(parameters[IND_PROD_ID]);
            }

            lngMaufactureGroupID = 0;

            if (!parameters[IND_MAN_GROUP_ID].Equals(string.Empty))
            {
                lngMaufactureGroupID = Convert.ToInt64(parameters[IND_MAN_GROUP_ID]);
            }
            else
            {
                lngMaufactureGroupID = FILTER_ALL_MAN_GROUPS;
            }

            intProductType = Convert.ToInt16(parameters[IND_PROD_TYPE]);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates one DataObjectRow per DataRow, keyed by column name and in table order; an empty
        /// table yields an empty list.
        /// </summary>
        public List<DataObjectRow> ConvertToDataObjectRow(DataTable objDataTable)
        {
            var objListDataObjectRow = new List<DataObjectRow>();

            foreach (DataRow dtRow in objDataTable.Rows)
            {
                var objDataObjectRow = new DataObjectRow();

                foreach (DataColumn dtCol in objDataTable.Columns)
                {
                    objDataObjectRow[dtCol.ColumnName] = dtRow[dtCol.ColumnName];
                }

                objListDataObjectRow.Add(objDataObjectRow);
            }

            return objListDataObjectRow;
        }

        #endregion
    }
}
