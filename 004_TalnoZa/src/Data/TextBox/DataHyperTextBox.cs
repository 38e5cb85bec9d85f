/*
 * Fills a paged, filterable HyperTextBox from one database table. OnLengthRequired reports how
 * many items exist and OnCollectionFillRequired adds one page of items. Both build SQL from the
 * DataTable, DataFieldText and DataFieldValue strings and apply the same SuperLike filter.
 * AdditionalItems are placed ahead of the database rows on the first page and are included in the
 * count. SetSelectedItem switches both overrides to a one-item in-memory list while it assigns
 * Text, and construction at run time throws unless registration is valid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using TalnoZa.Security;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace TalnoZa.Data.TextBox
{
    [Serializable()]
    public class DataHyperTextBox : HyperTextBox
    {
        private string _mstrDataFieldValue = string.Empty;
        private string _mstrDataFieldText = string.Empty;
        private string _mstrDataTable = string.Empty;
        /// <summary>
        /// Page size passed to SQLFormat.Limit, so each fill request adds at most this many
        /// database rows.
        /// </summary>
        private int _mintLimit = 20;
        /// <summary>
        /// Set to true only inside SetSelectedItem and cleared before that method returns, so
        /// outside that call both overrides query the database.
        /// </summary>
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
        public string DataTable
        {
            get
            {
                return _mstrDataTable;
            }
            set
            {
                _mstrDataTable = value;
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
        /// <summary>
        /// Holds the single item given to SetSelectedItem. It is read only while database loading
        /// is disabled.
        /// </summary>
        private readonly List<HyperTextItem> _mobjItemsListWhenDatabaseLoadDisable = new List<HyperTextItem>();

        /// <summary>
        /// The list instance never changes, so callers add or remove entries through
        /// AdditionalItems. Its items are added as they are, without copies.
        /// </summary>
        private readonly List<HyperTextItem> _additionalItems = new List<HyperTextItem>();
        public List<HyperTextItem> AdditionalItems
        {
            get { return _additionalItems; }
        }

        public DataHyperTextBox()
        {
            // Outside design mode, an invalid registration stops construction with
            // InvalidProgramException before any components are created.
            if (DesignMode == false && !Registration.Instance.IsValid)
            {
                throw new InvalidProgramException();
            }

            this.InitializeComponent();
        }
        protected override void OnCollectionFillRequired(CollectionFillRequireArgs e)
        {
            //Add all additional item at first place
            if (e.Offset == 0)
            {
                foreach (var additionalItem in AdditionalItems)
                {
                    e.ItemsList.Add(additionalItem);
                }
            }

            if (!_mblnDatabaseLoadDisable)
            {
				var sqlBuilder = new StringBuilder();
                sqlBuilder.Append(" SELECT ");
                // Limit and offset follow SELECT directly, ahead of the column list. For example,
                // Offset 20 with two additional items gives a database offset of 18, and Offset 0
                // stays 0 because of Math.Max.
                sqlBuilder.Append(SQLFormat.Limit(_mintLimit));
                // Only the first page holds the additional items, so they are not counted in the
                // database offset of later pages.
                sqlBuilder.Append(SQLFormat.OffSet(Math.Max(0, e.Offset - AdditionalItems.Count)));
                // Text is selected first and value second, because the loop below reads column 0
                // as text and column 1 as value.
                sqlBuilder.Append(_mstrDataFieldText);
                sqlBuilder.Append(",");
                sqlBuilder.Append(_mstrDataFieldValue);
                sqlBuilder.Append(" FROM ");
                sqlBuilder.Append(_mstrDataTable);
                if (e.IsFilterOn)
                {
                    sqlBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(_mstrDataFieldText, e.FilterText));
                }
                // A fixed order by the text column keeps offset paging consistent between
                // requests.
                sqlBuilder.Append(" ORDER BY  ").Append(_mstrDataFieldText);

                // The statement is built completely in text, so an empty parameter array is
                // passed.
                var dataResults = DataObjectRow.DataSource(sqlBuilder.ToString(), new object[0]);
                
                foreach (DataRow dataRow in dataResults.Tables[0].Rows)
                {
                    // The value is stored as a string, so for database rows SelectedValue returns
                    // a string whatever the column type.
                    e.ItemsList.Add(new HyperTextItem(dataRow[0].ToString(), dataRow[1].ToString()));
                }
            }
            else
            {
                foreach (var item in _mobjItemsListWhenDatabaseLoadDisable)
                {
                    // Adds new items built from the stored one instead of adding the stored
                    // instance itself.
                    e.ItemsList.Add(new HyperTextItem(item.Text, item.Tag));
                }
            }
        }
        protected override void OnLengthRequired(LengthRequiredArgs e)
        {
            if (!_mblnDatabaseLoadDisable)
            {
				var sqlBuilder = new StringBuilder();
                sqlBuilder.Append(" SELECT ");
                sqlBuilder.Append(" COUNT(");
                sqlBuilder.Append(_mstrDataFieldValue);
                sqlBuilder.Append(")");
                sqlBuilder.Append(" FROM ");
                sqlBuilder.Append(_mstrDataTable);
                if (e.IsFilterOn)
                {
                    sqlBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(_mstrDataFieldText, e.FilterText));
                }

                object value = DataObjectRow.ExecuteScalar(sqlBuilder.ToString(), new object[0]);
                // A null scalar counts as zero rows.
                e.ReturnLength = value != null ? Convert.ToInt32(value) : 0;
            }
            else
            {
                // Matches the single item that the in-memory branch of the fill adds.
                e.ReturnLength = 1;
            }

            // Added in both branches so that the count covers the items placed on the first page.
            // For example, 40 matching rows and 2 additional items give 42.
            e.ReturnLength += AdditionalItems.Count;
        }
        /// <summary>
        /// Any fill or count requested while Text is being assigned is answered from the one stored
        /// item, not from the database. Clearing the flag afterwards makes later searches query
        /// again. The stored item is kept until the next call.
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
