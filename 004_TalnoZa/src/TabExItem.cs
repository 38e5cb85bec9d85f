using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;

namespace TalnoZa
{
	/// <summary>
	/// One tab's data. Tag holds the page; TabExControl forwards shortcuts to it when it is a
	/// visible Control implementing IShortcutControl.
	/// </summary>
	public class TabExItem
	{
		#region Constructors

		/// <summary>
		/// this constructor creates a empty instance
		/// </summary>
		public TabExItem()
		{
			this.Title = String.Empty;
			this.SubTitle = String.Empty;
		}

		/// <summary>
		/// this constructor creates a instance with desired title and subtitle
		/// </summary>
		/// <param name="title"></param>
		/// <param name="subTitle"></param>
		public TabExItem(string title, string subTitle)
		{
			// Values are stored as given, null included.
			this.Title = title;
			this.SubTitle = subTitle;
		}
		#endregion

		#region Properties

		[Browsable(false)]
		public object Tag
		{
			get;
			set;
		}

		/// <summary>
		/// this property allows to get or set the item subtitle
		/// </summary>
		public string SubTitle
		{
			get;
			set;
		}

		/// <summary>
		/// this property allows to get or set the item title
		/// </summary>
		public string Title
		{
			get;
			set;
		}
		#endregion

		#region ToString Override
		public override string ToString()
		{
			// Produces "Tab: <Title> - <SubTitle>".
			return new StringBuilder().AppendFormat("Tab: {0} - {1}", Title, SubTitle).ToString();
		}
		#endregion
	}
}
