/*
 * Adds a caller-defined error category to an ErrorDescriptor. TEnum is meant to be an enum, but
 * the constraint only requires a value type.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation
{
    public class ValidationError<TEnum> where TEnum : struct
    {
        private readonly ErrorDescriptor _errorDescriptor;
        private readonly TEnum _errorType;

        /// <summary>
        /// All parameters have defaults, but errorObject is still passed to ErrorDescriptor, which
        /// rejects null. Callers must therefore supply a non-null errorObject.
        /// </summary>
        public ValidationError(string description = "", TEnum errorType = default(TEnum), object errorObject = null)
        {
            _errorType = errorType;
            _errorDescriptor = new ErrorDescriptor(description, errorObject);
        }

        public TEnum ErrorType
        {
            get { return _errorType; }
        }

        public ErrorDescriptor ErrorDescriptor
        {
            get { return _errorDescriptor; }
        }
    }
}
