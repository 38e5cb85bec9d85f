/*
 * Fills a WinForms ListView in Details style from a DataSet table or a DataView, with one column
 * per registered field and one item per row. Callers register fields with AddColumnField before
 * assigning DataSource, because that assignment runs LoadData, which clears the control and
 * rebuilds columns and items from mobjColumnsList. Each item keeps its DataRow in Tag, and the
 * update methods use it to find items later; ItemFill lets a handler adjust each item as it is
 * filled. InsertDataObjectRow and KeepCount edit the underlying table and then rebuild the whole
 * list, and each details-view paint stretches the last column to fill the remaining width.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalnoZa.Security;

namespace TalnoZa.ListView
{
    public class DataListView : System.Windows.Forms.ListView
    {
        /// <summary>
        /// Raised from UpdateItem for every item filled or refilled, after its cells are set and
        /// before its Tag is replaced with the new row.
        /// </summary>
        public event DataListViewHandler ItemFill;

        /// <summary>
        /// One registered column: the row field read for each cell, the header text, an optional
        /// composite format string, and the header width and alignment.
        /// </summary>
        class DataField
        {
			public string Field = string.Empty;
			public string Alias = string.Empty;
			public string Format = string.Empty;
			public int Width = 100;
            /// <summary>
            /// TextAlign keeps its default here, HorizontalAlignment.Left.
            /// </summary>
            public DataField(string strField, string strAlias, string strFormat, int intWidth)
            {
                Field = strField;
                Alias = strAlias;
                Width = intWidth;
				Format = strFormat;
            }

            public DataField(string strField, string strAlias, string strFormat, int intWidth, HorizontalAlignment textAlign)
            {
                Field = strField;
                Alias = strAlias;
                Width = intWidth;
                Format = strFormat;
                TextAlign = textAlign;
            }

            public HorizontalAlignment TextAlign { get; set; }
        }

        /// <summary>
        /// Registration order sets both column order and cell order. Fields added after DataSource
        /// is set appear only on the next LoadData.
        /// </summary>
        List<DataField> mobjColumnsList = new List<DataField>();
        object _dataSource = null;
        /// <summary>
        /// Table produced from a DataView source. It is reset whenever DataSource is set, and
        /// reused otherwise, so rows added by InsertDataObjectRow or removed by KeepCount survive
        /// the rebuild.
        /// </summary>
        DataTable _viewTable = null;
        string mstrDataMember = string.Empty;
        /// <summary>
        /// Empty means no icon column, "NO_FIELD" gives every item image 0, and any other value
        /// names the row field holding the image index.
        /// </summary>
        string _iconFieldName = string.Empty;
        /// <summary>
        /// Captured on the first details-view paint and used from then on as the smallest width the
        /// last column may have.
        /// </summary>
        int _originalLastColumnWidth = 0;

        public DataListView()
        {
            // Outside the designer the control cannot be created unless
            // Registration.Instance.IsValid is true.
            if (!this.DesignMode && !Registration.Instance.IsValid)
                throw new InvalidProgramException();

            // Only InsertRow reads this flag.
            SelectFirstRowOnFill = true;
			SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Setting any value, even the same one, drops the cached view table and rebuilds the list
        /// at once. Null leaves the current items and columns on screen.
        /// </summary>
        public object DataSource {
            get { return _dataSource; }
            set {
                _dataSource = value;
                _viewTable = null;
                LoadData();
            }
        }

        /// <summary>
        /// Write-only and read at fill time, so set it before DataSource for the icon column and
        /// images to appear.
        /// </summary>
        public string IconField {
            set {
                _iconFieldName = value;
            }
        }

        public bool SelectFirstRowOnFill { get; set; }

        /// <summary>
        /// Reads the style through Win32.GetWindowLong with the GWL_STYLE index and tests the
        /// WS_VSCROLL bit.
        /// </summary>
        protected static bool GetVisibleVerticalScrollbar(Control ctl)
        {
            const int GWL_STYLE = -16;
            const long WS_VSCROLL = 0x200000L;
             
            long style = Win32.GetWindowLong(ctl.Handle, GWL_STYLE);

            return ((style & WS_VSCROLL) != 0);
        }

        const int WM_PAINT = 0x000F;

        protected override void WndProc(ref Message message)
        {
            switch (message.Msg)
            {
                case WM_PAINT:
					// Stretching applies only in Details view with at least one column; other
					// paints go straight to the base.
					if (View != View.Details) break;
					if (Columns.Count == 0) break;
					
                    if (_originalLastColumnWidth <= 0)
                    {
                        _originalLastColumnWidth = Columns[Columns.Count - 1].Width;
                    }

                    int intColsWidthSum = 0;

                    for (int i = 0; i < Columns.Count - 1; i++)
                    {
                        intColsWidthSum += Columns[i].Width;
                    }

                    int intNewWidth = Width - intColsWidthSum - 5;

                    if (GetVisibleVerticalScrollbar(this))
                    {
                        intNewWidth -= SystemInformation.VerticalScrollBarWidth;
                    }

                    // The last column takes the control width minus the other columns, minus 5
                    // more pixels, minus the scrollbar when one shows, but never less than its
                    // original width. Example: Width 600, other columns 100 and 150, and a
                    // 17-pixel scrollbar give 600 - 250 - 5 - 17 = 328. With a stored width of 200
                    // the column becomes 328; a result of 150 would leave it at 200.
                    Columns[Columns.Count - 1].Width =  intNewWidth > _originalLastColumnWidth ? intNewWidth : _originalLastColumnWidth;

                    break;
            }

            base.WndProc(ref message);
        }

        private void LoadData()
        {
            if (_dataSource == null)
                return;

            try
            {
                // Clear removes columns as well as items, so AddColumns rebuilds the headers on
                // every load. BeginUpdate, with EndUpdate in the finally block, holds repainting
                // until the list is complete.
                Clear();
                BeginUpdate();

                DataTable objDataTable = GetDataTable();
                AddColumns(objDataTable);

                // When GetDataTable returns null the headers are still added and the list stays
                // empty.
                AddLines(objDataTable);
            }
            finally
            {
                EndUpdate();
            }
        }

        private void AddLines(DataTable objDataTable)
        {
            if (objDataTable == null) {
                return;
            }

            // Items are built into an array sized to the row count and added in a single AddRange
            // call.
            ListViewItem[] items = new ListViewItem[objDataTable.Rows.Count];
            int currItemIndex = 0;

            foreach (DataRow objCurrRow in objDataTable.Rows)
            {
                try
                {
                    ListViewItem objListViewItem = new ListViewItem();

                    UpdateItem(objListViewItem, objCurrRow);

                    items[currItemIndex++] = objListViewItem;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            Items.AddRange(items);
        }

        private void UpdateItem(ListViewItem objListViewItem, DataRow objRow)
        {
            // Shifts every field cell one place right when an icon column exists.
            int intOffset = 0;

            if (_iconFieldName != string.Empty)
            {
                if (_iconFieldName == "NO_FIELD")
                {
                    objListViewItem.ImageIndex = 0;
                }
                else
                {
                    // DBNull gives image 0. Other values go through DataConvert.ToInt32 with 0 as
                    // its second argument.
                    objListViewItem.ImageIndex = (objRow[_iconFieldName] != System.DBNull.Value) ? Bridevan.Biblioteca.DatabaseLib.Util.DataConvert.ToInt32(objRow[_iconFieldName], 0) : 0;
                }

                intOffset = 1;
            }

            for (int i = 0; i < mobjColumnsList.Count; i++)
            {
                ListViewItem.ListViewSubItem objCurrLVSubItem = new ListViewItem.ListViewSubItem() {
                	Text = string.Empty
                };
				
				// A null row or a DBNull value leaves the cell empty.
				if ((objRow != null) && objRow[mobjColumnsList[i].Field] != System.DBNull.Value)
				{
                    // Without Format, the value goes through DataConvert.ToString with "" as its
                    // second argument. With Format, the value is argument 0 of a composite string
                    // such as "{0:d}".
                    objCurrLVSubItem.Text = (mobjColumnsList[i].Format == string.Empty) ? Bridevan.Biblioteca.DatabaseLib.Util.DataConvert.ToString(objRow[mobjColumnsList[i].Field], "") : string.Format(mobjColumnsList[i].Format, objRow[mobjColumnsList[i].Field]);
				}
				
				objCurrLVSubItem.Name = mobjColumnsList[i].Field;
				// A new ListViewItem starts with one empty subitem. Without an icon, the first
				// field is inserted at position 0 and becomes the item text, pushing the empty
				// subitem to the end. With an icon, offset 1 keeps the empty item text under the
				// icon column.
				objListViewItem.SubItems.Insert(i + intOffset, objCurrLVSubItem);
			}

			if (ItemFill != null)
			{
				ItemFill(this, new DataListViewArgs(objListViewItem, objRow));
			}

			// UpdateRow and UpdateRowByID locate items through this Tag.
			objListViewItem.Tag = objRow;
		}

		private void AddColumns(DataTable objDataTable)
		{
            if (_iconFieldName != string.Empty)
            {
                // This unlabelled 24-pixel header is added first so the field columns line up with
                // the offset used in UpdateItem.
                ColumnHeader objColumnHeaderIcon = Columns.Add("", 24);
            }

			foreach (DataField objDataField in mobjColumnsList)
			{
                Columns.Add(objDataField.Alias, objDataField.Width, objDataField.TextAlign);
			}
		}

		/// <summary>
		/// With no data member, a DataSet gives its first table and a DataView gives its cached
		/// ToTable copy. Any other source type gives null, and a DataSet with no tables makes
		/// Tables[0] throw.
		/// </summary>
		private DataTable GetDataTable()
		{
			if (mstrDataMember != string.Empty)
			{
				try
				{
					if (_dataSource is DataSet)
					{
						return ((DataSet) _dataSource).Tables[mstrDataMember];
					}
					else if (_dataSource is DataView)
					{
                        // ToTable builds a table from the view's rows once per DataSource; later
                        // calls return that same table.
                        return _viewTable ?? (_viewTable = ((DataView)_dataSource).ToTable());
					}
					else
					{
						return null;
					}
				}
				catch (System.Exception ex)
				{
					throw ex;
				}
			}
			else
			{
				if (_dataSource is DataSet)
				{
					return ((DataSet) _dataSource).Tables[0];
				}
				else if (_dataSource is DataView)
				{
                    return _viewTable ?? (_viewTable = ((DataView)_dataSource).ToTable());
				}
				else
				{
					return null;
				}
			}
		}

        /// <summary>
        /// Each overload only records the field; nothing shows until the next LoadData.
        /// </summary>
        public void AddColumnField(string strField, string strAlias, string strFormat, int intWidth, HorizontalAlignment textAligment = HorizontalAlignment.Left)
        {
            mobjColumnsList.Add(new DataField(strField, strAlias, strFormat, intWidth, textAligment));
		}

        public void AddColumnField(string strField, string strAlias, int intWidth)
        {
            mobjColumnsList.Add(new DataField(strField, strAlias, string.Empty, intWidth));
        }

        public void AddColumnField(string strField, string strAlias, int intWidth, HorizontalAlignment textAligment)
        {
            mobjColumnsList.Add(new DataField(strField, strAlias, string.Empty, intWidth, textAligment));
        }

        /// <summary>
        /// Refills every item whose Tag equals the old row. DataRow compares by reference, so only
        /// that exact row instance matches.
        /// </summary>
        public void UpdateRow(DataRow objOldDataRow, DataRow objNewDataRow)
        {
            Predicate<ListViewItem> lookup = (ListViewItem objListViewItem) =>
            {
                return objListViewItem.Tag.Equals(objOldDataRow);
            };

            foreach(ListViewItem objCurrListViewItem in Items.Cast<ListViewItem>().Where(item => lookup(item))){
                UpdateItem(objCurrListViewItem, objNewDataRow);
            }
        }

        /// <summary>
        /// The "id" value is compared with a boxed long, so only Int64 column values can match; a
        /// boxed Int32 never equals a long. Every matching item is refilled.
        /// </summary>
        public void UpdateRow(long id, DataRow objNewDataRow)
        {
            Func<ListViewItem, bool> lookup = (ListViewItem objListViewItem) =>
            {
                return ((DataRow)objListViewItem.Tag)["id"].Equals(id);
            };

            foreach (ListViewItem objCurrListViewItem in Items.Cast<ListViewItem>().Where(item => lookup(item)))
            {
                UpdateItem(objCurrListViewItem, objNewDataRow);
            }
        }

        /// <summary>
        /// Adds an item to the list only and leaves the data table untouched, so the next LoadData
        /// drops it. Index 0 puts the item on top.
        /// </summary>
        public void InsertRow(DataRow objNewDataRow, int index = 0)
        {
            ListViewItem objListViewItem = new ListViewItem();

            UpdateItem(objListViewItem, objNewDataRow);

            ListViewItem inserted = Items.Insert(index, objListViewItem);
            if (SelectFirstRowOnFill)
            {
                inserted.Selected = true;
            }
        }

        /// <summary>
        /// Uses the same rule as UpdateRow by id: the "id" value must be a boxed Int64 equal to
        /// lngID.
        /// </summary>
        public void UpdateRowByID(long lngID, DataRow objNewDataRow)
        {
            foreach (ListViewItem objListViewItem in Items)
            {
                if (((DataRow) objListViewItem.Tag)["id"].Equals(lngID))
                {
                    UpdateItem(objListViewItem, objNewDataRow);
                }
            }
        }

        /// <summary>
        /// Copies every key into a new row of the displayed table, turning null into DBNull. Each
        /// key must be a column of that table.
        /// </summary>
        public void InsertDataObjectRow(Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow dataRow)
        {
            DataTable dataTable = GetDataTable();
            DataRow objRow = dataTable.NewRow();
            foreach(string key in dataRow.Keys) {
                objRow[key] = dataRow[key] == null ? DBNull.Value : dataRow[key];
            }

            try
            {
                // The new row goes before the first row whose OPERATION_DATE day is on or before
                // its own, which keeps the table newest first. Example: with days 10, 8 and 5, a
                // new day-8 row lands at index 1, ahead of the old day-8 row; a row older than all
                // of them is appended.
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    if (((DateTime)dataTable.Rows[i]["OPERATION_DATE"]).Date <=
                        ((DateTime)dataRow["OPERATION_DATE"]).Date)
                    {
                        dataTable.Rows.InsertAt(objRow, i);
                        return;
                    }
                }
                dataTable.Rows.Add(objRow);
            }
            finally
            {
                // LoadData runs in the finally block, so the list is rebuilt after the early
                // return and after a failed insert.
                LoadData();
            }
        }

        /// <summary>
        /// Removes rows from the end until at most count remain, then rebuilds the list. With 5
        /// rows and a count of 3, the last two rows go.
        /// </summary>
        public void KeepCount(int count)
        {
            DataTable dataTable = GetDataTable();
            while(dataTable.Rows.Count > count) {
                if (dataTable.Rows.Count > 0)
                    dataTable.Rows.RemoveAt(dataTable.Rows.Count - 1);
            }

            LoadData();
        }
    }

    /// <summary>
    /// Event data for ItemFill: the item just filled and the row it came from.
    /// </summary>
    public class DataListViewArgs : EventArgs
    {
        ListViewItem mobjItem;
        DataRow mobjDataRow;

        public DataListViewArgs(ListViewItem item, DataRow dataRow)
        {
            mobjItem = item;
            mobjDataRow = dataRow;
        }

        public ListViewItem Item
        {
            get { return mobjItem; }
        }

        public DataRow Row
        {
            get { return mobjDataRow; }
        }
    }
}
