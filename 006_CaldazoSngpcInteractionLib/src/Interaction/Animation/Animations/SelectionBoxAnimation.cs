/*
 * Animates a highlight band that slides and resizes vertically to follow a selection. MoveTo
 * either jumps to the target at once or queues separate top and height steps from the current
 * rectangle toward it. Each NextFrame applies one step from each queue, and Paint fills and
 * outlines the band at the current top and height. Empty hides the band by resetting it to
 * Rectangle.Empty, which Paint treats as nothing to draw.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Animation.Animations {
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using Path;

    using Utils;

    public class SelectionBoxAnimation : IAnimation {
        #region Constansts

        private const double ACCEL = 0.7;

        #endregion

        #region Fields

        private readonly Color _backgroundColor;
        private readonly Color _borderColor;
        private Rectangle _currentRect = Rectangle.Empty;
        private Queue<int> _heightFrames = new Queue<int>();
        private Queue<int> _topFrames = new Queue<int>();

        #endregion

        #region Constructors

        public SelectionBoxAnimation() {
            _borderColor = ControlPaint.Light(Color.FromKnownColor(KnownColor.Highlight));
            _backgroundColor = Color.FromKnownColor(KnownColor.Highlight);
        }

        #endregion Constructors

        #region Methods

        public void Paint(Graphics g, Rectangle canvasRect) {
            if (_currentRect != Rectangle.Empty) {
                // Only Y and Height come from the animated rectangle, while X and Width stay the
                // canvas's, so the band spans the full canvas width.
                canvasRect.Y = _currentRect.Y;
                canvasRect.Height = _currentRect.Height;

                g.FillRectangle(new SolidBrush(_backgroundColor), canvasRect);
                g.DrawRectangle(new Pen(_borderColor), canvasRect);
            }
        }

        public bool NextFrame() {
            // This value is taken before the dequeues below, so it reflects the queues as they
            // stood when this frame began.
            var existsNextFrame = _topFrames.Any().Or(_heightFrames.Any());

            if (_topFrames.Any())
                _currentRect.Y += _topFrames.Dequeue();

            if (_heightFrames.Any())
                _currentRect.Height += _heightFrames.Dequeue();

            return existsNextFrame;
        }

        #endregion Methods

        #region Public Methods

        /// <summary>
        /// An instant move jumps straight to the new rectangle and drops any queued steps, so no
        /// earlier move shifts the box afterwards.
        /// </summary>
        public void MoveTo(Rectangle newRect, bool isInstantTransition = false) {
            if (isInstantTransition) {
                _topFrames.Clear();
                _heightFrames.Clear();
                _currentRect = newRect;
                return;
            }

            // Only top and height are animated, and newRect's X and Width are not stored on this
            // path. Starting from Rectangle.Empty, the band grows from top 0 and height 0 and
            // becomes paintable after the first step.
            _topFrames = new Queue<int>(new PathMaker(_currentRect.Top, newRect.Top, ACCEL).Make());
            _heightFrames = new Queue<int>(new PathMaker(_currentRect.Height, newRect.Height, ACCEL).Make());
        }

        public void Empty() {
            _topFrames.Clear();
            _heightFrames.Clear();

            _currentRect = Rectangle.Empty;
        }

        #endregion Public Methods
    }
}
