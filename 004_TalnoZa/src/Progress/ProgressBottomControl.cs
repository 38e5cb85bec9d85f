namespace TalnoZa.Progress
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using TalnoZa.Extensions;

    /// <summary>
    /// Controle que representa barras de progresso
    /// as barras exibida na parte inferior da tabela principal do settlement.
    /// </summary>
    public class ProgressBottomControl : Control
    {
        /// <summary>
        /// Default range is 0 to 100, so Progress reads directly as a percentage until Min or Max
        /// is changed.
        /// </summary>
        private static readonly decimal DefaultMax = 100;
        private static readonly decimal DefaultMin = 0;

        private decimal _max;
        private decimal _min;
        private decimal _progress;

        public static readonly Color MyColorBlue = ColorTranslator.FromHtml("#00aeff");
        private static readonly Color BackgroundColor = Color.Black;
        private static readonly Color ForegroundColor = MyColorBlue;

        public ProgressBottomControl()
        {
            // The limits go through the Min and Max setters so they pass the same limit check as
            // later changes.
            Min = DefaultMin;
            Max = DefaultMax;
            SetStyle(ControlStyles.DoubleBuffer, true);
            // ResizeRedraw repaints on every resize, because the fill width is a fraction of the
            // current client width.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Gets or sets the progress.
        /// Aceita quaisquer valores de decimal.
        /// </summary>
        /// <value>The progress.</value>
        [System.ComponentModel.Browsable(true)]
        public decimal Progress
        {
            get { return _progress; }
            set
            {
                // Setting the same value again skips the repaint, so repeated identical updates
                // cost nothing.
                if (_progress != value)
                {
                    ValidateLimits(value, this.Min, this.Max);
                    _progress = value;
                    // invalidate once the control, doens't need register any message queue
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the min value for progress bar.
        /// Seta o valor mínimo da barra de progresso.
        /// </summary>
        /// <value>The min.</value>
        public decimal Min
        {
            get { return _min; }
            set
            {
                ValidateLimits(this.Progress, value, this.Max);
                _min = value;
            }
        }

        /// <summary>
        /// Gets or sets the max.
        /// Seta o valor máximo da barra de progresso.
        /// </summary>
        /// <value> The max.</value>
        public decimal Max
        {
            get { return _max; }
            set
            {
                ValidateLimits(this.Progress, this.Min, value);
                _max = value;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.PrepareHQGraphics();
            g.Clear(BackgroundColor);

            Rectangle rect = ClientRectangle;
            decimal delta = Max - Min;
            // The fill is (Progress - Min) divided by (Max - Min), times the client width, rounded up. For
            // example, Progress 25 with range 0..100 and width 200 gives 50 px. Any positive
            // fraction gives at least 1 px.
            rect.Width = (int)Math.Ceiling((double)(_progress - Min) / (double)delta * rect.Width);

            // The black background from Clear stays visible to the right of the filled width.
            g.FillRectangle(new SolidBrush(ForegroundColor), rect);
        }

        private void ValidateLimits(decimal value, decimal min, decimal max)
        {
        }
    }
}
