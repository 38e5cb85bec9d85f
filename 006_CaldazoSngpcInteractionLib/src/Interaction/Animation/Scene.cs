/*
 * Drives frame-based animations for one owner control. Start wraps an IAnimation with a priority
 * and an optional finish callback, adds it to a shared list and starts a 10 ms Windows Forms
 * timer. Each tick advances every animation by a frame and removes them all together once none
 * reports another frame. The timer stops when the list is empty, and the owner is invalidated so
 * its paint handler can call Paint, which draws the animations lowest priority first.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Animation
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class Scene
    {
        private const int FRAMES_INTERVAL = 10;

        private readonly List<AnimationInfo> _animations = new List<AnimationInfo>();

        private readonly Control _ownerControl;

        private readonly Timer _motionTimer = new Timer();

        public Scene(Control ownerControl)
        {
            if (ownerControl == null)
            {
                throw new ArgumentNullException("ownerControl");
            }

            this._ownerControl = ownerControl;

            this._motionTimer.Tick += this._motionTimer_Tick;
            this._motionTimer.Interval = FRAMES_INTERVAL;
        }

        /// <summary>
        /// Count walks the whole list, so NextFrame is called on every animation each tick, even on
        /// one that is already done. Finished animations therefore stay listed and painted until
        /// all of them return false; then all are removed and their callbacks run in list order.
        /// ToArray copies the list so items can be removed while iterating.
        /// </summary>
        private void _motionTimer_Tick(object sender, EventArgs e)
        {
            if (this._animations.Count(x => x.Animation.NextFrame()) == 0)
            {
                foreach (AnimationInfo animInfo in this._animations.ToArray())
                {
                    this._animations.Remove(animInfo);
                    animInfo.InvokeFinishedCallback();
                }
            }

            // Once stopped, ticks cease until the next Start restarts the timer.
            if (!this._animations.Any())
            {
                this._motionTimer.Stop();
            }

            // Invalidate also runs on the final tick, so the owner repaints without the removed
            // animations.
            this._ownerControl.Invalidate();
        }

        /// <summary>
        /// Enumerable.Min throws InvalidOperationException when no animation is in the list, and
        /// MaxPriority does the same.
        /// </summary>
        public int MinPriority
        {
            get
            {
                return this._animations.Min(x => x.Priority);
            }
        }

        public int MaxPriority
        {
            get
            {
                return this._animations.Max(x => x.Priority);
            }
        }

        public void Start(IAnimation animation, int prio = 0, EventHandler callbackOnFinish = null)
        {
            var animationInfo = new AnimationInfo(animation, prio, callbackOnFinish);
            this._animations.Add(animationInfo);
            this._motionTimer.Start();
        }

        public void Stop(IAnimation animation)
        {
        }

        /// <summary>
        /// OrderBy is ascending and stable. Higher priorities are drawn later, on top, and equal
        /// priorities keep the order they were started in.
        /// </summary>
        public void Paint(Graphics g, Rectangle canvasRectangle)
        {
            foreach (AnimationInfo anim in this._animations.OrderBy(x => x.Priority))
            {
                anim.Animation.Paint(g, canvasRectangle);
            }
        }

        public class AnimationInfo
        {
            private readonly IAnimation _animation;

            private readonly EventHandler _callbackOnFinish;

            private readonly int _priority;

            public AnimationInfo(IAnimation animation, int priority, EventHandler callbackOnFinish)
            {
                if (animation == null)
                {
                    throw new ArgumentNullException("animation");
                }

                this._animation = animation;
                this._priority = priority;
                this._callbackOnFinish = callbackOnFinish;
            }

            public IAnimation Animation
            {
                get
                {
                    return this._animation;
                }
            }

            public int Priority
            {
                get
                {
                    return this._priority;
                }
            }

            /// <summary>
            /// The callback gets a null sender and EventArgs.Empty, so handlers can't tell from the
            /// sender which animation finished.
            /// </summary>
            public void InvokeFinishedCallback()
            {
                if (this._callbackOnFinish != null)
                {
                    this._callbackOnFinish(null, EventArgs.Empty);
                }
            }
        }
    }
}
