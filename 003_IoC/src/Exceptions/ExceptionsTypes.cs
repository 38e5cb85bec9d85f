/*
 * Three exception types that carry no message or data of their own, told apart only by their type.
 */
using System;

namespace IoC.Exceptions
{
    public class IoCAlreadyExistsTypeException : Exception
    {
        public IoCAlreadyExistsTypeException()
        {
        }
    }

    public class IoCInvalidInstanceTypeException : Exception
    {
        public IoCInvalidInstanceTypeException()
        {
        }
    }

    public class IoCNotInheritedTypeException : Exception
    {
        public IoCNotInheritedTypeException()
        {
        }
    }
}
