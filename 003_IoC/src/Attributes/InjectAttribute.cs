using System;

namespace IoC.Attributes
{
    /// <summary>
    /// Instructs how to inject your dependency or implementation
    /// </summary>
    public class InjectAttribute : Attribute
    {
        /// <summary>
        /// Parameterless constructor leaves State at the enum's first value, Static.
        /// </summary>
        private readonly ContainerStates _state;

        public InjectAttribute()
        {
        }

        public InjectAttribute(ContainerStates state)
        {
            _state = state;
        }

        /// <summary>
        /// Passed to injection, which ignores it; creation follows the node's CreationType instead.
        /// </summary>
        public ContainerStates State
        {
            get
            {
                return _state;
            }
        }
    }
}
