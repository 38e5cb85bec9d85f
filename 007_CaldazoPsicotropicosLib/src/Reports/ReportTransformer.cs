#region

using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using Caldazo.Psicotropicos.Lib.Reports.Tags;
using Caldazo.Psicotropicos.Lib.res.Reports;

#endregion

namespace Caldazo.Psicotropicos.Lib.Reports
{
	/// <summary>
	/// Fills a report's HTML template: finds its tags (&lt;$name$ ...&gt;), renders each one with
	/// the data of its provider and the report parameters, and gives the resulting HTML.
	/// The templates are embedded under Caldazo.Psicotropicos.Lib.res.Reports.&lt;report&gt;.html.
	/// </summary>
	public class ReportTransformer
	{
		private static readonly ReportTransformer mobjInstance = new ReportTransformer();
		private readonly NameValueCollection mobjReportParameters = new NameValueCollection();

		private ReportTransformer()
		{
		}

		public static ReportTransformer Instance
		{
			get { return mobjInstance; }
		}

		/// <summary>
		/// Values the templates (%name%, InternalProperty) and the providers read and write; a
		/// name not set reads as null.
		/// </summary>
		public NameValueCollection ReportParameters
		{
			get { return mobjReportParameters; }
		}

		/// <summary>
		/// The template of a report, by name (e.g. "Movimentation").
		/// </summary>
		public string LoadTemplate(string reportName)
		{
			string resourceName = typeof(ReportsType).Namespace + "." + reportName + ".html";
			using (Stream stream = typeof(ReportTransformer).Assembly.GetManifestResourceStream(resourceName))
			{
				if (stream == null)
				{
					throw new ReportTagException(string.Format("O modelo do relatório '{0}' não foi encontrado.", reportName));
				}
				using (var reader = new StreamReader(stream, Encoding.UTF8))
				{
					return reader.ReadToEnd();
				}
			}
		}

		/// <summary>
		/// Renders every tag of a template and returns the HTML.
		/// </summary>
		public string TransformText(string template)
		{
			List<TagInfo> tagInfos = TagInfo.ExtractTagInfos(template);
			string output = template;
			// Last to first, so a replacement does not move the tags before it.
			for (int i = tagInfos.Count - 1; i >= 0; i--)
			{
				output = TagReplacer.Replace(tagInfos[i], ContentTag.Create(tagInfos[i].Name), output);
			}
			return output;
		}

		/// <summary>
		/// Renders a report and returns its HTML.
		/// </summary>
		public string Transform(string reportName)
		{
			return TransformText(LoadTemplate(reportName));
		}
	}
}
