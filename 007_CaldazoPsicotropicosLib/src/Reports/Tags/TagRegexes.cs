/*
 * Regular expressions for the template syntax, where a tag name sits between dollar signs: <$name$
 * attrs>, </$name$> and <$name$ attrs/>. CAN_BE_A_TAG finds candidates, which the begin, end and
 * closed patterns then classify and split into name and attributes. ATTRIBUTE_TAG_REGEX reads
 * name=value pairs whose value is %...%, double-quoted, single-quoted or bare;
 * INTERNAL_PARAMETER_REGEX reads %name% or %name,default%, with the default quoted or bare.
 */
#region

using System.Text.RegularExpressions;

#endregion

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	public class TagRegexes
	{
		/// <summary>
		/// A candidate needs a &lt; followed only by spaces or slashes before the first dollar
		/// sign.
		/// </summary>
		public static readonly Regex CAN_BE_A_TAG = new Regex("<[\\s/]*\\$[^\\$]+\\$[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

		public static readonly Regex CAN_BE_AN_INTERNAL_PARAMETER = new Regex("%[^%]+%", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

		public static readonly Regex INTERNAL_PARAMETER_REGEX =
			new Regex("%\\s*(?:(?<name>[^,\\s%]+)\\s*,\\s*(?:\"(?<default>[^\"]*)\"|'(?<default>[^']*)'|(?<default>[^\\s%]+))|(?<name>[^\\s%]+))\\s*%", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

		public static readonly Regex CLOSED_TAG_REGEX =
			new Regex("<\\s*\\$\\s*(?<name>[^\\s\\$]+)[^\\$]*\\$\\s*(?:(?<attributes>[^\\%'\"]*((?:[^\\%]+\\%)|(?:[^']+')|(?:[^\"]+\"))*[^/>]*)\\s+|(?<attributes>[^/>]*))/\\s*[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
		public static readonly Regex BEGIN_TAG_REGEX =
			new Regex("<\\s*\\$\\s*(?<name>[^\\s\\$]+)[^\\$]*\\$\\s*(?:(?<attributes>[^\\%'\"]*((?:[^\\%]+\\%)|(?:[^']+')|(?:[^\"]+\"))*[^/>]*)\\s+|(?<attributes>[^/>]*))>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
		public static readonly Regex END_TAG_REGEX = new Regex("<\\s*/\\s*\\$\\s*(?<name>[^\\s\\$]+)[^\\$]*\\$\\s*[^>]*>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);

		public static readonly Regex ATTRIBUTE_TAG_REGEX = new Regex("(?<attribute>\\S+)\\s*=\\s*(?:(?<value>%[^%]*%)|\"(?<value>[^\"]*)\"|'(?<value>[^']*)'|(?<value>[^\\s]+))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
	}
}
