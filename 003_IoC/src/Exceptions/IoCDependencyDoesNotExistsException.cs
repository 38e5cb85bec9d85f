/*
 * Thrown when a field's type has no registration; the message names the type's short name.
 */
using System;

namespace IoC.Exceptions
{
    [Serializable]
    public class IoCDependencyDoesNotExistsException : Exception
    {
        public IoCDependencyDoesNotExistsException(Type type)
            : base(String.Format("Type not found '{0}'", type.Name))
        {
        }
    }
}
