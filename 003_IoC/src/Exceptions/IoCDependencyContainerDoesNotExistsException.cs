/*
 * Thrown by I.Inject when the shared node container is null.
 */
using System;

namespace IoC.Exceptions
{
    public class IoCDependencyContainerDoesNotExistsException : Exception
    {
        public IoCDependencyContainerDoesNotExistsException()
        {
        }
    }
}
