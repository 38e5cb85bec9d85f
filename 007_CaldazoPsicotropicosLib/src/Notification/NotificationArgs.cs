/*
 * Event data that carries one INotification, which the constructor guarantees is non-null, so
 * handlers can use Notification without a null check.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Notification
{
    public class NotificationArgs : EventArgs
    {
        #region Members
        /// <summary>
        /// Readonly, so the notification cannot be swapped after construction.
        /// </summary>
        private readonly INotification _mobjNotification;
        #endregion

        #region Constructors
        public NotificationArgs(INotification notification)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));

            _mobjNotification = notification;
        }
        #endregion

        #region Properties
        public INotification Notification
        {
            get { return _mobjNotification; }
        }
        #endregion
    }
}
