/*
 * Runs a paged search. Select creates a DataSet with an empty DEFAULT table and lets
 * OnFillRecordsRequired fill it for the offset, length and search text. It then wraps each row in
 * a result item that holds the regex matches for every search member, and returns those items with
 * the table's column names. GetCount passes the search text to OnGetCount. SearchMembers and
 * MembersTextMap expose the live collections, so callers configure the model by editing them in
 * place.
 */
using System.Collections.Generic;
using System.Data;

namespace TalnoZa.IntelliText
{
    public partial class IntelliTextModel
    {
        private Dictionary<string, string> mobjMembersTextMap = new Dictionary<string, string>();
        private List<string> mobjSearchMembers = new List<string>();
        private string mstrValueMember = string.Empty;

        public const string DEFAULT_TABLE_NAME = "DEFAULT";

        private IntelliTextResultItem[] ExtractResultItems(DataSet dataSet, string searchText)
        {
            List<IntelliTextResultItem> resultItems = new List<IntelliTextResultItem>();

            // Only the table named DEFAULT_TABLE_NAME is read; rows that a fill step puts in any
            // other table yield no items.
            foreach (DataRow row in dataSet.Tables[DEFAULT_TABLE_NAME].Rows)
            {
                IntelliTextResultItem currItem = new IntelliTextResultItem(row, mobjSearchMembers.ToArray(), searchText);
                resultItems.Add(currItem);
            }

            return (resultItems.ToArray());
        }

        public IntelliTextResult Select(int offset, int length, string searchText)
        {
            DataSet dataSet = new DataSet();

            // The table must exist before the fill call, because ExtractResultItems and the column
            // loop below look it up by name.
            dataSet.Tables.Add(DEFAULT_TABLE_NAME);

            //carrega os dados no dataSet
            OnFillRecordsRequired(offset, length, searchText, dataSet);

            IntelliTextResultItem[] items = this.ExtractResultItems(dataSet, searchText);

            // Column names are read after filling, so they are whatever columns the fill step
            // added; a table the fill step left untouched gives an empty array.
            string[] columns = new string[dataSet.Tables[DEFAULT_TABLE_NAME].Columns.Count];

            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = dataSet.Tables[DEFAULT_TABLE_NAME].Columns[i].ColumnName;
            }

            return (new IntelliTextResult(searchText, mobjSearchMembers.ToArray(), columns, items));
        }

        public int GetCount(string searchText)
        {
            return (this.OnGetCount(searchText));
        }

        public IntelliTextResultItem SelectByValue(object valueToSearch)
        {
            return null;
        }

        public string ValueMember
        {
            get { return mstrValueMember; }
        }

        public List<string> SearchMembers
        {
            get { return mobjSearchMembers; }
        }

        public Dictionary<string, string> MembersTextMap
        {
            get { return mobjMembersTextMap; }
        }
    }
}
