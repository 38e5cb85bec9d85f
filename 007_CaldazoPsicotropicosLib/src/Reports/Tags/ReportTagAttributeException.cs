/*
 * Report tag exception subtype that only forwards its message to the base.
 */
#region


#endregion

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	public class ReportTagAttributeException : ReportTagException
	{
		public ReportTagAttributeException(string message)
			: base(message)
		{
		}
	}
}
