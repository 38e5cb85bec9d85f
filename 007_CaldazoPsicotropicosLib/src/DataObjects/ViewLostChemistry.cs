/*
 * Wraps rows of the VW_LOST_CHEMISTRY view as read-only objects: each property has only a getter
 * that converts one column, and there are no insert, update or delete wrappers. SelectAll returns
 * every row of the view. SelectByMessage, the method marked for data-source binding, keeps only
 * rows whose LOST_DATE falls within a TopMessage's start and end dates. Both build a fresh
 * instance and call SelectInternal with a new list.
 */
using System.ComponentModel;
using System;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
	public class ViewLostChemistry : PsicoDataObject
	{
		public ViewLostChemistry() : base("VW_LOST_CHEMISTRY")
		{
        }


        public long TopMessageID
        {
            get
            {
                return Convert.ToInt64(this["top_message_id"]);
            }
        }

        public long Motive
        {
            get
            {
                // Unlike ViewLostMedicine.Motive, a null MOTIVE is not mapped here, so
                // Convert.ToInt64 throws InvalidCastException on DBNull.
                return Convert.ToInt64(this["MOTIVE"]);
            }
        }

        public string CodeDCB
        {
            get
            {
                return Convert.ToString(this["PRODUCT_CODE_DCB"]);
            }
        }

        public string ManufactureGroupNumber
        {
            get
            {
                return Convert.ToString(this["MANUFACTURE_GROUP_NUMBER"]);
            }
        }

        public string SupplierCNPJ
        {
            get
            {
                return Convert.ToString(this["SUPPLIER_CNPJ"]);
            }
        }

        public decimal LostLength
        {
            get
            {
                // LostLength is read as decimal here, so fractional quantities keep their digits.
                return Convert.ToDecimal(this["LOST_LENGTH"]);
            }
        }

        public long LostMeasureType
        {
            get
            {
                return Convert.ToInt64(this["LOST_MEASURE_TYPE"]);
            }
        }

        public long ProductID
        {
            get
            {
                return Convert.ToInt64(this["PRODUCT_ID"]);
            }
        }

        public DateTime LostDate
        {
            get
            {
                return Convert.ToDateTime(this["LOST_DATE"]);
            }
        }

        public long CorrectionId
        {
            get 
            {
                // A null correction id reads as 0, so 0 means no correction. The other numeric
                // getters call Convert directly, and Convert.ToInt64 throws InvalidCastException
                // on DBNull.
                if (this["CORRECTION_ID"] == DBNull.Value)
                {
                    return 0;
                }
                else
                {
                    return Convert.ToInt64(this["CORRECTION_ID"]);
                }
            }
        }

        public static System.Collections.Generic.List<ViewLostChemistry> SelectAll()
        {
            return (new ViewLostChemistry()).SelectInternal(new System.Collections.Generic.List<ViewLostChemistry>(), "SELECT * FROM VW_LOST_CHEMISTRY") as System.Collections.Generic.List<ViewLostChemistry>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Collections.Generic.List<ViewLostChemistry> SelectByMessage(TopMessage topMessage)
        {
            // Both bounds are inclusive and bind in order: StartDate, then EndDate. A null
            // topMessage throws NullReferenceException before any query runs.
            return (new ViewLostChemistry()).SelectInternal(new System.Collections.Generic.List<ViewLostChemistry>(), "SELECT * FROM VW_LOST_CHEMISTRY WHERE ((LOST_DATE >= ?) AND (LOST_DATE <= ?))", new object[] { topMessage.StartDate, topMessage.EndDate }) as System.Collections.Generic.List<ViewLostChemistry>;
        }



        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new ViewLostChemistry();
        }

        /// <summary>
        /// No read-only or primary-key columns are declared for this view.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get { return new string[] { }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { }; }
        }
    }
}
