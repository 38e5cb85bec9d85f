/*
 * Renders a row's "observations" value, a collection of rows, as an HTML unordered list with one
 * HTML-encoded "observation" item per row. An empty collection yields "<ul></ul>". The row is
 * required at construction.
 */
using System;
using System.Collections.Generic;

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	public class ObservationListTag : ReportTag
	{
		private readonly Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow _row;
		private const string OBSERVATIONS = "observations";

		public ObservationListTag(Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow row)
		{
			if (row == null)
			{
				throw new ArgumentNullException("row");
			}
			_row = row;
		}

		public override string RenderText(TagInfo tagInfo)
		{
			var finalText = new System.Text.StringBuilder();
			finalText.Append("<ul>");
			// The indexer result is cast through object, so a value that is not a row collection
			// throws InvalidCastException here.
			foreach (Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow row in (IEnumerable<Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow>)(object)_row[OBSERVATIONS])
			{
				var observation = ((string)row["observation"]);
				finalText.Append("<li>").Append(System.Web.HttpUtility.HtmlEncode(observation)).Append("</li>");
			}
			finalText.Append("</ul>");

			return finalText.ToString();
		}
	}
}
