/*
 * Pairs a description with the object it refers to, as an immutable error record. Both values are
 * required, and neither can change after construction.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation
{
    public class ErrorDescriptor
    {
        private readonly object _errorObject;
        private readonly string _description;

        /// <summary>
        /// Both arguments must be non-null; the constructor throws ArgumentNullException otherwise,
        /// and this also applies when a caller such as ValidationError passes its own null default.
        /// </summary>
        public ErrorDescriptor(string description, object errorObject)
        {
            if (description == null) throw new ArgumentNullException("description");
            if (errorObject == null) throw new ArgumentNullException("errorObject");
            _description = description;
            _errorObject = errorObject;
        }

        public object ErrorObject
        {
            get { return _errorObject; }
        }

        public string Description
        {
            get { return _description; }
        }
    }
}
