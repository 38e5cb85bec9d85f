#region

using System;

#endregion

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	/// <summary>
	/// Renders the moment the report is made, in the "format" attribute (dd/MM/yyyy HH:mm when
	/// none is given).
	/// </summary>
	public class DateTimeTag : ReportTag
	{
		public override string RenderText(TagInfo tagInfo)
		{
			string format = tagInfo["format"] ?? "dd/MM/yyyy HH:mm";
			try
			{
				return DateTime.Now.ToString(format);
			}
			catch (FormatException)
			{
				throw new ReportTagAttributeException(string.Format("O formato '{0}' da tag DateTime não é válido.", format));
			}
		}
	}
}
