#region

using System;
using System.Linq;

#endregion

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	/// <summary>
	/// Renders one column of the current row: the "name" attribute names the column and the
	/// optional "format" attribute formats dates and numbers. A null value renders as empty text.
	/// </summary>
	public class FieldTag : ReportTag
	{
		private readonly Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow _row;

		public FieldTag(Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow row)
		{
			_row = row;
		}

		public override string RenderText(TagInfo tagInfo)
		{
			string name = tagInfo["name"];
			if (string.IsNullOrEmpty(name))
			{
				throw new ReportTagAttributeException("Está faltando o atributo 'name' na tag Field");
			}
			if (!_row.Keys.Contains(name.ToLower()))
			{
				throw new ReportTagAttributeException(string.Format("O campo '{0}' da tag Field não existe nos dados do relatório.", name));
			}

			object value = _row[name];
			if (value == null || value == DBNull.Value)
			{
				return string.Empty;
			}

			string format = tagInfo["format"];
			var formattable = value as IFormattable;
			if (format != null && formattable != null)
			{
				return formattable.ToString(format, null);
			}
			return value.ToString();
		}
	}
}
