/*
 * Marks a class for registration by I.SetupDependencies under the given dependency type; repeat it
 * to register one class under several types or setup names.
 */
using System;

namespace IoC.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DependencyForSetupAttribute : Attribute
    {
        public DependencyForSetupAttribute(Type type) : this(type, null)
        {
        }

        public DependencyForSetupAttribute(Type type, String setupName)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            Type = type;
            SetupName = setupName;
        }

        public String SetupName { get; private set; }

        public Type Type { get; private set; }
    }
}
