/*
 * Lets a DataRow or a DataObjectRow be read and written as a dynamic object. After ToDynamic(),
 * reading d.Name reads the "Name" column and assigning d.Name = x writes it. The private
 * DynamicObject wraps exactly one of the two row kinds, depending on which constructor was used,
 * and every member access becomes a call to that row's string indexer.
 */
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.IO;

namespace System.Data
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public static class DataRowExtensions
    {
        private class DataRowDynamic : DynamicObject
        {
            /// <summary>
            /// Only one of these two is non-null, and it stays that way for the object's whole
            /// life.
            /// </summary>
            private readonly DataRow _dataRow;
            private readonly DataObjectRow _dataObjectRow;

            public DataRowDynamic(DataObjectRow dataObjectRow)
            {
                if (dataObjectRow == null)
                {
                    throw new ArgumentNullException("dataObjectRow");
                }
                _dataObjectRow = dataObjectRow;
            }

            public DataRowDynamic(DataRow dataRow)
            {
                if (dataRow == null)
                {
                    throw new ArgumentNullException("dataRow");
                }
                _dataRow = dataRow;
            }

            public override bool TryGetMember(GetMemberBinder binder, out object result)
            {
                // Returns true so the runtime never raises its own missing-member error; any
                // failure for an unknown name comes from the row's indexer.
                GetValue(binder.Name, out result);
                return true;
            }

            private void GetValue(string key, out object result)
            {
                result = null;
                if (_dataObjectRow != null)
                {
                    result = _dataObjectRow[key];
                    return;
                }

                if (_dataRow != null)
                {
                    result = _dataRow[key];
                }
            }

            /// <summary>
            /// The member name is used as the column key, and true is returned whichever row is
            /// wrapped.
            /// </summary>
            public override bool TrySetMember(SetMemberBinder binder, object value)
            {
                if (_dataObjectRow != null)
                {
                    _dataObjectRow[binder.Name] = value;
                }
                else if(_dataRow != null)
                {
                    _dataRow[binder.Name] = value;
                }
                return true;
            }

            public override IEnumerable<string> GetDynamicMemberNames()
            {
                if (_dataObjectRow != null)
                {
                    return _dataObjectRow.Keys;
                }
                // For a DataRow the names are the table's column names in column order.
                return _dataRow.Table.Columns.Cast<DataColumn>().Select(column => column.ColumnName).ToArray();
            }

            public override string ToString()
            {
                // Produces "name = value; " for each member; for example, a row with Id 7 and Nome
                // "Ana" gives "Id = 7; Nome = Ana; " with a trailing space. The using statement
                // covers the whole foreach, so the writer is disposed after the last item.
                StringBuilder sb = new StringBuilder();
                using (var tw = new StringWriter(sb))
                foreach (var item in GetDynamicMemberNames())
                {
                    object value = null;
                    GetValue(item, out value);
                    tw.Write("{0} = {1}; ", item, value);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// The result is typed as object; callers assign it to a dynamic variable to get member
        /// access. A null row makes the constructor throw ArgumentNullException.
        /// </summary>
        public static object ToDynamic(this DataObjectRow dataRow)
        {
            return new DataRowDynamic(dataRow);
        }

        public static object ToDynamic(this System.Data.DataRow dataRow)
        {
            return new DataRowDynamic(dataRow);
        }
    }
}
