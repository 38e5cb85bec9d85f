/*
 * Serves as a test data source for the IntelliText model: it registers Name and BornDate as search
 * members and, whatever the offset, length or search text, fills the default table with those two
 * columns and 30 fixed rows, while its count override reports 3.
 */
using System;
using System.Data;

namespace TalnoZa.MeldelixText.IntelliText.Meldelix
{
    public class IntelliTextModelTest : IntelliTextModel
    {
        #region Constructors
        public IntelliTextModelTest()
            : base()
        {
            SearchMembers.Add("Name");
            SearchMembers.Add("BornDate");
           
        }
        #endregion
        #region Overrided members
        protected override void OnFillRecordsByIdRequired(object value, DataSet dataSetToFill)
        {
            base.OnFillRecordsByIdRequired(value, dataSetToFill);
        }

        protected override void OnFillRecordsRequired(int offset, int length, string searchText, DataSet dataSetToFill)
        {
            // Columns are added on every call, so the table passed in must not already hold them,
            // or DataColumnCollection.Add throws DuplicateNameException.
            dataSetToFill.Tables[DEFAULT_TABLE_NAME].Columns.Add("Name", typeof(string));
            dataSetToFill.Tables[DEFAULT_TABLE_NAME].Columns.Add("BornDate", typeof(DateTime));
            for (int i = 0; i < 10; i++)
            {
                // Each of the 10 passes adds three rows whose names end in the loop index, e.g. i
                // = 4 gives "Roberto Alves Nunes4".
                dataSetToFill.Tables[DEFAULT_TABLE_NAME].Rows.Add("Roberto Alves Nunes"+i.ToString(), new DateTime(1984, 1, 20));
                dataSetToFill.Tables[DEFAULT_TABLE_NAME].Rows.Add("Marcos Teixeira Duarte"+i.ToString(), new DateTime(75, 7, 7));
                dataSetToFill.Tables[DEFAULT_TABLE_NAME].Rows.Add("Paulo Henrique Costa" + i.ToString(), new DateTime(90, 8, 28));
            }
        }

        protected override int OnGetCount(string searchText)
        {
            return 3;            
        }
        #endregion
    }
}
