/*
 * Renders the test watermark only when the Common.Watermark report parameter converts to true, and
 * empty text otherwise. The embedded gif is extracted through the inherited DeployImage cache and
 * shown centred in an absolutely positioned div.
 */
#region

using System;
using System.Text;

#endregion

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	public class TestWatermarkTag : ResImageTag
	{
		public override string RenderText(TagInfo tagInfo)
		{
			var k = Convert.ToBoolean(ReportTransformer.Instance.ReportParameters["Common.Watermark"]);
			if (k == false)
			{
				return string.Empty;
			}

			string path = this.DeployImage("Caldazo.Psicotropicos.Lib.res.Images.test-watermark.gif");
			var finalText = new StringBuilder();
			finalText.AppendLine("<div style=\"position: absolute; width: 26.5cm;\">");
			finalText.AppendLine("    <center>");
			finalText.AppendLine("        <img src=\"" + path + "\" width=\"500px\" height=\"490px\" /> ");
			finalText.AppendLine("    </center>");
			finalText.AppendLine("</div>");
			finalText.AppendLine("");

			return finalText.ToString();
		}
	}
}
