/*
 * Splices text into a string in place of a tag's whole span, from the start of its begin tag
 * through the end of its end tag. Example: a begin tag at 100 and an 8-character end tag at 140
 * remove 48 characters at 100; for a self-closed tag the span is just that tag. The leftOffset
 * overloads subtract the parent content's start, since positions are absolute in the full
 * template. Each splice shifts everything after it, so callers replace later tags first.
 */
namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	public class TagReplacer
	{
		public static string Replace(TagInfo tagInfo, ReportTag reportTag, string input)
		{
			string replaceValue = reportTag.RenderText(tagInfo);

			int index = tagInfo.Interval.BeginTagMatch.Index;
			int length = (tagInfo.Interval.EndTagMatch.Index - tagInfo.Interval.BeginTagMatch.Index) +
						 tagInfo.Interval.EndTagMatch.Length;

			return input.Remove(index, length).Insert(index, replaceValue);
		}

		public static string Replace(int leftOffset, TagInfo tagInfo, ReportTag reportTag, string input)
		{
			// A null rendering is spliced in as empty text.
			string replaceValue = reportTag.RenderText(tagInfo) ?? "";

			int index = tagInfo.Interval.BeginTagMatch.Index - leftOffset;
			int length = (tagInfo.Interval.EndTagMatch.Index - tagInfo.Interval.BeginTagMatch.Index) +
						 tagInfo.Interval.EndTagMatch.Length;

			return input.Remove(index, length).Insert(index, replaceValue);
		}

		public static string Replace(TagInfo tagInfo, string replace, string input)
		{
			string replaceValue = replace;

			int index = tagInfo.Interval.BeginTagMatch.Index;
			int length = (tagInfo.Interval.EndTagMatch.Index - tagInfo.Interval.BeginTagMatch.Index) +
						 tagInfo.Interval.EndTagMatch.Length;

			return input.Remove(index, length).Insert(index, replaceValue);
		}

		public static string Replace(int leftOffset, TagInfo tagInfo, string replace, string input)
		{
			string replaceValue = replace;

			int index = tagInfo.Interval.BeginTagMatch.Index - leftOffset;
			int length = (tagInfo.Interval.EndTagMatch.Index - tagInfo.Interval.BeginTagMatch.Index) +
						 tagInfo.Interval.EndTagMatch.Length;

			return input.Remove(index, length).Insert(index, replaceValue);
		}

		/// <summary>
		/// Blanks a tag with a non-breaking space, as used for padding rows.
		/// </summary>
		public static string ReplaceClean(int leftOffset, TagInfo tagInfo, string input)
		{
			string replaceValue = "&nbsp;";

			int index = tagInfo.Interval.BeginTagMatch.Index - leftOffset;
			int length = (tagInfo.Interval.EndTagMatch.Index - tagInfo.Interval.BeginTagMatch.Index) +
						 tagInfo.Interval.EndTagMatch.Length;

			return input.Remove(index, length).Insert(index, replaceValue);
		}
	}
}
