/*
 * Shows a row of page numbers for a paged list: at most MAX_PAGES zero-based pages, starting at
 * mintPageOffset, are written into one LinkLabel as one-based numbers. The current page is plain
 * text and the other pages are links. "<<" and ">>" jump by MAX_PAGES pages. Setting CurrentPage
 * or PagesCount, or clicking a link, moves the offset, rebuilds the label through UpdatePageLinks
 * and, for a page change, raises CurrentPageChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TalnoZa.Navigation.Pages
{
	public class LinkPageControl : UserControl
	{
		private const int MAX_PAGES = 10;
		/// <summary>
		/// Index of the first page listed. The visible window runs from here to mintPageOffset +
		/// MAX_PAGES - 1, cut off at the page count.
		/// </summary>
		private int mintPageOffset = 0;
		private System.ComponentModel.IContainer components = null;
		private LinkLabel lnkPages;

		/// <summary>
		/// Stored as LinkData on each link, so the click handler can read the link's label, its
		/// target page (-1 for the arrows) and whether it is at either edge of the window.
		/// </summary>
		private class LinkExtraInfo
		{
			#region Private variables
			private string mstrText;
			private int mintPageIndex;
			private bool mblnIsLast;
			private bool mblnIsFirst;
			#endregion

			#region Properties
			public bool IsFirst
			{
				get { return mblnIsFirst; }
				set { mblnIsFirst = value;}
			}

			public bool IsLast
			{
				get { return mblnIsLast; }
				set { mblnIsLast = value;}
			}

			public int PageIndex
			{
				get { return mintPageIndex; }
				set { mintPageIndex = value;}
			}

			public string Text
			{
				get { return mstrText; }
				set { mstrText = value;}
			}
			#endregion
		}

		/// <summary>
		/// -1 means that no page is selected. PagesCount moves it to 0 once there is at least one
		/// page.
		/// </summary>
		private int mintCurrentPage = -1;
		private int mintPagesCount;

		[System.ComponentModel.Browsable(false)]
		public int CurrentPage
		{
			get { return mintCurrentPage; }
			set 
			{
				if(mintCurrentPage != value)
				{
					mintCurrentPage = value;
					if (mintCurrentPage > 0 && mintCurrentPage >= this.mintPagesCount)
					{
						throw new InvalidOperationException("CurrentPage não pode ultrapassar o valor de PagesCount");
					}

                    // Keeps the selected page in view. A page at or before the offset, or past the
                    // last visible slot, becomes the first slot. For example, with offset 0,
                    // choosing page 12 sets the offset to 12, so the numbers 13 to 22 are listed.
                    if (mintCurrentPage <= mintPageOffset)
                    {
                        mintPageOffset = mintCurrentPage;
                    }
                    else if (mintCurrentPage > mintPageOffset + MAX_PAGES - 1)
                    {
                        mintPageOffset = mintCurrentPage;
                    }

					UpdatePageLinks();
					if (this.CurrentPageChanged != null)
					{
						this.CurrentPageChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		[System.ComponentModel.Browsable(true)]
		public int PagesCount
		{
			get { return mintPagesCount; }
			set 
			{
				if(mintPagesCount != value)
				{
					// This compares the offset with the new count, although the new count is
					// stored only below.
					if (mintPageOffset >= value)
					{
						int intCurrentPage = value - MAX_PAGES;
						if (intCurrentPage < 0)
						{
							intCurrentPage = 0;
						}
						CurrentPage = intCurrentPage;
					}

					mintPagesCount = value; 
					// The field is set directly, so this first selection raises no
					// CurrentPageChanged.
					if (mintPagesCount > 0 && mintCurrentPage == -1)
					{
						mintCurrentPage = 0;
					}

					UpdatePageLinks();
				}
			}
		}

		/// <summary>
		/// Clears and rebuilds the label text and its link ranges. For example, with 25 pages,
		/// offset 10 and page 12 current, the label reads "&lt;&lt; ..." followed by 11 to 20 and
		/// then "... &gt;&gt;", with 13 as plain text and all the other numbers as links.
		/// </summary>
		private void UpdatePageLinks()
		{
			lnkPages.Text = string.Empty;
			lnkPages.Links.Clear();

			if (mintPagesCount > 0)
			{
				if (mintPageOffset > 0)
				{
					AddLink("<<", -1, false, false);
				}
            
				if (mintPageOffset > 0) 
				{
					lnkPages.Text += " ...";
				}

				int intMax = mintPageOffset + MAX_PAGES;
				if (mintPagesCount < intMax)
				{
					intMax = mintPagesCount;
				}

				for (int i = mintPageOffset; i < intMax; i++)
				{
					if (i == mintCurrentPage)
					{
						lnkPages.Text += " " + (i + 1).ToString();
					}
					else
					{
						bool blnIsFirst = (i == mintPageOffset);
						bool blnIsLast = (i == intMax - 1);
						AddLink((i + 1).ToString(), i, blnIsFirst, blnIsLast);
					}
				}
        
				if (mintPagesCount > intMax)
				{
					lnkPages.Text += " ...";
				}

				if (mintPagesCount > mintPageOffset + MAX_PAGES)
				{
					AddLink(">>", -1, false, false);
				}
			}
		}

		public LinkPageControl()
		{
			InitializeComponent();
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}

		private LinkLabel.Link AddLink(string text, int pageIndex, bool isFirst, bool isLast)
		{
			// The separating space is added before the start index is taken, so each link range
			// covers only its own label.
			if (lnkPages.Text != string.Empty) 
			{
				lnkPages.Text += " ";
			}

			int intStart = lnkPages.Text.Length; 
			LinkExtraInfo objLinkInfo =  new LinkExtraInfo();
			objLinkInfo.Text = text;
			objLinkInfo.IsFirst = isFirst;
			objLinkInfo.IsLast = isLast;
			objLinkInfo.PageIndex = pageIndex;

			lnkPages.Text += text;
			return lnkPages.Links.Add(intStart, text.Length, objLinkInfo);
		}

		/// <summary>
		/// Paints a 6-pixel gradient strip along the top. The Blend moves the colour only a fifth
		/// of the way from gray toward the transparent end. The label sits below the strip, inside
		/// the 10-pixel top padding.
		/// </summary>
		private void DrawShadow(Graphics g, Rectangle rect)
		{
			Color c1 = Color.Gray;
			Color c2 = Color.FromArgb(0,255,255,255);
			Rectangle rectShadow = new Rectangle(rect.X, rect.Y, rect.Width, 6);
			
			LinearGradientBrush lgb = new LinearGradientBrush(new Rectangle(rect.X, rect.Y, rect.Width, 6), c1, c2, LinearGradientMode.Vertical);
			Blend b = new Blend();
			b.Factors		= new float[]{0f, 0.2f, };
			b.Positions		= new float[]{0f, 1f, };
			lgb.Blend		= b;

			g.FillRectangle(lgb, rectShadow);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			DrawShadow(e.Graphics, new Rectangle(0, 0, Width, Height));
		}

		/// <summary>
		/// Clamps the offset so that it is at most PagesCount - MAX_PAGES, never negative and below
		/// PagesCount. For example, with 25 pages, offset 15 plus 1 is held at 15.
		/// </summary>
		private void IncrementOffset(int step)
		{
			mintPageOffset += step;
			if (mintPageOffset > mintPagesCount - MAX_PAGES)
			{
				mintPageOffset = mintPagesCount - MAX_PAGES;
			}

			if (mintPageOffset < 0)
			{
				mintPageOffset = 0;
			}

			if (mintPageOffset >= mintPagesCount)
			{
				mintPageOffset = mintPagesCount - 1;
			}

			UpdatePageLinks();
		}

		private void DecrementOffset(int step)
		{
			mintPageOffset -= step;
			if (mintPageOffset < 0)
			{
				mintPageOffset = 0;
			}
			UpdatePageLinks();
		}

		private void lnkPages_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			LinkExtraInfo objInfo = (LinkExtraInfo)e.Link.LinkData;
			switch (objInfo.Text)
			{
				case "<<":
					// The jump back goes no lower than page 0. The window first moves back 9 only
					// when the target is still at or after the offset; otherwise the CurrentPage
					// setter realigns it.
					int intCurrentPage = CurrentPage - MAX_PAGES;
					if (intCurrentPage < 0)
					{
						intCurrentPage = 0;
					}

					if (intCurrentPage > 0 && mintPageOffset <= intCurrentPage)
					{
						DecrementOffset(MAX_PAGES - 1);
					}

					CurrentPage = intCurrentPage;
					break;
            
				case ">>":
					// For example, with 25 pages, offset 0 and page 3 current, the target is 13.
					// IncrementOffset(9) sets the offset to 9, and the setter keeps it, so 10 to
					// 19 are listed.
					intCurrentPage = CurrentPage + MAX_PAGES;
					if (intCurrentPage > PagesCount - 1)
					{
						intCurrentPage = PagesCount - 1;
					}

					if (intCurrentPage < PagesCount - 1 && intCurrentPage >= mintPageOffset + MAX_PAGES - 1)
					{
						IncrementOffset(MAX_PAGES - 1);
					}
					CurrentPage = intCurrentPage;
					break;
				default:
					// A click on the first or last visible link slides the window by one page
					// before selecting it, so the neighbouring page comes into view.
					if (objInfo.IsFirst)
					{
						DecrementOffset(1);
					}
					else if (objInfo.IsLast)
					{
						IncrementOffset(1);
					}

					CurrentPage = objInfo.PageIndex;
					break;
			}
		}


        public event EventHandler CurrentPageChanged;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lnkPages = new LinkLabel();
			this.SuspendLayout();
			// 
			// lnkPages
			// 
			this.lnkPages.ActiveLinkColor = Color.Red;
			this.lnkPages.Dock = DockStyle.Fill;
			this.lnkPages.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lnkPages.ForeColor = Color.Black;
			this.lnkPages.LinkBehavior = LinkBehavior.NeverUnderline;
			this.lnkPages.LinkColor = Color.Gray;
			this.lnkPages.Location = new Point(0, 10);
			this.lnkPages.Name = "lnkPages";
			this.lnkPages.Size = new Size(444, 38);
			this.lnkPages.TabIndex = 1;
			this.lnkPages.TextAlign = ContentAlignment.TopCenter;
			this.lnkPages.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkPages_LinkClicked);
			// 
			// LinkPageControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.lnkPages);
			this.DoubleBuffered = true;
			this.Name = "LinkPageControl";
			this.Padding = new Padding(0, 10, 0, 0);
			this.Size = new Size(444, 48);
			this.ResumeLayout(false);
		}
	}
}
