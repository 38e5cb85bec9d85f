/*
 * Gives an interaction item a variable height. ToSize and ResetSize set the height at once, while
 * NextFrame applies a queue of height deltas one frame at a time. NextFrame returns whether a
 * delta was available, so an animation loop can call it until it returns false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Animation;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Items
{
    [Serializable]
    public abstract class DynamicInteractionItem : InteractionItem, IAnimation
    {
        private Size _currentSize;
        /// <summary>
        /// Each entry is a signed pixel delta added to the current height on one NextFrame call;
        /// queuing 10, 10, -5 changes the height by +10, +10 and -5 over three frames.
        /// </summary>
        protected Queue<int> _rectTranstions = new Queue<int>(); 

        protected DynamicInteractionItem()
        {
            _currentSize = OriginalSize;
        }

        public abstract Size OriginalSize { get; }
        public override Size Size
        {
            get { return _currentSize; }
        }

        public void Paint(Graphics g, Rectangle canvasRect)
        {
        }

        /// <summary>
        /// NextFrame changes only _currentSize and leaves Bounds as it was.
        /// </summary>
        public virtual bool NextFrame()
        {
            bool result = _rectTranstions.Any();
            if (_rectTranstions.Any())
                _currentSize.Height += _rectTranstions.Dequeue();
            return result;
        }

        /// <summary>
        /// Bounds gets only the new height. Its location and width stay the same, while Size takes
        /// newSize's width, so Size and Bounds can differ in width.
        /// </summary>
        public void ToSize(Size newSize)
        {
            _currentSize = newSize;
            Rectangle newRect = new Rectangle(Bounds.Location,
                                              new Size(Bounds.Width, _currentSize.Height));
            SetBounds(newRect);
        }

        public void ResetSize()
        {
            _currentSize = OriginalSize;
            Rectangle newRect = new Rectangle(Bounds.Location,
                                              new Size(Bounds.Width, _currentSize.Height));
            SetBounds(newRect);
        }
    }
}
