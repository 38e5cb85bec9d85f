namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	/// <summary>
	/// Removes its tag and content from the report.
	/// </summary>
	public class EmptyTag : ReportTag
	{
		public override string RenderText(TagInfo tagInfo)
		{
			return string.Empty;
		}
	}
}
