#region

using System;

#endregion

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	/// <summary>
	/// Renders the program's copyright line at the foot of a report.
	/// </summary>
	public class CopyrightTag : ReportTag
	{
		public override string RenderText(TagInfo tagInfo)
		{
			return string.Format("Caldazo SNGPC &copy; {0} - Relatório emitido em {1:dd/MM/yyyy HH:mm}", DateTime.Now.Year, DateTime.Now);
		}
	}
}
