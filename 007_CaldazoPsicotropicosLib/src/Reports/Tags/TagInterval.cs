/*
 * Holds the begin and end matches of one tag; ExtractTagInfos passes the same match twice for a
 * self-closed tag, which makes its content empty.
 */
#region

using System.Text.RegularExpressions;

#endregion

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	public class TagInterval
	{
		private Match mobjBeginTagMatch;
		private Match mobjEndTagMatch;

		public Match BeginTagMatch
		{
			get { return mobjBeginTagMatch; }
			set { mobjBeginTagMatch = value; }
		}

		public Match EndTagMatch
		{
			get { return mobjEndTagMatch; }
			set { mobjEndTagMatch = value; }
		}

		public TagInterval(Match beginTagMatch, Match endTagMatch)
		{
			mobjBeginTagMatch = beginTagMatch;
			mobjEndTagMatch = endTagMatch;
		}
	}
}
