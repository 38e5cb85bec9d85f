/*
 * Defines an idle process with two events, one for pre-validation errors and one for send notices,
 * each carrying a movement validator and a date range. The event arguments require a validator at
 * construction. Their start and end dates stay at DateTime.MinValue until the code raising the
 * event sets them. DoProcess has an empty body, so each idle pass returns at once without raising
 * either event.
 */
using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Sngpc.App.Anvisa;
using Caldazo.Sngpc.App.Singleton;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Notification;

namespace Caldazo.Sngpc.App.IdleProcesses
{
    public class PreValidationIdleProcess : IIdleProcess
    {
        public class PreValidationIdleProcessEventArgs : EventArgs
        {
            private DateTime mdtEndDate = DateTime.MinValue;
            private DateTime mdtStartDate = DateTime.MinValue;

            public PreValidationIdleProcessEventArgs(
                Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.
                    MovimentationsValidator movimentationsValidator)
            {
                Validator = null;
                // A null validator fails construction with ArgumentNullException naming the
                // parameter, so a successfully built args object always starts with a validator.
                if (movimentationsValidator == null)
                {
                    throw new ArgumentNullException("movimentationsValidator");
                }
                Validator = movimentationsValidator;
            }

            /// <summary>
            /// The setter is public, so handlers can replace the validator after construction.
            /// </summary>
            public Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.MovimentationsValidator Validator { get; set ; }

            /// <summary>
            /// Defaults to DateTime.MinValue through its backing field until set; the same holds
            /// for EndDate.
            /// </summary>
            public DateTime StartDate
            {
                get { return mdtStartDate; }
                set { mdtStartDate = value; }
            }

            public DateTime EndDate
            {
                get { return mdtEndDate; }
                set { mdtEndDate = value; }
            }
        }

        /// <summary>
        /// Handler shape shared by both events below: the sender plus args holding the validator
        /// and the dates.
        /// </summary>
        public delegate void PreValidationIdleProcessHandler(object sender, PreValidationIdleProcessEventArgs e);

        private const int VALID_DAYS_INTERVAL_TO_SEND = 5;

        private static readonly TimeSpan PRE_VALIDATION_INTERVAL = TimeSpan.FromMinutes(15);

        private DateTime _lastVerification = DateTime.MinValue;

        public event PreValidationIdleProcessHandler PreValidationError;

        public event PreValidationIdleProcessHandler PreValidationNotifySend;

        private DateTime GetNextStartDate()
        {
            WebAnvisa lwaWeb = new WebAnvisa();

            lwaWeb.DoLogin(CurrentDrugstore.Instance.Email,
                           CurrentDrugstore.Instance.Password,
                           CurrentDrugstore.Instance.CompanyCNPJ,
                           true, true);

            return lwaWeb.GetLastValidMovimentationDate().AddDays(1);
        }

        private TopMessage CreateEmptyTopMessage(DateTime startDate, DateTime endDate)
        {
            TopMessage loTopMessage = new TopMessage();

            loTopMessage.StartDate = startDate;
            loTopMessage.EndDate = endDate;

            return loTopMessage;
        }

        private void PreValidate(TopMessage topMessage)
        {

        }

        #region IIdleProcess Members

        public void DoProcess()
        {
        }

        /// <summary>
        /// Always reports true; the getter has no condition.
        /// </summary>
        public bool CanAbort
        {
            get { return true; }
        }

        #endregion IIdleProcess Members
    }
}
