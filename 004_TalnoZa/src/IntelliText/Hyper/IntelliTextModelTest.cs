/*
 * Test model serving fixed data: it registers two search members and, on each fill request, adds
 * two columns and 30 rows to the default table, ignoring offset, length and search text.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace TalnoZa.IntelliText.Hyper
{
    public class IntelliTextModelTest : IntelliTextModel
    {
        public IntelliTextModelTest()
        {
            // These names match the two columns added in OnFillRecordsRequired.
            SearchMembers.Add("Name");
            SearchMembers.Add("BornDate");
        }

        /// <summary>
        /// Only defers to the base implementation.
        /// </summary>
        protected override void OnFillRecordsByIdRequired(object value, DataSet dataSetToFill)
        {
            base.OnFillRecordsByIdRequired(value, dataSetToFill);
        }

        protected override void OnFillRecordsRequired(int offset, int length, string searchText,DataSet dataSetToFill)
        {

            // Needs the DEFAULT_TABLE_NAME table to exist without these columns;
            // DataColumnCollection.Add throws DuplicateNameException when a name is already
            // present.
            dataSetToFill.Tables[DEFAULT_TABLE_NAME].Columns.Add("Name", typeof(string));
            dataSetToFill.Tables[DEFAULT_TABLE_NAME].Columns.Add("BornDate", typeof(DateTime));

            // 10 passes of 3 rows give 30 rows, with the loop counter appended to each name.
            for (int i = 0; i < 10; i++)
            {
                dataSetToFill.Tables[DEFAULT_TABLE_NAME].Rows.Add("Paulo Henrique Castro" + i.ToString(), new DateTime(1984, 1, 20));
                dataSetToFill.Tables[DEFAULT_TABLE_NAME].Rows.Add("Marcos Vinicius Teles" + i.ToString(), new DateTime(75, 7, 7));
                dataSetToFill.Tables[DEFAULT_TABLE_NAME].Rows.Add("Rafael Augusto Moura" + i.ToString(), new DateTime(90, 8, 28));
            }


        }

        /// <summary>
        /// Returns 3 for any search text.
        /// </summary>
        protected override int OnGetCount(string searchText)
        {
            return 3;
        }
    }
}
