/*
 * Exception type for report tag errors, carrying only a message.
 */
#region

using System;

#endregion

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	public class ReportTagException : Exception
	{
		public ReportTagException(string message)
			: base(message)
		{
		}
	}
}
