/*
 * Like DataMeldelixTextBox, but its rows come from the SQL set in QuerySQL, with parameter values
 * in QueryParams. On each cache miss the query is rewritten with regular expressions. Any ORDER BY
 * tail is cut off, and the WHERE condition is wrapped in parentheses so the filter can be joined
 * with AND. The select list is then replaced by COUNT for length requests, or prefixed with the
 * paging fragments for page requests. Text and value are read from the result by column name, with
 * any table prefix dropped.
 */
namespace TalnoZa.MeldelixText.Data.TextBox
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using Cache;
    using Handlers;
    using Bridevan.Biblioteca.DatabaseLib.DataObject;

    public class QueryMeldelixTextBox : MeldelixTextBox
    {
        private const int LIMIT = 10;

        /// <summary>
        /// These patterns match the words anywhere in the query text and ignore case, so the query
        /// must contain them only as keywords, not inside names or literals.
        /// </summary>
        private static readonly Regex WhereRegex = new Regex("where", RegexOptions.IgnoreCase);
        private static readonly Regex OrderByRegex = new Regex("order by", RegexOptions.IgnoreCase);
        private static readonly Regex GroupByRegex = new Regex("group by", RegexOptions.IgnoreCase);
        private static readonly Regex SelectRegex = new Regex("select", RegexOptions.IgnoreCase);
        private static readonly Regex FromRegex = new Regex("from", RegexOptions.IgnoreCase);
        private readonly SimpleCacheManager _cacheManager = new SimpleCacheManager();
        private readonly List<MeldelixTextItem> _mobjItemsListWhenDatabaseLoadDisable = new List<MeldelixTextItem>();
        private readonly List<object> _mobjQueryParams = new List<object>();
        private bool _mblnDatabaseLoadDisable;
        private int _mintLimit = LIMIT;
        /// <summary>
        /// Filled from the query's ORDER BY tail by the page handler. When it is not empty it is
        /// the sort clause; otherwise DataFieldText is used.
        /// </summary>
        private string _mstrDataFieldOrderBy = string.Empty;
        private string _mstrDataFieldText = string.Empty;
        private string _mstrDataFieldValue = string.Empty;
        private string _mstrQuerySql = string.Empty;
        private IContainer components;

        public string DataFieldValue
        {
            get
            {
                return (this._mstrDataFieldValue);
            }
            set
            {
                this._mstrDataFieldValue = value;
            }
        }

        public string DataFieldOrderBy
        {
            get
            {
                return (this._mstrDataFieldOrderBy);
            }
            set
            {
                this._mstrDataFieldOrderBy = value;
            }
        }

        public string DataFieldText
        {
            get
            {
                return (this._mstrDataFieldText);
            }
            set
            {
                this._mstrDataFieldText = value;
            }
        }

        public string QuerySQL
        {
            get
            {
                return (this._mstrQuerySql);
            }
            set
            {
                this._mstrQuerySql = value;
                // Setting the query drops the old parameters, so QueryParams must be filled after
                // QuerySQL is assigned.
                this._mobjQueryParams.Clear();
            }
        }

        public List<object> QueryParams
        {
            get
            {
                return (this._mobjQueryParams);
            }
        }

        public string SelectedText
        {
            get
            {
                var value = (MeldelixTextItem)base.SelectedItem;
                if (value != null)
                {
                    return (value.Text);
                }
                else
                {
                    return (string.Empty);
                }
            }
        }

        public object SelectedValue
        {
            get
            {
                var value = (MeldelixTextItem)base.SelectedItem;

                if (value != null)
                {
                    return (value.Tag);
                }
                else
                {
                    return (null);
                }
            }
        }

        /// <summary>
        /// Indica que o MeldelixTextBox está proibido de buscar dados no banco de dados
        /// </summary>
        public bool DatabaseLoadDisable
        {
            get
            {
                return (this._mblnDatabaseLoadDisable);
            }
        }

        public int Limit
        {
            get
            {
                return (this._mintLimit);
            }
            set
            {
                this._mintLimit = value;
            }
        }

        public QueryMeldelixTextBox()
        {
            this.InitializeComponent();

            this.CollectionBehavior = CollectionFillingBehavior.Complex;

            // Attached here so the cache can raise them on its first miss; DataRequired is raised
            // without a null check.
            this._cacheManager.DataRequired += this._cacheManager_OnDataRequired;

            this._cacheManager.LengthRequired += this._cacheManager_OnLengthRequired;
        }

        /// <summary>
        /// Define o item selecionado. A aplicação não irá procurar este registro no banco de dados.
        /// </summary>
        /// <param name="text">Texto do item</param>
        /// <param name="value">Valor do item</param>
        public void SetSelectedItem(string text, object value)
        {
            // The flag is on only while SelectItemByText runs, so requests raised during that call
            // get the local one-item list instead of a query.
            this._mblnDatabaseLoadDisable = true;

            this._mobjItemsListWhenDatabaseLoadDisable.Clear();
            this._mobjItemsListWhenDatabaseLoadDisable.Add(new MeldelixTextItem(text, value));

            base.SelectItemByText(text);

            this._mblnDatabaseLoadDisable = false;
        }

        private void _cacheManager_OnLengthRequired(object sender, CacheEventArgs e)
        {
            // The rewrite works on a copy, so QuerySQL itself is never changed.
            var querySql = this._mstrQuerySql;

            if (OrderByRegex.IsMatch(querySql))
            {
                // Everything from the first 'order by' on is cut, since a count needs no sort.
                // IsMatch ignores case, and ToLower lets IndexOf find the words in any case as
                // well.
                querySql = querySql.Substring(0, querySql.ToLower().IndexOf("order by"));
            }

            if (WhereRegex.IsMatch(querySql))
            {
                // Only the first 'where' becomes 'where (', and a ')' is appended, so an added AND
                // applies to the whole condition. For example, 'select a from t where x=1 or y=2'
                // becomes 'select a from t where (x=1 or y=2)'.
                querySql = WhereRegex.Replace(querySql, "where (", 1);
                querySql += ")";
            }

            // The text after the first 'from' and its four letters becomes the FROM part. For
            // example, 'select a, b from t where (x=1)' leaves ' t where (x=1)'.
            var sqlFromIndex = FromRegex.Match(querySql).Index;

            var sql = new StringBuilder();

            sql.Append(" SELECT ");
            sql.Append(" COUNT(");
            sql.Append(this._mstrDataFieldValue);
            sql.Append(")");
            sql.Append(" FROM ");
            sql.Append(querySql.Substring(sqlFromIndex + 4));

            if (e.IsFilterOn)
            {
                // The case-sensitive IndexOf still finds a wrapped condition, because the
                // replacement above wrote 'where' in lower case.
                sql.Append(querySql.IndexOf("where") < 0 ? " WHERE " : " AND ");
                sql.Append(SQLFormat.SuperLike(this._mstrDataFieldText, e.FilterText));
            }

            object result;

            //Proibe lock de concorrência de registros
            using (DataLockerFactory.CreateDataLocker())
            {
                // The parameters are passed in list order, the same for the count query and the
                // page query.
                result = DataObjectRow.ExecuteScalar(sql.ToString(), this._mobjQueryParams.ToArray());
            }

            e.DataLength = (result != null ? Convert.ToInt32(result) : 0);
        }

        private void _cacheManager_OnDataRequired(object sender, CacheEventArgs e)
        {
            var querySql = this._mstrQuerySql;

            if (OrderByRegex.IsMatch(querySql))
            {
                // The text after 'order by' (eight characters) becomes the sort clause; for
                // example, '... order by name desc' gives ' name desc'. It is rewritten on every
                // page request while the query has an ORDER BY.
                this._mstrDataFieldOrderBy = querySql.Substring(8 + querySql.ToLower().IndexOf("order by"));
                querySql = querySql.Substring(0, querySql.ToLower().IndexOf("order by"));
            }

            if (WhereRegex.IsMatch(querySql))
            {
                querySql = WhereRegex.Replace(querySql, "where (", 1);
                querySql += ")";
            }

            // Only what follows the first 'select' (six letters) is kept, so the paging fragments
            // can sit right after the new SELECT. For example, 'select a, b from t' becomes
            // SELECT, then the limit and offset fragments, then ' a, b from t'.
            var sqlSelectIndex = SelectRegex.Match(querySql).Index;

            var sql = new StringBuilder();

            sql.Append(" SELECT ");
            sql.Append(SQLFormat.Limit(e.PageSize));
            sql.Append(SQLFormat.OffSet(e.Offset));
            sql.Append(querySql.Substring(sqlSelectIndex + 6));

            if (e.IsFilterOn)
            {
                sql.Append(querySql.IndexOf("where") < 0 ? " WHERE " : " AND ");
                sql.Append(SQLFormat.SuperLike(this._mstrDataFieldText, e.FilterText));
            }

            // The ORDER BY cut off above is put back after the filter, so the clauses stay in a
            // valid order.
            sql.Append(" ORDER BY ").Append(this._mstrDataFieldOrderBy == string.Empty ? this._mstrDataFieldText : this._mstrDataFieldOrderBy);

            DataSet ds;

            //Proibe lock de concorrência de registros
            using (DataLockerFactory.CreateDataLocker())
            {
                ds = DataObjectRow.DataSource(sql.ToString(), this._mobjQueryParams.ToArray());
            }

            // A field named with a table prefix, such as t.name, is looked up in the result as
            // name.
            var fieldText = this._mstrDataFieldText;
            if (fieldText.LastIndexOf(".") > -1)
            {
                fieldText = fieldText.Substring(fieldText.LastIndexOf(".") + 1);
            }

            var fieldValue = this._mstrDataFieldValue;
            if (fieldValue.LastIndexOf(".") > -1)
            {
                fieldValue = fieldValue.Substring(fieldValue.LastIndexOf(".") + 1);
            }

            // ToArray builds the items right away; a result with no column of that name throws
            // ArgumentException.
            e.DataPage = (
                from DataRow x in ds.Tables[0].Rows
                select new MeldelixTextItem(x[fieldText].ToString(), x[fieldValue].ToString())
                ).ToArray();
        }

        protected override void OnCollectionFillRequired(CollectionFillRequireArgs e)
        {
            if (!this._mblnDatabaseLoadDisable)
            {
                // The sign decides whether the cached pages are still valid; Limit caps how many
                // items one call returns.
                var sign = CreateSign(e);
                var collection = this._cacheManager.Query(sign, e.Offset, e.IsFilterOn, e.FilterText, this._mintLimit);

                e.ItemsList = collection.ToList();
            }
            else
            {
                // Copies are appended to the list the args already hold, so e.ItemsList must be
                // non-null here.
                foreach (var item in this._mobjItemsListWhenDatabaseLoadDisable)
                {
                    e.ItemsList.Add(new MeldelixTextItem(item.Text, item.Tag));
                }
            }
        }

        protected override void OnLengthRequired(LengthRequiredArgs e)
        {
            if (!this._mblnDatabaseLoadDisable)
            {
                var sign = this.CreateSign(e);
                e.ReturnLength = this._cacheManager.Length(sign, e.FilterText, e.IsFilterOn);
            }
            else
            {
                // Matches the single item kept in the local list.
                e.ReturnLength = 1;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // Clearing on entry forces a fresh count and fresh pages, including after QuerySQL or
            // QueryParams changed between visits.
            this._cacheManager.Clear();
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);

            // Clearing after validation means the next visit cannot reuse pages held from this
            // one.
            this._cacheManager.Clear();
        }

        private string CreateSign(LengthRequiredArgs e)
        {
            // Filter text abc with the filter on gives abc@True; a null filter text with the
            // filter off gives @False.
            return ((e.FilterText ?? string.Empty) + "@" + e.IsFilterOn);
        }

        private static string CreateSign(CollectionFillRequireArgs e)
        {
            // Uses the same format as the other overload, so length and fill requests for the same
            // filter produce equal signs.
            return ((e.FilterText ?? string.Empty) + "@" + e.IsFilterOn);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }
}
