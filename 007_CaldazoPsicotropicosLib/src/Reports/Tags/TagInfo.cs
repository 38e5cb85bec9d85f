/*
 * Parses report template markup into a tree of tags. ExtractTagInfos classifies each candidate
 * match as begin, end or self-closed, pairs begin and end tags into intervals, builds a TagInfo
 * for each, sorts them by start and nests them through SolveInnerTags. Each TagInfo keeps its
 * name, the text between its begin and end tags, and its attributes, with %name% or %name,default%
 * values looked up in the report parameters.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

#endregion

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	public class TagInfo
	{
		#region TagInfoComparer

		private class TagInfoComparer : IComparer<TagInfo>
		{
			/// <summary>
			/// Orders tags by the start of their begin tag.
			/// </summary>
			public int Compare(TagInfo x, TagInfo y)
			{
				return x.Interval.BeginTagMatch.Index - y.Interval.BeginTagMatch.Index;
			}
		}

		#endregion

		#region Data

		private string mstrName = string.Empty;
		private string mstrContent = string.Empty;
		private string mstrWholeContent = string.Empty;
		private NameValueCollection mobjAttributes = new NameValueCollection();
		private List<TagInfo> mobjInnerTags = new List<TagInfo>();
		private TagInterval mobjTagInterval;

		#endregion

		public TagInfo(TagInterval tagInterval, string wholeContent)
		{
			if (tagInterval == null)
			{
				throw new ArgumentNullException("tagInterval");
			}
			if (mstrWholeContent == null)
			{
				throw new ArgumentNullException("mstrWholeContent");
			}

			mobjTagInterval = tagInterval;
			mstrWholeContent = wholeContent;

			ExtractData();
		}

		#region ExtractLimits

		/// <summary>
		/// Content starts right after the begin tag and runs to the end tag. For a self-closed tag,
		/// begin and end are the same match, so the end index lies before the start and length is
		/// 0.
		/// </summary>
		private void ExtractLimits(out int index, out int length)
		{
			index = mobjTagInterval.BeginTagMatch.Index + mobjTagInterval.BeginTagMatch.Length;
			length = 0;
			if (mobjTagInterval.EndTagMatch.Index >= index)
			{
				length = mobjTagInterval.EndTagMatch.Index - index;
			}
		}

		#endregion

		#region ExtractData

		private void ExtractData()
		{
			mstrName = mobjTagInterval.BeginTagMatch.Groups["name"].Value;

			int index;
			int length;

			ExtractLimits(out index, out length);

			mstrContent = string.Empty;
			if (length > 0)
			{
				mstrContent = mstrWholeContent.Substring(index, length);
			}

			string strAttributes = mobjTagInterval.BeginTagMatch.Groups["attributes"].Value;

			MatchCollection mc = TagRegexes.ATTRIBUTE_TAG_REGEX.Matches(strAttributes);
			foreach (Match mi in mc)
			{
				string attribute = mi.Groups["attribute"].Value;
				string value = mi.Groups["value"].Value;

				// For a value like %Title,none% the report parameter Title is used, and "none"
				// when that parameter is null.
				if (TagRegexes.CAN_BE_AN_INTERNAL_PARAMETER.IsMatch(value))
				{
					Match m = TagRegexes.INTERNAL_PARAMETER_REGEX.Match(value);
					string intParamName = m.Groups["name"].Value;
					string intParamDefault = m.Groups["default"].Value;

					value = ReportTransformer.Instance.ReportParameters[intParamName];
					if (value == null)
					{
						if (intParamDefault == null)
						{
							throw new ReportTagException(string.Format("O parâmetro interno '{0}' não existe e não tem nenhum valor default.", intParamDefault));
						}
						else
						{
							value = intParamDefault;
						}
					}
				}

				// NameValueCollection keys ignore case, and a repeated attribute keeps its last
				// value; reading an absent one gives null.
				mobjAttributes[attribute] = value;
			}
		}

		#endregion

		public bool IsInnerTag(TagInfo tagInfo)
		{
			int tag1Index;
			int tag1Length;
			int tag2Index;
			int tag2Length;

			ExtractLimits(out tag1Index, out tag1Length);
			tagInfo.ExtractLimits(out tag2Index, out tag2Length);

			// True when this tag's content range lies within the other tag's content range.
			if (tag1Index >= tag2Index && tag1Index + tag1Length <= tag2Index + tag2Length)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		#region Properties

		public string Name
		{
			get { return mstrName; }
		}

		public string Content
		{
			get { return mstrContent; }
		}

		public string[] AttributeNames
		{
			get { return mobjAttributes.AllKeys; }
		}

		public string this[string attributeName]
		{
			get { return mobjAttributes[attributeName]; }
		}

		public TagInterval Interval
		{
			get { return mobjTagInterval; }
		}

		public List<TagInfo> InnerTags
		{
			get { return mobjInnerTags; }
		}

		#endregion

		public static List<TagInfo> ExtractTagInfos(string input)
		{
			var beginTagMatches = new Stack<Match>();
			var endTagMatches = new List<Match>();
			var intervals = new List<TagInterval>();
			var outputList = new List<TagInfo>();

			MatchCollection mc = TagRegexes.CAN_BE_A_TAG.Matches(input);
			foreach (Match mi in mc)
			{
				Match m = null;
				m = TagRegexes.BEGIN_TAG_REGEX.Match(input, mi.Index, mi.Length);
				if (m.Success)
				{
					beginTagMatches.Push(m);
				}
				else
				{
					m = TagRegexes.END_TAG_REGEX.Match(input, mi.Index, mi.Length);
					if (m.Success)
					{
						endTagMatches.Add(m);
					}
					else
					{
						m = TagRegexes.CLOSED_TAG_REGEX.Match(input, mi.Index, mi.Length);
						if (m.Success)
						{
							intervals.Add(new TagInterval(m, m));
						}
					}
				}
			}

			while (beginTagMatches.Count > 0)
			{
				// Begin tags pop latest first, and each takes the earliest unused end tag after
				// it, so <$a$><$b$></$b$></$a$> pairs b with the first end tag and a with the
				// second.
				Match beginTag = beginTagMatches.Pop();
				bool foundMatch = false;
				for (int i = 0; i < endTagMatches.Count; i++)
				{
					Match match = endTagMatches[i];
					if (beginTag.Index < match.Index && String.Compare(beginTag.Groups["name"].Value, beginTag.Groups["name"].Value, true) == 0)
					{
						var interval = new TagInterval(beginTag, match);
						intervals.Add(interval);
						endTagMatches.RemoveAt(i);
						foundMatch = true;
						break;
					}
				}
				// A begin tag with no later end tag left aborts the parse.
				if (!foundMatch)
				{
					throw new ReportTagException(String.Format("Está faltando uma tag terminadora para '{0}'", beginTag.Groups["name"].Value));
				}
			}

			foreach (TagInterval interval in intervals)
			{
				var info = new TagInfo(interval, input);
				outputList.Add(info);
			}

			// Sorting by start puts each enclosing tag before its contents, so SolveInnerTags
			// takes outer tags first. Every InnerTags list also keeps document order, which
			// RecordsTag relies on when walking it backwards.
			outputList.Sort(new TagInfoComparer());

			for (int i = 0; i < outputList.Count; i++)
			{
				SolveInnerTags(outputList[i], outputList);
			}

			return outputList;
		}

		private static void SolveInnerTags(TagInfo tagInfo, List<TagInfo> tagList)
		{
			// Iterates over a copy because matching tags are removed from tagList while being
			// moved into InnerTags; the recursion then pushes deeper tags down another level.
			foreach (TagInfo ti in new List<TagInfo>(tagList))
			{
				if (tagInfo != ti && ti.IsInnerTag(tagInfo))
				{
					tagList.Remove(ti);
					tagInfo.InnerTags.Add(ti);
				}
			}

			for (int i = 0; i < tagInfo.InnerTags.Count; i++)
			{
				SolveInnerTags(tagInfo.InnerTags[i], tagInfo.InnerTags);
			}
		}
	}
}
