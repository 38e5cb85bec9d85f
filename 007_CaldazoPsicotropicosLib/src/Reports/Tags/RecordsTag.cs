/*
 * Renders a data-driven block of a report template. Rows come from an IReportDataProvider created
 * by reflection from this assembly and fed with the paramN attributes, or else from the query
 * attribute run under the shared database lock. While rows remain, each pass copies the tag's
 * content and replaces its inner tags, and the body consumes up to pagelen rows, so each pass
 * emits one page. With no rows and showempty true, the content is rendered once for the empty
 * case; otherwise the result is empty.
 */
#region

using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

#endregion

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	public class RecordsTag : ReportTag
	{
		/// <summary>
		/// Picks provider arguments out of attribute names such as param0 or PARAM12, ignoring
		/// case; the digits give the position.
		/// </summary>
		private static readonly Regex PARAMETER_REGEX =
			new Regex("param(?<index>[0-9]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

		public override string RenderText(TagInfo tagInfo)
		{
			string strQuery = tagInfo["query"];
			string strProvider = tagInfo["provider"];
			string strPageLen = tagInfo["pagelen"];
			string strShowEmpty = tagInfo["showempty"];
			string strPageBreakField = tagInfo["pagebreakfield"];
			string strBlankLines = tagInfo["blanklines"];

			// Missing attributes leave the defaults below; present ones go through Convert, which
			// throws FormatException on text it cannot parse.
			bool blankLines = false;
			if (strBlankLines != null)
			{
				blankLines = Convert.ToBoolean(strBlankLines);
			}

			bool showEmpty = false;
			if (strShowEmpty != null)
			{
				showEmpty = Convert.ToBoolean(strShowEmpty);
			}

			int pageLen = 1;
			if (strPageLen != null)
			{
				pageLen = Convert.ToInt32(strPageLen);
			}

			// A zero or negative pagelen is treated as one row per page.
			if (pageLen < 1)
			{
				pageLen = 1;
			}

			List<Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow> rows = null;
			// A provider attribute wins over query when both are set.
			if (strProvider != null)
			{
				// strProvider must be a full type name in this assembly; CreateInstance returns
				// null when no such type exists.
				var provider = (IReportDataProvider)this.GetType().Assembly.CreateInstance(strProvider);
				if (provider == null)
				{
					throw new ReportTagException(string.Format("O provider '{0}' não foi encontrado.", strProvider));
				}

				var parameters = new List<string>();
				foreach (string attribute in tagInfo.AttributeNames)
				{
					Match m = PARAMETER_REGEX.Match(attribute);
					if (m.Success)
					{
						// Attributes arrive in the collection's order, not by index: an index
						// within the current count is inserted there, and a larger one is
						// appended. For param1 then param0 the list goes [a] then [b, a]; a lone
						// param3 lands at position 0.
						int paramIndex = Convert.ToInt32(m.Groups["index"].Value);
						if (paramIndex <= parameters.Count)
						{
							parameters.Insert(paramIndex, tagInfo[attribute]);
						}
						else
						{
							parameters.Add(tagInfo[attribute]);
						}
					}
				}
				rows = provider.GetData(parameters.ToArray());
			}
			else if (strQuery != null)
			{
				lock (Caldazo.Psicotropicos.Lib.DataObjects.DatabaseLock.SYNC_ROOT)
				{
					rows = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.Select(strQuery);
				}
			}

			var transformedInput = new StringBuilder();
			ReportTag reportTag = null;
			// row feeds headerbody field tags; it starts as the first row and is later moved to
			// the row the body just consumed.
			Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow row = rows.Count > 0 ? rows[0] : null;
			if (rows.Count > 0)
			{
				string pageBreakValue = string.Empty;
				while (rows.Count > 0)
				{
					int rowsBefore = rows.Count;
					string input = tagInfo.Content;
					// Inner tag positions are absolute in the whole template; subtracting the
					// content start turns them into indexes into input.
					int leftOffset = tagInfo.Interval.BeginTagMatch.Index + tagInfo.Interval.BeginTagMatch.Length;
					// Inner tags are walked from last to first, so each replacement changes only
					// text after the tags still to be replaced and their offsets stay valid. Hence
					// a headerbody written before the body sees the last row that body rendered.
					for (int j = tagInfo.InnerTags.Count - 1; j >= 0; j--)
					{
						TagInfo curTagInfo = tagInfo.InnerTags[j];
						string curTagInfoName = curTagInfo.Name.ToLower();
						switch (curTagInfoName)
						{
							case "testwatermark":
								reportTag = new TestWatermarkTag();
								input = TagReplacer.Replace(leftOffset, curTagInfo, reportTag, input);
								break;
							case "headerbody":
								if (row != null)
								{
									var dummyInput = new StringBuilder();
									string dummyInput2 = curTagInfo.Content;
									int dummyLeftOffset = (curTagInfo.Interval.BeginTagMatch.Index +
														   curTagInfo.Interval.BeginTagMatch.Length);
									// Only field tags inside headerbody are filled, from row;
									// other nested tags stay as written.
									for (int k = curTagInfo.InnerTags.Count - 1; k >= 0; k--)
									{
										TagInfo dummyTagInfo = curTagInfo.InnerTags[k];
										string dummyTagInfoName = dummyTagInfo.Name.ToLower();
										if (dummyTagInfoName == "field")
										{
											try
											{
												var fieldTagEx = new FieldTag(row);
												dummyInput2 = TagReplacer.Replace(dummyLeftOffset, dummyTagInfo, fieldTagEx, dummyInput2);
											}
											catch (Exception ex)
											{
												throw ex;
											}
										}
									}
									dummyInput.Append(dummyInput2);
									input = TagReplacer.Replace(leftOffset, curTagInfo, dummyInput.ToString(), input);
								}
								break;
							case "body":
							{
								var transformedBody = new StringBuilder();
								reportTag = new ContentTag();
								int bodyCount = 0;
								// Each iteration renders rows[0] and then removes it, so a page
								// ends after pageLen rows, when rows run out, or at a page break.
								while (bodyCount < pageLen && rows.Count > 0)
								{
									// A change in the pagebreakfield value ends the page before
									// the differing row and records the new value, so that row
									// opens the next page without breaking again. Values A, A, B
									// with pagelen 10 give one page of A, A and one of B.
									if (strPageBreakField != null)
									{
										bool pageBreak = false;
										if (pageBreakValue != string.Empty)
										{
											if (pageBreakValue != rows[0][strPageBreakField].ToString())
											{
												pageBreak = true;
												pageBreakValue = rows[0][strPageBreakField].ToString();
											}
										}
										else
										{
											pageBreakValue = rows[0][strPageBreakField].ToString();
										}

										if (pageBreak)
										{
											break;
										}
									}

									string bodyInput = curTagInfo.Content;
									int bodyLeftOffset = (curTagInfo.Interval.BeginTagMatch.Index +
														  curTagInfo.Interval.BeginTagMatch.Length);
									// Body inner tags are filled from the current row; names not
									// listed here stay in the text unchanged.
									for (int k = curTagInfo.InnerTags.Count - 1; k >= 0; k--)
									{
										TagInfo bodyTagInfo = curTagInfo.InnerTags[k];
										string bodyTagInfoName = bodyTagInfo.Name.ToLower();
										switch (bodyTagInfoName)
										{
											case "observationlist":
												bodyInput = TagReplacer.Replace(bodyLeftOffset, bodyTagInfo, new ObservationListTag(rows[0]), bodyInput);
												break;
											case "internalproperty":
												bodyInput = TagReplacer.Replace(bodyLeftOffset, bodyTagInfo, new InternalPropertyTag(), bodyInput);
												break;
											case "datetime":
												bodyInput = TagReplacer.Replace(bodyLeftOffset, bodyTagInfo, new DateTimeTag(), bodyInput);
												break;
											case "field":
												var fieldTag = new FieldTag(rows[0]);
												bodyInput = TagReplacer.Replace(bodyLeftOffset, bodyTagInfo, fieldTag, bodyInput);
												break;
											case "resimage":
												reportTag = new ResImageTag(rows[0]);
												bodyInput = TagReplacer.Replace(bodyLeftOffset, bodyTagInfo, reportTag, bodyInput);
												break;
										}
									}

									// Remembers the rendered row for headerbody, then consumes it.
									row = rows.Count > 0 ? rows[0] : null;
									rows.RemoveAt(0);
									transformedBody.Append(bodyInput);
									bodyCount++;
								}

								if (blankLines)
								{
									// Pads a short page with copies of the body whose field tags
									// are replaced by "&nbsp;". Example: pageLen 10 with 7 rows
									// gives 3 padding rows.
									for (int i = bodyCount; i < pageLen && rows.Count >= 0; i++)
									{
										string dummyInput2 = curTagInfo.Content;
										int dummyLeftOffset = (curTagInfo.Interval.BeginTagMatch.Index +
															   curTagInfo.Interval.BeginTagMatch.Length);
										for (int k = curTagInfo.InnerTags.Count - 1; k >= 0; k--)
										{
											TagInfo dummyTagInfo = curTagInfo.InnerTags[k];
											string dummyTagInfoName = dummyTagInfo.Name.ToLower();
											if (dummyTagInfoName == "field")
											{
												dummyInput2 = TagReplacer.ReplaceClean(dummyLeftOffset, dummyTagInfo,
																					   dummyInput2);
											}
										}
										transformedBody.Append(dummyInput2);
									}
								}

								// The whole assembled body, padding included, replaces the body
								// tag in one splice.
								input = TagReplacer.Replace(leftOffset, curTagInfo, transformedBody.ToString(), input);
								break;
							}
							case "header":
							case "footer":
								reportTag = new ContentTag();
								input = TagReplacer.Replace(leftOffset, curTagInfo, reportTag, input);
								break;
							case "datetime":
								reportTag = new DateTimeTag();
								input = TagReplacer.Replace(leftOffset, curTagInfo, reportTag, input);
								break;
							case "internalproperty":
								reportTag = new InternalPropertyTag();
								input = TagReplacer.Replace(leftOffset, curTagInfo, reportTag, input);
								break;
							// With rows present, the emptybody section is rendered through
							// EmptyTag, unlike in the empty branch.
							case "emptybody":
								reportTag = new EmptyTag();
								input = TagReplacer.Replace(leftOffset, curTagInfo, reportTag, input);
								break;
							// Outside the body, resimage has no row, so its namespace attribute
							// names the resource directly.
							case "resimage":
								reportTag = new ResImageTag();
								input = TagReplacer.Replace(leftOffset, curTagInfo, reportTag, input);
								break;
							case "copyright":
								reportTag = new CopyrightTag();
								input = TagReplacer.Replace(leftOffset, curTagInfo, reportTag, input);
								break;
							// Any other inner tag name is rendered through EmptyTag.
							default:
								reportTag = new EmptyTag();
								input = TagReplacer.Replace(leftOffset, curTagInfo, reportTag, input);
								break;
						}
					}
					transformedInput.Append(input);
					// A pass that consumed no rows, for example content without a body tag, ends
					// the loop after emitting one copy.
					if (rows.Count == rowsBefore)
					{
						break;
					}
				}
			}
			else if (showEmpty)
			{
				// Rendered once: only emptybody, header, footer and the few standalone tags below
				// are handled, and body falls to the default case.
				string input = tagInfo.Content;
				int leftOffset = tagInfo.Interval.BeginTagMatch.Index + tagInfo.Interval.BeginTagMatch.Length;
				for (int j = tagInfo.InnerTags.Count - 1; j >= 0; j--)
				{
					TagInfo curTagInfo = tagInfo.InnerTags[j];
					string curTagInfoName = curTagInfo.Name.ToLower();
					switch (curTagInfoName)
					{
						case "testwatermark":
							reportTag = new TestWatermarkTag();
							input = TagReplacer.Replace(leftOffset, curTagInfo, reportTag, input);
							break;
						case "emptybody":
						{
							// Inside emptybody only datetime and internalproperty tags are filled;
							// there is no row to draw fields from.
							string emptyInput = curTagInfo.Content;
							int emptyLeftOffset = (curTagInfo.Interval.BeginTagMatch.Index +
												   curTagInfo.Interval.BeginTagMatch.Length);
							for (int k = curTagInfo.InnerTags.Count - 1; k >= 0; k--)
							{
								TagInfo emptyTagInfo = curTagInfo.InnerTags[k];
								string emptyTagInfoName = emptyTagInfo.Name.ToLower();
								switch (emptyTagInfoName)
								{
									case "datetime":
										reportTag = new DateTimeTag();
										emptyInput = TagReplacer.Replace(emptyLeftOffset, emptyTagInfo, reportTag, emptyInput);
										break;
									case "internalproperty":
										reportTag = new InternalPropertyTag();
										emptyInput = TagReplacer.Replace(emptyLeftOffset, emptyTagInfo, reportTag, emptyInput);
										break;
								}
							}
							input = TagReplacer.Replace(leftOffset, curTagInfo, emptyInput, input);
							break;
						}
						case "header":
						case "footer":
							reportTag = new ContentTag();
							input = TagReplacer.Replace(leftOffset, curTagInfo, reportTag, input);
							break;
						case "datetime":
							reportTag = new DateTimeTag();
							input = TagReplacer.Replace(leftOffset, curTagInfo, reportTag, input);
							break;
						case "internalproperty":
							reportTag = new InternalPropertyTag();
							input = TagReplacer.Replace(leftOffset, curTagInfo, reportTag, input);
							break;
						case "resimage":
							reportTag = new ResImageTag();
							input = TagReplacer.Replace(leftOffset, curTagInfo, reportTag, input);
							break;
						default:
							reportTag = new EmptyTag();
							input = TagReplacer.Replace(leftOffset, curTagInfo, reportTag, input);
							break;
					}
				}
				transformedInput.Append(input);
			}
			return transformedInput.ToString();
		}
	}
}
