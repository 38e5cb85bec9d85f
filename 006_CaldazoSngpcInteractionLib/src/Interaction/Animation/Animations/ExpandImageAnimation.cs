/*
 * Reveals an image from the top down. ExpandTo places a zero-height rectangle at the target's
 * position and width and queues height steps from PathMaker. Each NextFrame adds one step, and
 * Paint draws only the image's top-left region of the current size at the rectangle's position.
 * NextFrame returns false once the steps run out, which ends the animation.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Animation.Animations {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    using Path;

    using Utils;

    public class ExpandImageAnimation : IAnimation {
        #region Constansts

        private const double ACCEL = 0.7;

        #endregion

        #region Properties

        public Image Image { get; set; }

        #endregion Properties

        #region Fields

        private Queue<int> _heightFrames = new Queue<int>();
        private Rectangle _currentRect;

        #endregion

        #region Methods

        public void Paint(Graphics g, Rectangle canvasRect) {
            if (!Image.IsNull()) {
                var currentRect = _currentRect;
                // The source rectangle starts at the image origin, so a growing height uncovers
                // more rows instead of scaling the image.
                g.DrawImage(Image, currentRect.X, currentRect.Y, new Rectangle(0, 0, currentRect.Width, currentRect.Height), GraphicsUnit.Pixel);
            }
        }

        public bool NextFrame() {
            var existsNextFrame = _heightFrames.Any();

            if (existsNextFrame)
                _currentRect.Height += _heightFrames.Dequeue();

            return existsNextFrame;
        }

        #endregion Methods

        #region Public Methods

        public void ExpandTo(Rectangle targetRect) {
            _currentRect.Y = targetRect.Y;
            _currentRect.X = targetRect.X;
            _currentRect.Width = targetRect.Width;
            _currentRect.Height = 0;

            // The steps run from 0 and sum to the target height, but if even the first step
            // truncates to zero, as for a height of 1, no frames are queued.
            _heightFrames = new PathMaker(_currentRect.Height, targetRect.Height, ACCEL).MakeQueue();
        }

        #endregion Public Methods
    }
}
