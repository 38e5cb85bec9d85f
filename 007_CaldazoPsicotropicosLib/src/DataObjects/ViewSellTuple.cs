/*
 * Reads rows of the VW_SELL_TUPLE view, each tying a sale to its prescription, customer and
 * patient along with the sale date. An id column with no value falls back to 0, and the date falls
 * back to DateTime.MinValue.
 */
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    public class ViewSellTuple : PsicoDataObject
    {
        public ViewSellTuple()
            : base("VW_SELL_TUPLE")
        {
        }

        public long SellId
        {
            get { return GetValue<long>("SELL_ID", 0L); }
            set { SetValue("SELL_ID", value); }
        }

        public long PrescriptionId
        {
            get { return GetValue<long>("PRESCRIPTION_ID", 0L); }
            set { SetValue("PRESCRIPTION_ID", value); }
        }

        public long CustomerId
        {
            get { return GetValue<long>("CUSTOMER_ID", 0L); }
            set { SetValue("CUSTOMER_ID", value); }
        }

        public long PatientId
        {
            get { return GetValue<long>("PATIENT_ID", 0L); }
            set { SetValue("PATIENT_ID", value); }
        }

        public DateTime SellDate
        {
            // default(DateTime) is DateTime.MinValue, so a missing date cannot be told apart from
            // that value.
            get { return GetValue<DateTime>("SELL_DATE", default(DateTime)); }
            set { SetValue("SELL_DATE", value); }
        }

        public override DataObject CreateNew()
        {
            return new ViewSellTuple();
        }

        protected override string[] ReadOnlyFields
        {
            // The same four columns are both the read-only set and the primary key, because no
            // single column identifies a row of the view.
            get { return new[] { "SELL_ID", "PRESCRIPTION_ID", "CUSTOMER_ID", "PATIENT_ID" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new[] { "SELL_ID", "PRESCRIPTION_ID", "CUSTOMER_ID", "PATIENT_ID" }; }
        }
    }
}
