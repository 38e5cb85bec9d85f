/*
 * Delegate types for notification callbacks, the second of which also receives an exception.
 */
namespace Caldazo.Psicotropicos.Lib.Notification
{
    using System;

    public delegate void NotificationHandler(NotificationArgs e);
    public delegate void ExceptionHandler(NotificationArgs e, Exception ex);
}
