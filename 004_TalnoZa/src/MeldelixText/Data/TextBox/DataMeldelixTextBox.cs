/*
 * A text box that pages its item list from a single database table through a SimpleCacheManager.
 * The overridden OnLengthRequired and OnCollectionFillRequired become cache calls keyed by a sign
 * built from the filter text and the filter state. On a miss, the cache calls two handlers that
 * build SQL from DataTable, DataFieldText and DataFieldValue. The cache is cleared on Enter and on
 * Validated. SetSelectedItem briefly switches both requests to a one-item local list, so selecting
 * by text runs no query.
 */
namespace TalnoZa.MeldelixText.Data.TextBox
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Text;
    using Cache;
    using Handlers;
    using Bridevan.Biblioteca.DatabaseLib.DataObject;

    public class DataMeldelixTextBox : MeldelixTextBox
    {
        /// <summary>
        /// Default number of items returned per fill request; Limit can change it.
        /// </summary>
        private const int LIMIT = 10;
        /// <summary>
        /// Uses the default page size of 20 rows per database query.
        /// </summary>
        private readonly SimpleCacheManager _cacheManager = new SimpleCacheManager();
        /// <summary>
        /// Holds only the item given to SetSelectedItem; it is served instead of database rows
        /// while _mblnDatabaseLoadDisable is true.
        /// </summary>
        private readonly List<MeldelixTextItem> _mobjItemsListWhenDatabaseLoadDisable = new List<MeldelixTextItem>();
        private bool _mblnDatabaseLoadDisable;
        private int _mintLimit = LIMIT;
        private string _mstrDataFieldText = string.Empty;
        private string _mstrDataFieldValue = string.Empty;
        private string _mstrDataTable = string.Empty;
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

        public string DataTable
        {
            get
            {
                return (this._mstrDataTable);
            }
            set
            {
                this._mstrDataTable = value;
            }
        }

        public string SelectedText
        {
            get
            {
                // The cast throws InvalidCastException if SelectedItem holds an object of another
                // type.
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

        public DataMeldelixTextBox()
        {
            // When base.DesignMode is true the registration is not checked, so the constructor
            // goes on without throwing.
            if ((!base.DesignMode) && (!Security.Registration.Instance.IsValid))
            {
                throw new InvalidProgramException();
            }

            this.InitializeComponent();

            // Attached before any request can arrive. The cache raises DataRequired on its first
            // page miss without checking for a handler, and Query refuses to run while
            // LengthRequired has none.
            this._cacheManager.DataRequired += this._cacheManager_OnDataRequired;

            this._cacheManager.LengthRequired += this._cacheManager_OnLengthRequired;
        }

        /// <summary>
        /// Define o item selecionado. A aplicação não irá procurar este registro no banco de dados.
        /// </summary>
        /// <param name="strText">Texto do item</param>
        /// <param name="objValue">Valor do item</param>
        public void SetSelectedItem(string strText, object objValue)
        {
            // The flag is on only while SelectItemByText runs. Any length or fill request raised
            // during that call gets the local one-item list, and requests after it go back to the
            // database.
            this._mblnDatabaseLoadDisable = true;

            this._mobjItemsListWhenDatabaseLoadDisable.Clear();
            this._mobjItemsListWhenDatabaseLoadDisable.Add(new MeldelixTextItem(strText, objValue));

            base.SelectItemByText(strText);

            this._mblnDatabaseLoadDisable = false;
        }

        private void _cacheManager_OnDataRequired(object sender, CacheEventArgs e)
        {
            var sql = new StringBuilder();

            sql.Append(" SELECT ");
            // Fragments built by SQLFormat.Limit and SQLFormat.OffSet from the cache's page size
            // and page start go between SELECT and the column list.
            sql.Append(SQLFormat.Limit(e.PageSize));
            sql.Append(SQLFormat.OffSet(e.Offset));
            // The text column comes first and the value column second, because the row mapping
            // below reads them by position 0 and 1.
            sql.Append(this._mstrDataFieldText);
            sql.Append(",");
            sql.Append(this._mstrDataFieldValue);
            sql.Append(" FROM ");
            sql.Append(this._mstrDataTable);

            if (e.IsFilterOn)
            {
                sql.Append(" WHERE ").Append(SQLFormat.SuperLike(this._mstrDataFieldText, e.FilterText));
            }
            // A fixed sort on the text column keeps the same rows at the same offsets from one
            // page request to the next, which offset-based paging relies on.
            sql.Append(" ORDER BY  ").Append(this._mstrDataFieldText);

            DataSet ds;

            //Proibe lock de concorrência de registros
            using (DataLockerFactory.CreateDataLocker())
            {
                // The query runs inside the locker's using block, so the locker is disposed even
                // if DataSource throws.
                ds = DataObjectRow.DataSource(sql.ToString());
            }

            // Both columns are turned into strings, so the value reaches the item as text, not as
            // its database type. The Select is deferred; the cache turns it into an array when it
            // sorts the page.
            var data = ds.Tables[0].Rows.Cast<DataRow>().Select(x => new MeldelixTextItem(x[0].ToString(), x[1].ToString()));

            e.DataPage = data;
        }

        private void _cacheManager_OnLengthRequired(object sender, CacheEventArgs e)
        {
            var sql = new StringBuilder();

            sql.Append(" SELECT ");
            // COUNT over the value column counts only rows where that column is not NULL.
            sql.Append(" COUNT(");
            sql.Append(this._mstrDataFieldValue);
            sql.Append(")");
            sql.Append(" FROM ");
            sql.Append(this._mstrDataTable);

            if (e.IsFilterOn)
            {
                sql.Append(" WHERE ").Append(SQLFormat.SuperLike(this._mstrDataFieldText, e.FilterText));
            }

            object result;

            //Proibe lock de concorrência de registros
            using (DataLockerFactory.CreateDataLocker())
            {
                result = DataObjectRow.ExecuteScalar(sql.ToString());
            }

            // A null scalar gives a length of zero.
            e.DataLength = (result != null ? Convert.ToInt32(result) : 0);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            // Clearing on entry forces a fresh count and fresh pages for this visit; otherwise an
            // unchanged sign would reuse results fetched earlier.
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

        /// <summary>
        /// Uses the same format as the other overload, so length and fill requests for the same
        /// filter produce equal signs.
        /// </summary>
        private static string CreateSign(CollectionFillRequireArgs e)
        {
            return ((e.FilterText ?? string.Empty) + "@" + e.IsFilterOn);
        }

        protected override void OnCollectionFillRequired(CollectionFillRequireArgs e)
        {
            if (!this._mblnDatabaseLoadDisable)
            {
                var sign = CreateSign(e);
                // The sign decides whether the cached pages are still valid; Limit caps how many
                // items one call returns.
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
