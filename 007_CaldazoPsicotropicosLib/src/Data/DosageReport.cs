/*
 * Builds a data adapter from the default database factory whose select command lists finished
 * products with their registration, dosage range, manufacturer name and matching chemical
 * substance. The connection is created but left closed; the caller's Fill opens and closes it.
 */
using System.Data;
using System.Data.Common;
using Bridevan.Biblioteca.DatabaseLib.Factories;

namespace Caldazo.Psicotropicos.Lib.Data
{
    public class DosageReport
    {
        /// <summary>
        /// Create a specific adapter for Dosage report 
        /// </summary>
        /// <returns>DbDataAdapter</returns>
        public static DbDataAdapter CreateDosageReportAdapter()
        {
            IDbConnection connection = FactoryManager.Instance.DefaultFactory.CreateConnection();

            DbDataAdapter dbDataAdapter =
                FactoryManager.Instance.DefaultFactory.CreateDbDataAdapter();

            dbDataAdapter.SelectCommand =
                (DbCommand)FactoryManager.Instance.DefaultFactory.CreateCommand();

            // The select command must have a connection before Fill, so the factory's
            // IDbConnection is cast to DbConnection here.
            dbDataAdapter.SelectCommand.Connection = (DbConnection)connection;

            // PRODUCT_TYPE 0 rows are the products listed, and each is joined to the PRODUCT_TYPE
            // 1 row that shares its CODE_DCB to get CHEMISTRY_NAME. Both joins are LEFT, so a
            // product with no manufacturer or no substance row still appears with null names,
            // while two matching substance rows would list the product twice.
            string sqlText = @"SELECT  
                                    p.ID AS ID,
                                    p.NAME as PRODUCT_NAME,
                                    p.REGISTER_MS,
                                    m.NAME as MANUFACTURE_NAME,
                                    product_chemistry.NAME as CHEMISTRY_NAME,
                                    p.DOSAGE_MIN,
                                    p.DOSAGE_MAX
                         
                                    FROM
                                    product p
                                    LEFT JOIN manufacture m ON (p.manufacture_id=m.id )
                                    LEFT JOIN product product_chemistry ON (p.CODE_DCB=product_chemistry.CODE_DCB and product_chemistry.PRODUCT_TYPE = 1)

                                    WHERE p.PRODUCT_TYPE = 0

                                    ORDER BY p.NAME;";

            dbDataAdapter.SelectCommand.CommandText = sqlText;

            return dbDataAdapter;
        }
    }
}
