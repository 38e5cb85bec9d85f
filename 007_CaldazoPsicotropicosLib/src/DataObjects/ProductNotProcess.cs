/*
 * Maps rows of the PRODUCT_NOT_PROCESS table, each holding product data along with a counter and a
 * processed flag, and offers lookups over them. SelectProductByData finds the rows whose register,
 * type, class, code, list and manufacturer all match exactly. SelectProductsNeedSync picks the
 * rows whose counter has reached 5 and whose flag is still 0. Insert, Update and Delete pass
 * straight to the base class and are marked for data-source binding. Most properties read through
 * Convert without a null check; List is the one that tests for DBNull itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [System.ComponentModel.DataObject]
    public class ProductNotProcess : PsicoDataObject
    {
        public ProductNotProcess()
            : base("PRODUCT_NOT_PROCESS")
        {
        }

        public ProductNotProcess(long id)
            : this()
        {
            // The id is formatted straight into the SQL text.
            string strSql = string.Format("SELECT * FROM PRODUCT_NOT_PROCESS WHERE id={0}", id);
            this.SelectInternal(strSql);
        }

        #region Propriedades

        public long Id
        {
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public int Counter
        {
            get { return Convert.ToInt32(this["COUNTER"]); }
            set { this["COUNTER"] = value; }
        }

        public string RegisterMs
        {
            // Convert.ToString turns a DBNull into an empty string; the other string properties
            // behave the same way.
            get { return Convert.ToString(this["REGISTER_MS"]); }
            set { this["REGISTER_MS"] = value; }
        }

        public string Name
        {
            get { return Convert.ToString(this["NAME"]); }
            set { this["NAME"] = value; }
        }

        public int ProductType
        {
            get { return Convert.ToInt32(this["PRODUCT_TYPE"]); }
            set { this["PRODUCT_TYPE"] = value; }
        }

        public int ProductClass
        {
            get { return Convert.ToInt32(this["PRODUCT_CLASS"]); }
            set { this["PRODUCT_CLASS"] = value; }
        }

        public string CodeDcb
        {
            get { return Convert.ToString(this["CODE_DCB"]); }
            set { this["CODE_DCB"] = value; }
        }

        /// <summary>
        /// Reads null and negative values as 0, so -1 reads as 0 and 3 reads as 3; the setter
        /// stores the value as given, negatives included.
        /// </summary>
        public int List
        {
            get 
            {
                if (this["LIST"] == DBNull.Value)
                    return 0;
                
                int result = Convert.ToInt32(this["LIST"]);
                if (result >= 0)
                    return result;
                
                return 0;
            }
            set { this["LIST"] = value; }
        }

        public string ManufactureName
        {
            get { return Convert.ToString(this["MANUFACTURE_NAME"]); }
            set { this["MANUFACTURE_NAME"] = value; }
        }

        public string BarCode
        {
            get { return Convert.ToString(this["BAR_CODE"]); }
            set { this["BAR_CODE"] = value; }
        }

        public bool Processed
        {
            get { return Convert.ToBoolean(this["PROCESSED"]); }
            // Written as 1 or 0; read back through Convert.ToBoolean, so any nonzero stored value
            // counts as true.
            set { this["PROCESSED"] = Convert.ToInt32(value); }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new[] { "id" }; }
        }

        protected override string[] ReadOnlyFields
        {
            get { return new[] { "id" }; }
        }

        #endregion

        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new ProductNotProcess();
        }

        /// <summary>
        /// Every filter is an equality test, so a null string argument matches no row, because
        /// comparing with NULL in SQL is never true.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static List<ProductNotProcess> SelectProductByData(string productName, int productType, string registerMs, string codeDcb, int list, 
                                                                string manufactureName, int productClass)
        {
            // Each ? appended below is paired with the value added right after it; the Append and
            // Add calls must stay in the same order or values land on the wrong columns.
            List<object> parameters = new List<object>();

            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT p.* FROM PRODUCT_NOT_PROCESS p");

            sql.Append(" WHERE p.REGISTER_MS = ? ");
            parameters.Add(registerMs);

            sql.Append(" AND p.PRODUCT_TYPE = ? ");
            parameters.Add(productType);

            sql.Append(" AND p.PRODUCT_CLASS = ? ");
            parameters.Add(productClass);

            sql.Append(" AND p.CODE_DCB = ? ");
            parameters.Add(codeDcb);

            sql.Append(" AND p.LIST = ? ");
            parameters.Add(list);

            sql.Append(" AND p.MANUFACTURE_NAME = ? ");
            parameters.Add(manufactureName);

            // SelectInternal fills the list passed in, and its result is cast back with as, so a
            // result of another type gives null.
            List<ProductNotProcess> result = (new ProductNotProcess().SelectInternal(new List<ProductNotProcess>(),
                                                                               sql.ToString(),
                                                                               parameters.ToArray()) as List<ProductNotProcess>);

            // Zero rows and a failed cast both return null, so callers test for null rather than
            // for an empty list.
            if (result != null && result.Count > 0)
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Seleciona todos os produtos que precisa serem sicronizados com o portal do SNGPC
        /// Criterio : Processed = 0, Counter com valor que sera necessário ter as devidas alterações
        /// </summary>
        /// <returns>Lista dos produtos para serem processados</returns>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static List<ProductNotProcess> SelectProductsNeedSync()
        {
            // Selects rows with COUNTER at 5 or more and PROCESSED at 0, the value the Processed
            // setter writes for false.
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT p.* FROM PRODUCT_NOT_PROCESS p");

            sql.Append(" WHERE p.COUNTER >= 5 ");
            sql.Append(" AND p.PROCESSED = 0 ");
        
            // The result is returned as is, without the null-for-empty step of
            // SelectProductByData.
            return (new ProductNotProcess().SelectInternal(new List<ProductNotProcess>(),
                       sql.ToString()) as List<ProductNotProcess>);
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Insert)]
        public static ProductNotProcess Insert(ProductNotProcess o)
        {
            // The base Insert result is cast back with as, so a result of another type comes back
            // as null.
            return o.Insert() as ProductNotProcess;
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update)]
        public static ProductNotProcess Update(ProductNotProcess o)
        {
            return o.Update() as ProductNotProcess;
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete)]
        public static void Delete(ProductNotProcess o)
        {
            o.Delete();
        }
    }
}
