/*
 * Draws a progress bar whose length is Current divided by Maximum of 90% of the control width. The
 * bar is half the control height and centred, with a layered translucent shadow shifted 5 px right
 * and down. Nothing is drawn while Current is 0 or less.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TalnoZa.Progress
{
	public class XProgressControl : UserControl
	{
		private System.ComponentModel.IContainer components = null;

		private long _maximum = 100;
		[System.ComponentModel.Browsable(true)]
		public Int64 Maximum 
		{
			get{return _maximum;}
			set
			{
				if(this._maximum!=value)
				{
					this._maximum = value;
					this.Invalidate(); //redraw!
				}
			}
		}

		private long _current;
		[System.ComponentModel.Browsable(true)]
		public Int64 Current 
		{
			get{return this._current;}
			set
			{
				if(this._current!=value)
				{
					// Values above Maximum are stored as Maximum. A later change to Maximum leaves
					// _current as it is.
					if(value > _maximum)
					{
						this._current = _maximum;
					}
					else
					{
						this._current = value; 
					}
					this.Invalidate(); //redraw!
				}
			}
		}

	
		public XProgressControl()
		{
			InitializeComponent();
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
		}
		
		public void DrawBar(Graphics g, Rectangle rect)
		{
			// Zero-size rectangles are skipped, because a LinearGradientBrush cannot be built from
			// an empty rectangle.
			if(rect.Height==0)
				return;

			if(rect.Width==0)
				return;
			
			LinearGradientBrush lgb = new LinearGradientBrush(rect,Color.White,Color.Yellow,LinearGradientMode.Vertical);
			ColorBlend cb = new ColorBlend(5);
			cb.Colors = new Color[]{Color.FromArgb(0,99,233), Color.FromArgb(0,99,233), Color.FromArgb(146,225,254),Color.White,Color.SteelBlue};
			cb.Positions = new float[] {0.0f,0.1f,0.4f,0.7f,1.0f}; 
			// InterpolationColors replaces the brush's white-to-yellow pair, running from top to
			// bottom through the five listed colours.
			lgb.InterpolationColors = cb;
			g.FillRectangle(lgb,rect);
			g.DrawRectangle(new Pen(Color.SteelBlue),rect);
		}

		public void DrawShadow(Graphics g, Rectangle rect, Color color)
		{
			if(rect.Height==0)
				return;

			if(rect.Width==0)
				return;
			
			Rectangle r = rect;
			int index = 20;
			// Seven fills, each 1 px smaller on every side, with alpha 20, 30 and so on up to 80.
			// The overlaps make the centre darker than the edge.
			for(int i=0;i<7;i++)
			{
				Color c = Color.FromArgb(index,color);
				g.FillRectangle(new SolidBrush(c),r);
				index+=10;
				if(index>255)
					index=255;

				r.Inflate(-1,-1);
			}
		}

		private Rectangle GetProgressRect()
		{
			int barWidth = 0;
			if(this._current > 0 && this._maximum >0)
			{
				double cur = this._current;
				double max = this._maximum;
				// For example, Current 50, Maximum 100 and Width 200 give barWidth 100, which is
				// then scaled to 90 px.
				barWidth = (int)((cur/max)*this.Width);
			}

			return new Rectangle(0, 0, (int)(barWidth*0.9), (int)(this.Height *0.5) );
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			if(this._current>0)
			{
				Rectangle bound = new Rectangle(0, 0, (int)(Width*0.9), (int)(Height*0.5));
				Rectangle rectProgress = GetProgressRect();
				Rectangle rectShadowProgress = rectProgress;
				// Both rectangles are centred inside the 90% bound; with Width 200 that puts X at
				// 10. rectProgress, shifted by 5, takes the shadow first, and rectShadowProgress
				// is then painted over it as the bar.
				rectProgress.X = (Width - bound.Width)/2;
				rectProgress.Y = (Height - bound.Height)/2;
				rectShadowProgress.X = (Width - bound.Width)/2;
				rectShadowProgress.Y = (Height - bound.Height)/2;
				rectProgress.Offset(5, 5);
				DrawShadow(e.Graphics, rectProgress, Color.Black);
				DrawBar(e.Graphics, rectShadowProgress);
			}
		}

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
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = AutoScaleMode.Font;
		}

	}
}
