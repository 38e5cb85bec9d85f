/*
 * Wraps rows of the VW_LOST_MEDICINE view as read-only objects whose getters each convert one
 * column, with no setters or save wrappers. SelectByMessage, marked for data-source binding,
 * returns rows with LOST_DATE inside a TopMessage's start and end dates and only for active
 * products. SelectAll applies no filter at all. Two columns get their own null handling: MOTIVE
 * and CORRECTION_ID.
 */
using System.ComponentModel;
using System;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
	public class ViewLostMedicine : PsicoDataObject
	{
		public ViewLostMedicine() : base("VW_LOST_MEDICINE")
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
                // A null MOTIVE reads as -1, while a null CORRECTION_ID below reads as 0, so each
                // sentinel must be checked on its own terms.
                if (this["MOTIVE"] != DBNull.Value)
                    return Convert.ToInt64(this["MOTIVE"]);
                else
                    return -1;
            }
        }

        public string ProductMs
        {
            get
            {
                return Convert.ToString(this["PRODUCT_MS"]);
            }
        }

        public string ManufactureGroupNumber
        {
            get
            {
                return Convert.ToString(this["MANUFACTURE_GROUP_NUMBER"]);
            }
        }

        public long LostLength
        {
            get
            {
                // LostLength is read as long, unlike the decimal in ViewLostChemistry. If the
                // column holds a fraction, Convert.ToInt64 rounds half to even, so 2.5 becomes 2
                // and 3.5 becomes 4.
                return Convert.ToInt64(this["LOST_LENGTH"]);
            }
        }

        public DateTime LostDate
        {
            get
            {
                return Convert.ToDateTime(this["LOST_DATE"]);
            }
        }

        public string ProductName
        {
            get
            {
                return Convert.ToString(this["PRODUCT_NAME"]);
            }
        }

        public long ManufactureID
        {
            get
            {
                // Reads the PRODUCT_MANUFACTURE_ID column.
                return Convert.ToInt64(this["PRODUCT_MANUFACTURE_ID"]);
            }
        }

        public long ProductID
        {
            get
            {
                return Convert.ToInt64(this["PRODUCT_ID"]);
            }
        }

        public long CorrectionId
        {
            get 
            {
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

        public static System.Collections.Generic.List<ViewLostMedicine> SelectAll()
        {
            return (new ViewLostMedicine()).SelectInternal(new System.Collections.Generic.List<ViewLostMedicine>(), "SELECT * FROM VW_LOST_MEDICINE") as System.Collections.Generic.List<ViewLostMedicine>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Collections.Generic.List<ViewLostMedicine> SelectByMessage(TopMessage topMessage)
        {
            // The PRODUCT_ACTIVE = 1 filter drops lost medicine for inactive products, so this
            // list can be shorter than SelectAll for the same dates. Dates bind as StartDate, then
            // EndDate, and both bounds are inclusive.
            return (new ViewLostMedicine()).SelectInternal(new System.Collections.Generic.List<ViewLostMedicine>(), "SELECT * FROM VW_LOST_MEDICINE WHERE ((LOST_DATE >= ?) AND (LOST_DATE <= ?)) AND PRODUCT_ACTIVE = 1", new object[] { topMessage.StartDate, topMessage.EndDate }) as System.Collections.Generic.List<ViewLostMedicine>;
        }



        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new ViewLostMedicine();
        }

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
