/*
 * Collects the validation errors found for a date period and carries two mutable flags: whether
 * validation should run again, and the status. Only this assembly can create instances, and the
 * error sequence must not be null.
 */
using System;
using System.Collections.Generic;

namespace Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation
{
    public class ValidationResults<TEnum> where TEnum : struct
    {
        /// <summary>
        /// One shared instance spanning DateTime.MinValue to MaxValue with no errors. Because the
        /// field and its ValidateAgain and Status setters are writable, a change made through it is
        /// seen by every user of Empty.
        /// </summary>
        public static ValidationResults<TEnum> Empty =
            new ValidationResults<TEnum>(DateTime.MinValue, DateTime.MaxValue, new ValidationError<TEnum>[0]);

        private readonly DateTime _startDate;
        private readonly DateTime _endDate;
        private readonly IEnumerable<ValidationError<TEnum>> _errors;

        internal ValidationResults(DateTime startDate, DateTime endDate, IEnumerable<ValidationError<TEnum>> errors)
        {
            if (errors == null) throw new ArgumentNullException(nameof(errors));
            _startDate = startDate;
            _endDate = endDate;
            // The sequence is stored as passed. If it is a lazy query, it is evaluated again each
            // time Errors is enumerated.
            _errors = errors;
        }

        public IEnumerable<ValidationError<TEnum>> Errors
        {
            get { return _errors; }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
        }

        public bool ValidateAgain { get; set; }

        public ValidationStatus Status { get; set; }
    }
}
