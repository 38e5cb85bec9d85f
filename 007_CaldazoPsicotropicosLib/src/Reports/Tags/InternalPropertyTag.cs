namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	/// <summary>
	/// Renders the report parameter named by the "name" attribute, read when the tag is rendered,
	/// so a value a provider sets while giving its rows is shown; "default" is shown when the
	/// parameter is not set.
	/// </summary>
	public class InternalPropertyTag : ReportTag
	{
		public override string RenderText(TagInfo tagInfo)
		{
			string name = tagInfo["name"];
			if (string.IsNullOrEmpty(name))
			{
				throw new ReportTagAttributeException("Está faltando o atributo 'name' na tag InternalProperty");
			}
			return ReportTransformer.Instance.ReportParameters[name] ?? tagInfo["default"] ?? string.Empty;
		}
	}
}
