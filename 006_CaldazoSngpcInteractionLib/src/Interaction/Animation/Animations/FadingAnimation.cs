/*
 * Dims a canvas by filling it with black whose alpha moves toward 190 on FadeIn or 0 on FadeOut.
 * Each call builds its steps from the current alpha, so reversing halfway continues from the
 * present shade. Each Paint applies one queued step before filling, so the fade advances only as
 * often as Paint runs.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Animation.Animations {
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    using Path;

    public class FadingAnimation : IAnimation {
        #region Constansts

        private const double ACCEL = 0.4;
        /// <summary>
        /// FadeIn stops at this alpha, which is below the maximum of 255, so the black fill stays
        /// partly see-through.
        /// </summary>
        private const int FADE_IN = 190;
        private const int FADE_OUT = 0;

        #endregion

        #region Fields

        private Queue<int> _alphaTranstions = new Queue<int>();
        private int _currentAlpha;

        #endregion

        #region IAnimation Members

        public void Paint(Graphics g, Rectangle canvasRect) {
            if (_alphaTranstions.Any())
                _currentAlpha += _alphaTranstions.Dequeue();

            g.FillRectangle(new SolidBrush(Color.FromArgb(_currentAlpha, Color.Black)), canvasRect);
        }

        /// <summary>
        /// Paint takes the steps, so this only tells whether any are left.
        /// </summary>
        public bool NextFrame() {
            return _alphaTranstions.Any();
        }

        #endregion IAnimation Members

        #region Methods

        public void FadeIn() {
            _alphaTranstions = new Queue<int>(new PathMaker(_currentAlpha, FADE_IN, (decimal) ACCEL).Make());
        }

        public void FadeOut() {
            _alphaTranstions = new Queue<int>(new PathMaker(_currentAlpha, FADE_OUT, (decimal) ACCEL).Make());
        }

        #endregion Methods
    }
}
