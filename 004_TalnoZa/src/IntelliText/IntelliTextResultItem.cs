/*
 * Wraps one data row together with the regex matches of the search text in each requested column's
 * value, keyed by column name. The pattern comes from CaldazoUtils.BuildPatternOr over the
 * accent-stripped search text. Each column value also goes through CaldazoUtils.RemoveAccents
 * before matching, so accents on either side do not block a match.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Data;

namespace TalnoZa.IntelliText
{
    public class IntelliTextResultItem
    {
        private Dictionary<string, MatchCollection> mobjMatchesByMembers = new Dictionary<string, MatchCollection>();
        private DataRow mobjDataRow;

        public IntelliTextResultItem(DataRow dataRow, string[] columnsToRegex, string searchText)
        {
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }

            mobjDataRow = dataRow;

            ExtractRegexesFromDataRow(columnsToRegex, searchText);
        }

        private void ExtractRegexesFromDataRow(string[] columnsToRegex, string searchText)
        {
            // One regex is built per item and reused for every column; matching ignores case.
            Regex regex =
               new Regex(CaldazoUtils.BuildPatternOr(CaldazoUtils.RemoveAccents(searchText)),
               RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

            //compila os indexes dos regexes
            foreach (string column in columnsToRegex)
            {
                // A column name absent from the row throws ArgumentException; a DBNull value is
                // matched as an empty string.
                string currText = CaldazoUtils.RemoveAccents(mobjDataRow[column].ToString());

                MatchCollection matchOcurrences = regex.Matches(currText);

                // Add throws ArgumentException if columnsToRegex names the same column twice.
                mobjMatchesByMembers.Add(column, matchOcurrences);
            }
        }

        public DataRow Row
        {
            get { return mobjDataRow; }
        }

        public Dictionary<string, MatchCollection> MatchesByMembers
        {
            get { return mobjMatchesByMembers; }
        }
    }
}
