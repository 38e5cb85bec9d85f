/*
 * Renders an IMG element whose source is a temp file holding an image embedded in this assembly.
 * The namespace attribute is the resource name itself, or, when a row is given, the column whose
 * value is that name. Extracted files are cached per resource name in a static map shared by all
 * instances, so each image is written once unless its file disappears.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;

#endregion

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	public class ResImageTag : ReportTag
	{
		private static Dictionary<string, string> mobjImageFileNameMap = new Dictionary<string, string>();
		private Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow mobjDataObjectRow;

		private static void CopyStreamToFile(Stream imageStream, string fileName)
		{
			// FileMode.Open suffices because Path.GetTempFileName has already created the empty
			// file; the stream is rewound before copying in 1 KB blocks.
			using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Write))
			{
				imageStream.Position = 0;
				var buffer = new byte[1024];
				int bytesRead = 0;
				while ((bytesRead = imageStream.Read(buffer, 0, buffer.Length)) > 0)
				{
					fileStream.Write(buffer, 0, bytesRead);
				}
			}
		}

		public ResImageTag(Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow dataObjectRow)
		{
			if (dataObjectRow == null)
			{
				throw new ArgumentNullException("dataObjectRow");
			}
			mobjDataObjectRow = dataObjectRow;
		}

		public ResImageTag()
		{
		}

		protected string DeployImage(string @namespace)
		{
			if (@namespace == null)
			{
				throw new ReportTagException("Está faltando o atributo 'namespace' na tag ResImage");
			}
			Stream imageStream = this.GetType().Assembly.GetManifestResourceStream(@namespace);
			if (imageStream == null)
			{
				throw new ReportTagException("Não existe nenhuma imagem no resource com o namespace '" + @namespace + "'");
			}

			if (!mobjImageFileNameMap.ContainsKey(@namespace))
			{
				string tempFileName = Path.GetTempFileName();
				mobjImageFileNameMap[@namespace] = tempFileName;
				ResImageTag.CopyStreamToFile(imageStream, tempFileName);
			}

			// A cached path whose file was deleted is replaced by a fresh temp file holding the
			// same image.
			if (!File.Exists(mobjImageFileNameMap[@namespace]))
			{
				string tempFileName = Path.GetTempFileName();
				mobjImageFileNameMap[@namespace] = tempFileName;
				ResImageTag.CopyStreamToFile(imageStream, tempFileName);
			}

			return mobjImageFileNameMap[@namespace];
		}

		public override string RenderText(TagInfo tagInfo)
		{
			var namespacePath1 = "";
			if (mobjDataObjectRow == null)
			{
				namespacePath1 = tagInfo["namespace"];
			}
			else
			{
				namespacePath1 = ((object)mobjDataObjectRow[tagInfo["namespace"].ToString()]).ToString();
			}

			string path = DeployImage(namespacePath1);

			return string.Format("<IMG BORDER='0' SRC='{0}' />", path);
		}
	}
}
