/*
 * Feeds a paged, filterable HyperTextBox from a caller-supplied SELECT statement in QuerySQL, with
 * positional QueryParams passed to every query. Both overrides first wrap the statement's WHERE
 * condition in parentheses, so an appended filter joins with AND at the right precedence. The fill
 * then puts limit and offset after a new SELECT, and the count replaces the select list with COUNT
 * of the value field. SetSelectedItem answers from a one-item in-memory list while Text is set.
 * Construction at run time throws unless registration is valid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using TalnoZa.Security;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace TalnoZa.Data.TextBox
{
    public class QueryHyperTextBox : HyperTextBox
    {
        private string _mstrDataFieldValue = string.Empty;
        private string _mstrDataFieldText = string.Empty;
        private string _mstrQuerySql = string.Empty;
        /// <summary>
        /// Column for ORDER BY. When it is empty, the text field is used.
        /// </summary>
        private string _mstrDataFieldOrderBy = string.Empty;
        private int _mintLimit = 20;
        private bool _mblnDatabaseLoadDisable;
        private IContainer components;

        public string DataFieldValue
        {
            get
            {
                return _mstrDataFieldValue;
            }
            set
            {
                _mstrDataFieldValue = value;
            }
        }
        public string DataFieldOrderBy
        {
            get
            {
                return _mstrDataFieldOrderBy;
            }
            set
            {
                _mstrDataFieldOrderBy = value;
            }
        }
        public string DataFieldText
        {
            get
            {
                return _mstrDataFieldText;
            }
            set
            {
                _mstrDataFieldText = value;
            }
        }
        public string QuerySQL
        {
            get
            {
                return _mstrQuerySql;
            }
            // Assigning a query clears QueryParams, so parameters must be added after QuerySQL is
            // set.
            set
            {
                _mstrQuerySql = value;
                _mobjQueryParams.Clear();
            }
        }
        /// <summary>
        /// Always the same list instance. Its values are passed in order to both the fill and the
        /// count query.
        /// </summary>
        public List<object> QueryParams
        {
            get
            {
                return _mobjQueryParams;
            }
        }
        public string SelectedText
        {
            get
            {
                HyperTextItem selectedItem = this.SelectedItem;
                return selectedItem != null ? selectedItem.Text : string.Empty;
            }
        }
        public object SelectedValue
        {
            get
            {
                HyperTextItem selectedItem = this.SelectedItem;
                return selectedItem != null ? selectedItem.Tag : null;
            }
        }
        public bool DatabaseLoadDisable
        {
            get
            {
                return _mblnDatabaseLoadDisable;
            }
        }
        public int Limit
        {
            get
            {
                return _mintLimit;
            }
            set
            {
                _mintLimit = value;
            }
        }
        private readonly List<HyperTextItem> _mobjItemsListWhenDatabaseLoadDisable = new List<HyperTextItem>();

        private readonly List<object> _mobjQueryParams = new List<object>();

        /// <summary>
        /// Case-insensitive patterns for the bare letters, so they match the first place those
        /// letters appear in the statement, not only keywords.
        /// </summary>
        private static readonly Regex WhereRegex = new Regex("where", RegexOptions.IgnoreCase);
        private static readonly Regex SelectRegex = new Regex("select", RegexOptions.IgnoreCase);
        private static readonly Regex FromRegex = new Regex("from", RegexOptions.IgnoreCase);


        public QueryHyperTextBox()
        {
            if (DesignMode == false && !Registration.Instance.IsValid)
            {
                throw new InvalidProgramException();
            }

            InitializeComponent();
        }
        protected override void OnCollectionFillRequired(CollectionFillRequireArgs e)
        {
            if (!_mblnDatabaseLoadDisable)
            {
                string strCommandSQL = _mstrQuerySql;
                // Only the first "where" is replaced (count 1), and ")" is appended at the very
                // end. For example, "select a from t where x=1 or y=2" becomes "select a from t
                // where (x=1 or y=2)". For this to work, the condition must end the statement.
                if (WhereRegex.IsMatch(strCommandSQL))
                {
                    strCommandSQL = WhereRegex.Replace(strCommandSQL, "where (", 1);
                    strCommandSQL = strCommandSQL + ")";
                }

                // Position of the first "select", matched case-insensitively.
                var intPosition = SelectRegex.Match(strCommandSQL).Index;

                var sqlBuilder = new StringBuilder();
                sqlBuilder.Append(" SELECT ");
                sqlBuilder.Append(SQLFormat.Limit(_mintLimit));
                sqlBuilder.Append(SQLFormat.OffSet(e.Offset));
                // Skips the six letters of "select" so that the original column list and the rest
                // follow the new SELECT, limit and offset. For example, "select name, id from t"
                // continues as " name, id from t".
                sqlBuilder.Append(strCommandSQL.Substring(intPosition + 6));
                if (e.IsFilterOn)
                {
                    // IndexOf is case-sensitive, but it runs on the rewritten text, where any
                    // first WHERE has already become lowercase "where (". So " WHERE " is added
                    // only when the query had none.
                    sqlBuilder.Append(strCommandSQL.IndexOf("where") < 0 ? " WHERE " : " AND ");
                    sqlBuilder.Append(SQLFormat.SuperLike(_mstrDataFieldText, e.FilterText));
                }
                sqlBuilder.Append(" ORDER BY ").Append(_mstrDataFieldOrderBy == string.Empty ? _mstrDataFieldText : _mstrDataFieldOrderBy);

                // The parameter list is copied to an array, and its order must match the
                // placeholders in QuerySQL.
                DataSet dataResults = DataObjectRow.DataSource(sqlBuilder.ToString(), _mobjQueryParams.ToArray());

                string strDataSelectText = _mstrDataFieldText;

                // Result columns are read by name, so a qualified field such as "t.name" is
                // reduced to the part after the last dot, "name".
                if (strDataSelectText.LastIndexOf(".") > -1)
                {
                    strDataSelectText = strDataSelectText.Substring(strDataSelectText.LastIndexOf(".") + 1);
                }

                string strDataSelectValue = _mstrDataFieldValue;

                if (strDataSelectValue.LastIndexOf(".") > -1)
                {
                    strDataSelectValue = strDataSelectValue.Substring(strDataSelectValue.LastIndexOf(".") + 1);
                }

                foreach (DataRow dataRow in dataResults.Tables[0].Rows)
                {
                    // Values are stored as strings, so SelectedValue returns the string form of
                    // the value column.
                    e.ItemsList.Add(new HyperTextItem(dataRow[strDataSelectText].ToString(), dataRow[strDataSelectValue].ToString()));
                }
            }
            else
            {
                foreach (HyperTextItem item in _mobjItemsListWhenDatabaseLoadDisable)
                {
                    e.ItemsList.Add(new HyperTextItem(item.Text, item.Tag));
                }
            }
        }
        /// <summary>
        /// Counts with "SELECT COUNT(value field) FROM" followed by everything after the first
        /// "from", which drops the original select list. For example, "select a, b from t where
        /// (x=1)" counts over " t where (x=1)", with no ORDER BY.
        /// </summary>
        protected override void OnLengthRequired(LengthRequiredArgs e)
        {
            if (!_mblnDatabaseLoadDisable)
            {
                string strCommandSQL = _mstrQuerySql;
                if (WhereRegex.IsMatch(strCommandSQL))
                {
                    strCommandSQL = WhereRegex.Replace(strCommandSQL, "where (", 1);
                    strCommandSQL = strCommandSQL + ")";
                }

                int intPosition = FromRegex.Match(strCommandSQL).Index;

                var sqlBuilder = new StringBuilder();
                sqlBuilder.Append(" SELECT ");
                sqlBuilder.Append(" COUNT(");
                sqlBuilder.Append(_mstrDataFieldValue);
                sqlBuilder.Append(")");
                sqlBuilder.Append(" FROM ");
                // Skips the four letters of "from".
                sqlBuilder.Append(strCommandSQL.Substring(intPosition + 4));
                if (e.IsFilterOn)
                {
                    sqlBuilder.Append(strCommandSQL.IndexOf("where") < 0 ? " WHERE " : " AND ");
                    sqlBuilder.Append(SQLFormat.SuperLike(_mstrDataFieldText, e.FilterText));
                }

                object value = DataObjectRow.ExecuteScalar(sqlBuilder.ToString(), _mobjQueryParams.ToArray());
                // A null scalar counts as zero.
                e.ReturnLength = value != null ? Convert.ToInt32(value) : 0;
            }
            else
            {
                // Matches the single item that the in-memory branch of the fill adds.
                e.ReturnLength = 1;
            }
        }
        /// <summary>
        /// While Text is assigned, fills and counts come from the one stored item. The flag is
        /// cleared afterwards so that later searches query the database.
        /// </summary>
        public void SetSelectedItem(string strText, object objValue)
        {
            _mblnDatabaseLoadDisable = true;
            _mobjItemsListWhenDatabaseLoadDisable.Clear();
            _mobjItemsListWhenDatabaseLoadDisable.Add(new HyperTextItem(strText, objValue));
            this.Text = strText;
            _mblnDatabaseLoadDisable = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
