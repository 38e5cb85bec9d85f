/*
 * Attribute that tags a target with an error value of any type. The constructor rejects null, so
 * ErrorType is never null.
 */
using System;

namespace Caldazo.Sngpc.App.UI.Features.Validation.Solutions.Attributes
{
    public class ValidationSolutionAttribute : Attribute
    {
        private readonly object _errorType;

        public ValidationSolutionAttribute(object errorType)
        {
            if (errorType == null)
                throw new ArgumentNullException("errorType");

            _errorType = errorType;
        }

        public object ErrorType
        {
            get { return _errorType; }
        }
    }
}
