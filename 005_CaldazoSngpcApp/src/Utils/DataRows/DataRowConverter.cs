/*
 * Fills new objects from DataRow values by reflection, guided by the two attributes on their
 * properties; the sequence overload converts each row through the single-row overload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Caldazo.Sngpc.App.Utils.DataRows.Attributes;

namespace Caldazo.Sngpc.App.Utils.DataRows
{
    /// <summary>
    /// Cria objetos a partir de linhas de dados: cada propriedade marcada com DataRowName recebe o
    /// valor da coluna de mesmo nome (DBNull vira null), e a marcada com DataRowPersist recebe a linha.
    /// </summary>
    public static class DataRowConverter
    {
        public static IEnumerable<T> To<T>(this IEnumerable<DataRow> rows) where T : new()
        {
            // ToArray converts every row at once, not lazily as the caller iterates.
            return rows.Select(To<T>).ToArray();
        }

        public static T To<T>(this DataRow row) where T : new()
        {
            var model = new T();
            // NonPublic is included, so private marked properties are filled too.
            foreach (var property in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (property.IsDefined(typeof(DataRowPersistAttribute), true))
                {
                    property.SetValue(model, row, null);
                    // A property that receives the row is not also mapped by column name.
                    continue;
                }

                var name = (DataRowNameAttribute) property.GetCustomAttributes(typeof(DataRowNameAttribute), true).FirstOrDefault();
                // Without the attribute or the column, the property keeps its constructor value.
                if (name == null || !row.Table.Columns.Contains(name.Name))
                    continue;

                var value = row[name.Name];
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                // DBNull gives 0 for int but null for int? or references; an enum property takes
                // its value through Enum.ToObject, and any other mismatch goes through
                // Convert.ChangeType.
                if (value == DBNull.Value)
                    value = type.IsValueType && type == property.PropertyType ? Activator.CreateInstance(type) : null;
                else if (!type.IsInstanceOfType(value))
                    value = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type);
                property.SetValue(model, value, null);
            }
            return model;
        }
    }
}
