namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
	/// <summary>
	/// Renders its own content, with the tags inside it (date, report parameters, images, other
	/// blocks) rendered in place. Tags that need a row (field) are left to RecordsTag.
	/// </summary>
	public class ContentTag : ReportTag
	{
		/// <summary>
		/// The tag that renders a tag of the given name outside a records body; unknown names are
		/// removed (EmptyTag), as RecordsTag does.
		/// </summary>
		public static ReportTag Create(string name)
		{
			switch (name.ToLower())
			{
				case "records":
					return new RecordsTag();
				case "header":
				case "footer":
				case "content":
					return new ContentTag();
				case "datetime":
					return new DateTimeTag();
				case "internalproperty":
					return new InternalPropertyTag();
				case "resimage":
					return new ResImageTag();
				case "testwatermark":
					return new TestWatermarkTag();
				case "copyright":
					return new CopyrightTag();
				default:
					return new EmptyTag();
			}
		}

		public override string RenderText(TagInfo tagInfo)
		{
			string input = tagInfo.Content;
			int leftOffset = tagInfo.Interval.BeginTagMatch.Index + tagInfo.Interval.BeginTagMatch.Length;
			// Last to first, so a replacement does not move the tags before it.
			for (int j = tagInfo.InnerTags.Count - 1; j >= 0; j--)
			{
				TagInfo curTagInfo = tagInfo.InnerTags[j];
				input = TagReplacer.Replace(leftOffset, curTagInfo, Create(curTagInfo.Name), input);
			}
			return input;
		}
	}
}
