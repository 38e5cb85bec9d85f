/*
 * Base report tag; subclasses override RenderText, which here throws NotImplementedException.
 */
#region

using System;

#endregion

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	public abstract class ReportTag
	{
		public virtual string RenderText(TagInfo tagInfo)
		{
			throw new NotImplementedException();
		}
	}
}
