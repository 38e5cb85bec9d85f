/*
 * Holds the items found for one search and sorts them once, in the constructor. The nested
 * comparer ranks items by whether a column value starts with the search text, ignoring case; then
 * by whether an item has recorded matches; then by plain string order. Columns are checked in the
 * order of the search columns first, then the remaining column names, each only once.
 */
using System;
using System.Collections.Generic;

namespace TalnoZa.IntelliText
{
    public class IntelliTextResult
    {
        string mstrSearchText;
        string[] mstrSearchColumns;
        string[] mstrColumnNames;
        IntelliTextResultItem[] mobjResultItems;

        /// <summary>
        /// All four arguments must be non-null; the fields are set before the comparer is built
        /// because it reads SearchText and the column lists from this instance. The stored array is
        /// sorted in place, so the caller's array is reordered.
        /// </summary>
        public IntelliTextResult(string searchText, string[] searchColumns, string[] columnNames, IntelliTextResultItem[] resultItems)
        {
            if(searchText == null)
            {
                throw new ArgumentNullException("searchText");
            }
            if(searchColumns == null)
            {
                throw new ArgumentNullException("searchColumns");
            }
            if (columnNames == null)
            {
                throw new ArgumentNullException("columnNames");
            }
            if (resultItems == null)
            {
                throw new ArgumentNullException("resultItems");
            }
            mstrSearchColumns = searchColumns;
            mstrColumnNames = columnNames;
            mstrSearchText = searchText;
            mobjResultItems = resultItems;
            Array.Sort(mobjResultItems, new ResultItemComparator(this));
        }

        public string SearchText
        {
            get
            {
                return mstrSearchText;
            }
        }

        public string[] SearchColumns
        {
            get
            {
                return mstrSearchColumns;
            }
        }

        public string[] ColumnNames
        {
            get
            {
                return mstrColumnNames;
            }
        }

        /// <summary>
        /// Uses string equality, so the column name must match exactly, including case.
        /// </summary>
        public bool HasSearchColumn(string columnName)
        {
            return Array.IndexOf(mstrSearchColumns, columnName) != -1;
        }

        public IntelliTextResultItem[] ResultItems
        {
            get
            {
                return mobjResultItems;
            }
        }

        sealed class ResultItemComparator : IComparer<IntelliTextResultItem>
        {
            IntelliTextResult mobjSearchResult;
            System.Text.RegularExpressions.Regex mobjSearchRegex;
            System.Collections.ArrayList mobjColToCompareList = new System.Collections.ArrayList();

            public ResultItemComparator(IntelliTextResult searchResult)
            {
                if(searchResult == null)
                {
                    throw new ArgumentNullException("searchResult");
                }
                mobjSearchResult= searchResult;
                // The escaped text anchored with "^" is a literal, case-insensitive prefix test.
                // Example: search "ab." matches "AB.c" but neither "abc" nor "xab."; an empty
                // search text matches every value.
                mobjSearchRegex = new System.Text.RegularExpressions.Regex("^" + System.Text.RegularExpressions.Regex.Escape(mobjSearchResult.SearchText), 
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase | 
                    System.Text.RegularExpressions.RegexOptions.Singleline);

                // Duplicates are skipped, so a column in both lists is compared once, at its
                // search-column position.
                foreach (string strSearchColumn in mobjSearchResult.SearchColumns)
                {
                    if (mobjColToCompareList.IndexOf(strSearchColumn) == -1)
                    {
                        mobjColToCompareList.Add(strSearchColumn);
                    }
                }
                foreach (string strColName in mobjSearchResult.ColumnNames)
                {
                    if (mobjColToCompareList.IndexOf(strColName) == -1)
                    {
                        mobjColToCompareList.Add(strColName);
                    }
                }
            }

            /// <summary>
            /// A negative result places x first. Example: search "Mi", x.Name "Miller", y.Name
            /// "Smith" gives -1 in the first pass; if both match, the two steps cancel and the next
            /// column decides.
            /// </summary>
            public int Compare(IntelliTextResultItem x, IntelliTextResultItem y)
            {
                int iResult = 0;

                foreach (string strColName in mobjColToCompareList)
                {
                    // Values are trimmed, so leading spaces do not defeat the prefix match.
                    string strComp1 = x.Row[strColName].ToString().Trim();
                    string strComp2 = y.Row[strColName].ToString().Trim();
                    if (mobjSearchRegex.IsMatch(strComp1))
                    {
                        iResult--;
                    }
                    if (mobjSearchRegex.IsMatch(strComp2))
                    {
                        iResult++;
                    }

                    if (iResult != 0)
                    {
                        break;
                    }
                }

                // Second pass: an item with any recorded matches in a column sorts ahead of one
                // without.
                if (iResult == 0)
                {
                    foreach (string strColName in mobjColToCompareList)
                    {
                        if (x.MatchesByMembers[strColName].Count > 0)
                        {
                            iResult--;
                        }
                        if (y.MatchesByMembers[strColName].Count > 0)
                        {
                            iResult++;
                        }

                        if (iResult != 0)
                        {
                            break;
                        }
                    }
                }

                // Last pass: culture-sensitive CompareTo on trimmed values; the first column that
                // differs decides, and items equal in every column compare as 0.
                if (iResult == 0)
                {
                    foreach (string strColName in mobjColToCompareList)
                    {
                        string strComp1 = x.Row[strColName].ToString().Trim();
                        string strComp2 = y.Row[strColName].ToString().Trim();
                        iResult = strComp1.CompareTo(strComp2);

                        if (iResult != 0)
                        {
                            break;
                        }
                    }
                }
                return iResult;
            }
        }
    }
}
