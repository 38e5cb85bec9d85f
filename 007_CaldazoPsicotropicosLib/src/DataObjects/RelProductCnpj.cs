/*
 * Maps REL_PRODUCT_CNPJ rows, each linking a product id to a CNPJ string. It provides an id
 * constructor, column properties, and insert, update and delete wrappers marked for data-source
 * binding. HasPreviousRecord counts the rows for a product and CNPJ pair and tells whether at
 * least one already exists.
 */
using System;
using System.Text;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class RelProductCnpj : PsicoDataObject
    {
        public RelProductCnpj()
            :
            base("REL_PRODUCT_CNPJ")
        {
        }

        public RelProductCnpj(long id)
            :
            this()
        {
            // The id is formatted into the query text and the matching row is loaded into this
            // instance.
            string strSQL = string.Format("SELECT * FROM REL_PRODUCT_CNPJ WHERE id={0}", id);
            this.SelectInternal(strSQL);
        }

        public Int64 Id
        {
            get 
            {
                return Convert.ToInt64(this["ID"]);
            }
            set
            {
                this["ID"] = value;
            }
        }

        public Int64 ProductId
        {
            get
            {
                // Unlike Cnpj, a DBNull here makes Convert.ToInt64 throw.
                return Convert.ToInt64(this["PRODUCT_ID"]);
            }
            set
            {
                this["PRODUCT_ID"] = value;
            }
        }

        public String Cnpj
        {
            get
            {
                // Convert.ToString turns DBNull into an empty string, so a missing CNPJ reads as
                // empty instead of throwing.
                return Convert.ToString(this["CNPJ"]);
            }
            set
            {
                this["CNPJ"] = value;
            }
        }

        protected override string[] ReadOnlyFields
        {
            get
            {
                // ID is read-only here and the sole primary key column below.
                return new string[] { "ID" };
            }
        }

        protected override string[] PrimaryKeyFields
        {
            get
            {
                return new String[] { "ID" };
            }
        }

        public override DataObject CreateNew()
        {
            return new RelProductCnpj();
        }

        public static Boolean HasPreviousRecord(long productId, string cnpj) 
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(
                " SELECT COUNT(ID) AS counter FROM REL_PRODUCT_CNPJ p ");
            sb.Append(
                " WHERE p.PRODUCT_ID = ? ");
            sb.Append(
                " AND p.CNPJ = ? ");

            DataObjectRow row;
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Both values are bound as parameters, under the shared database lock.
                row = DataObjectRow.SelectSingle(sb.ToString(), productId, cnpj);
            }

            // A DBNull counter is treated as 0. Any count above zero, duplicates included, returns
            // true.
            return (Convert.ToInt32(row["COUNTER"] == DBNull.Value ? 0 : row["COUNTER"]) > 0);
        }

        [DataObjectMethodAttribute(DataObjectMethodType.Insert)]
        public static RelProductCnpj Insert(RelProductCnpj o)
        {
            // Casts the inherited Insert result back to RelProductCnpj; any other runtime type
            // would throw InvalidCastException.
            return (RelProductCnpj)o.Insert();
        }

        [DataObjectMethodAttribute(DataObjectMethodType.Update)]
        public static RelProductCnpj Update(RelProductCnpj o)
        {
            return (RelProductCnpj)o.Update();
        }

        [DataObjectMethodAttribute(DataObjectMethodType.Delete)]
        public static void Delete(RelProductCnpj o)
        {
            o.Delete();
        }
    }
}
