/*
 * Checks for duplicated products while the application is idle and raises an event on the owner
 * control's UI thread when any are found. DoProcess runs the check on its first call, and
 * afterwards only when the stopwatch shows more than 30 minutes since the last check.
 * Product.GetDuplications supplies the list. A non-empty result reaches subscribers through
 * Control.BeginInvoke, so they receive it asynchronously with the owner as sender.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Notification;

namespace Caldazo.Sngpc.App.IdleProcesses
{
    public class DuplicationThreatIdleProcess : IIdleProcess
    {
        private const Int32 DUPLICATION_VERIFICATION_TIMER_IN_MINUTES = 30;
        public const string NAME = "DuplicationThreatIdleProcess";
        private readonly Control _owner;

        public event EventHandler<DuplicatedProductsArgs> OnDuplicatedProducts;

        /// <summary>
        /// Null until the first DoProcess call; TimeElapsed uses that null as its first-call
        /// marker.
        /// </summary>
        private Stopwatch _timerWatch = null;

        public DuplicationThreatIdleProcess(Control owner)
        {
            // A null owner is rejected here because NotifyDuplicatedProduct later calls
            // BeginInvoke on it.
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            _owner = owner;
        }

        #region IIdleProcess Members

        public void DoProcess()
        {
            if (this.TimeElapsed())
            {
                this.VerifyMedicineDuplication();
            }
        }

        public bool CanAbort
        {
            get { return true; }
        }

        #endregion IIdleProcess Members

        /// <summary>
        /// The first call reports true and starts the stopwatch. After that it is true only when
        /// more than the interval has passed since the previous check.
        /// </summary>
        private Boolean TimeElapsed()
        {
            bool lbElapsed;
            if (this._timerWatch == null)
            {
                lbElapsed = true;
                this._timerWatch = Stopwatch.StartNew();
            }
            else
            {
                // Example: a measured 30 minutes gives false and 31 gives true, since the
                // comparison is strictly greater than the constant.
                lbElapsed = (this._timerWatch.Elapsed.Minutes > DUPLICATION_VERIFICATION_TIMER_IN_MINUTES);
                // The stopwatch restarts only when the check runs, so the span measured is the time
                // since the last check, not since the last DoProcess call.
                if (lbElapsed)
                {
                    this._timerWatch.Reset();
                    this._timerWatch.Start();
                }
            }

            return lbElapsed;
        }

        private void VerifyMedicineDuplication()
        {
            List<Product> loProducts = Product.GetDuplications();
            // A null list and an empty list are treated the same way: no event is raised.
            if ((loProducts != null) && (loProducts.Count > 0))
            {
                this.NotifyDuplicatedProduct(loProducts);
            }
        }

        private void NotifyDuplicatedProduct(List<Product> duplicatedProducts)
        {
            // Without subscribers nothing is queued, so no work is posted to the UI thread.
            if (this.OnDuplicatedProducts != null)
            {
                // BeginInvoke returns at once, and UIThreadCall later runs on the thread that owns
                // the control, receiving the owner as sender and a new args object wrapping the
                // list. BeginInvoke needs the owner's window handle to exist, or it throws.
                this._owner.BeginInvoke(new  EventHandler<DuplicatedProductsArgs>(this.UIThreadCall), new object[] { this._owner, new DuplicatedProductsArgs(duplicatedProducts) });
            }
        }

        private void UIThreadCall(object sender, DuplicatedProductsArgs args)
        {
            this.OnDuplicatedProducts(sender, args);
        }
    }

    public class DuplicatedProductsArgs : EventArgs
    {
        private readonly List<Product> _duplicatedProducts;

        public DuplicatedProductsArgs(List<Product> duplicatedProducts)
        {
            if (duplicatedProducts == null)
            {
                throw new ArgumentNullException("duplicatedProducts");
            }

            // Keeps the caller's list itself, not a copy, so later changes to that list are
            // visible through DuplicatedProducts.
            this._duplicatedProducts = duplicatedProducts;
        }

        public List<Product> DuplicatedProducts
        {
            get
            {
                return this._duplicatedProducts;
            }
        }
    }
}
