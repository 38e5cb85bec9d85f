/*
 * Builds the rows for the stock movement report. GetData takes the period, product type, operation
 * type and product class from its string parameters. It takes the optional manufacturer group,
 * product, customer, patient, supplier and doctor filters from
 * ReportTransformer.Instance.ReportParameters, then queries the medicine or chemistry movement
 * view. When a doctor is given, it narrows the rows in memory to sales linked to that doctor's
 * prescriptions. It also writes a doctor-specific empty-result message back into the report
 * parameters. Chemistry rows finally get their quantity and measure unit rewritten as display
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    public class MovimentationReportProvider : IReportDataProvider
    {
        /// <summary>
        /// Parameters, in order: start date, end date, product type, operation type and product
        /// class. An empty start or end date widens to DateTime.MinValue or MaxValue, and an empty
        /// operation type becomes 0. Product type and class are always converted, so they must be
        /// numeric.
        /// </summary>
        public List<DataObjectRow> GetData(params string[] parameters)
        {
            var date1 = (parameters[0] != "") ? Convert.ToDateTime(parameters[0]) : DateTime.MinValue;
            var date2 = (parameters[1] != "") ? Convert.ToDateTime(parameters[1]) : DateTime.MaxValue;
            int listOptionFilter = (parameters[3] != "") ? Convert.ToInt32(parameters[3]) : 0;
            // A filter applies only when its report parameter is not null. Each one is converted
            // to a long at the point its condition is appended.
            var manufacturerGroupId = ReportTransformer.Instance.ReportParameters["Movimentation.filter.manGroup"];
            var product = ReportTransformer.Instance.ReportParameters["Movimentation.filter.medicine"];
            var customer = ReportTransformer.Instance.ReportParameters["Movimentation.filter.customer"];
            var patient = ReportTransformer.Instance.ReportParameters["Movimentation.filter.patient"];
            var supplier = ReportTransformer.Instance.ReportParameters["Movimentation.filter.supplier"];
            var doctor = ReportTransformer.Instance.ReportParameters["Movimentation.filter.doctor"];
            var isFilteredByDoctor = Convert.ToBoolean(ReportTransformer.Instance.ReportParameters["Movimentation.filter.isFilteredByDoctor"]);
            int productType = Convert.ToInt32(parameters[2]);
            int productClass = Convert.ToInt32(parameters[4]);

            var query = new StringBuilder();
            // The argument order must match the placeholder order: the start date, the end date,
            // then the operation type, then each optional filter in the order it is appended below.
            var queryArgs = new List<object> { date1, date2, listOptionFilter };

            // Only product types 0 and 1 build a query, and the two branches differ only in the
            // view they read.
            if (productType == 0)
            {
                query.Append(" SELECT ");
                query.Append(" * FROM VW_MEDICINE");

                query.Append(" WHERE ");
                query.Append(" ( operation_date >= ? ) AND ( operation_date <= ? )");
                query.Append(" AND operation_type = ?");
                // Rows with a nonzero correction_id are left out, so only rows with a null or 0
                // correction_id are returned.
                query.Append(" AND (correction_id is null or correction_id = 0) ");
                // Product class goes into the SQL text, not into queryArgs. It takes no
                // placeholder, so it does not shift the argument order.
                query.AppendFormat(" AND product_class = {0}", productClass);

                // Each optional filter appends its placeholder and its argument together. This
                // keeps queryArgs aligned with the placeholders whichever subset of filters is
                // set.
                if (manufacturerGroupId != null)
                {
                    query.Append(" AND manufacture_group_id = ?");
                    queryArgs.Add(Convert.ToInt64(manufacturerGroupId));
                }

                if (product != null)
                {
                    query.Append(" AND product_id = ?");
                    queryArgs.Add(Convert.ToInt64(product));
                }

                if (customer != null)
                {
                    query.Append(" AND customer_id = ?");
                    queryArgs.Add(Convert.ToInt64(customer));
                }

                if (patient != null)
                {
                    query.Append(" AND patient_id = ?");
                    queryArgs.Add(Convert.ToInt64(patient));
                }

                if (supplier != null)
                {
                    query.Append(" AND supplier_id = ?");
                    queryArgs.Add(Convert.ToInt64(supplier));
                }

                query.Append(" ORDER BY operation_date DESC, id DESC, product_name");


            }
            else if (productType == 1)
            {
                query.Append(" SELECT ");
                query.Append(" * FROM VW_CHEMISTRY");

                query.Append(" WHERE ");
                query.Append("( operation_date >= ? ) AND ( operation_date <= ? )");
                query.Append(" AND operation_type = ?");
                query.Append(" AND (correction_id is null or correction_id = 0) ");
                query.AppendFormat(" AND product_class = {0}", productClass);

                if (manufacturerGroupId != null)
                {
                    query.Append(" AND manufacture_group_id = ?");
                    queryArgs.Add(Convert.ToInt64(manufacturerGroupId));
                }

                if (product != null)
                {
                    query.Append(" AND product_id = ?");
                    queryArgs.Add(Convert.ToInt64(product));
                }

                if (customer != null)
                {
                    query.Append(" AND customer_id = ?");
                    queryArgs.Add(Convert.ToInt64(customer));
                }

                if (patient != null)
                {
                    query.Append(" AND patient_id = ?");
                    queryArgs.Add(Convert.ToInt64(patient));
                }

                if (supplier != null)
                {
                    query.Append(" AND supplier_id = ?");
                    queryArgs.Add(Convert.ToInt64(supplier));
                }

                query.Append(" ORDER BY operation_date DESC, id DESC, product_name");

            }

            List<DataObjectRow> objDataTable;
            // The main query runs under the shared lock. The doctor lookups below take the lock
            // again separately.
            lock (DatabaseLock.SYNC_ROOT)
            {
                objDataTable = DataObjectRow.Select(query.ToString(), queryArgs.ToArray());
            }
            if (doctor != null)
            {
                var result = new List<DataObjectRow>();
                var sb = new StringBuilder();
                // Lists the REL_SELL_MANUFACTURE_GROUP ids for the doctor's prescriptions. The
                // outer joins also yield rows with a null REL.ID, for example a prescription with
                // no linked sale; those rows are dropped after the query.
                sb.AppendLine("SELECT ");
                sb.AppendLine("    REL.ID AS ID,  ");
                sb.AppendLine("    PRESCRIPTION.ID AS PRESCRIPTION_ID, ");
                sb.AppendLine("    DOCTOR.ID AS DOCTOR_ID ");
                sb.AppendLine("        FROM DOCTOR ");
                sb.AppendLine("            LEFT OUTER JOIN PRESCRIPTION ");
                sb.AppendLine("                ON PRESCRIPTION.DOCTOR_ID = DOCTOR.ID ");
                sb.AppendLine("                    LEFT OUTER JOIN REL_SELL_MANUFACTURE_GROUP REL ");
                sb.AppendLine("                        ON PRESCRIPTION.ID = REL.PRESCRIPTION_ID WHERE DOCTOR_ID = ?;");

                var doctorName = string.Empty;
                List<DataObjectRow> vw;
                string conseljoUf;
                string conselhoState;
                string professionalRegister;
                lock (DatabaseLock.SYNC_ROOT)
                {
                    var doctorId = Convert.ToInt64(doctor);
                    vw = DataObjectRow.Select(sb.ToString(), doctorId);
                    // Reads the doctor's name, council, council state and registration number for
                    // the empty-result message.
                    var singleDoctor = DataObjectRow.SelectSingle("SELECT * FROM DOCTOR WHERE ID = ?", doctorId);
                    doctorName = singleDoctor["NAME"].ToString();
                    conseljoUf = singleDoctor["PROFESSIONAL_CONCIL"].ToString();
                    conselhoState = singleDoctor["CONCIL_STATE"].ToString();
                    professionalRegister = singleDoctor["PROFESSIONAL_REGISTER"].ToString();
                }

                // Removing the null ids first keeps the cast to long below from meeting a DBNull.
                vw = vw.Where(x => !Convert.IsDBNull(x["ID"])).ToList();
                // Overwrites the report's empty-result text, so an empty report names the doctor
                // as name ( council-state register ).
                ReportTransformer.Instance.ReportParameters["Movimentation.emptyText"] =
                    $"Não foram encontadas movimentações do prescritor <strong>{doctorName} ( {conseljoUf}-{conselhoState} {professionalRegister} )</strong> para esta busca.";
                // Holds REL ids, which are matched against each movement row's ID. Contains scans
                // the list, so the cost grows with rows times ids.
                var prescriptions = vw.Select(dataObjectRow => (long) dataObjectRow["ID"]).ToList();

                // Only rows with operation type 2 are checked against the doctor's ids; other
                // types pass through. The query already restricted operation_type to the requested
                // value. So when that value is 2 every row is checked, and otherwise none is
                // removed.
                foreach (var dataObjectRow in objDataTable)
                {
                    var operationType = (int) dataObjectRow["OPERATION_TYPE"];
                    if (operationType == 2)
                    {
                        if (prescriptions.Contains((long)dataObjectRow["ID"]))
                            result.Add(dataObjectRow);
                    }
                    else
                        result.Add(dataObjectRow);
                }

                objDataTable = result;
            }

            // For chemistry, product_length becomes a four-decimal string and measure_type codes 1
            // to 3 become unit names; other codes keep their number. The same row objects are
            // changed in place and collected into a new list.
            if (productType == 1)
            {
                var resu = new List<DataObjectRow>();

                foreach (var dataObjectRow in objDataTable)
                {
                    dataObjectRow["product_length"] = Convert.ToDouble(dataObjectRow["product_length"]).ToString("n4");
                    switch (Convert.ToInt16(dataObjectRow["measure_type"]))
                    {
                        case 1:
                            dataObjectRow["measure_type"] = "Grama";
                            break;
                        case 2:
                            dataObjectRow["measure_type"] = "Mililitro";
                            break;
                        case 3:
                            dataObjectRow["measure_type"] = "Unidade (U)";
                            break;
                    }
                    resu.Add(dataObjectRow);
                }

                return resu;
            }
            else
            {
                return objDataTable;
            }
        }
    }
}
